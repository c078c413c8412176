/// <summary>
/// A controller of the battle field: it reaches the game through the channel and the battle's
/// controllers and data through the centers. The ControlCenter it is added to calls Init once and
/// Update every frame.
/// </summary>
public class BaseController
{
    protected CommandChannel _channel;
    protected ControlCenter _controlCenter;
    protected DataCenter _dataCenter;

    public BaseController(CommandChannel channel, ControlCenter controlCenter, DataCenter dataCenter)
    {
        _channel = channel;
        _controlCenter = controlCenter;
        _dataCenter = dataCenter;
    }

    protected CommandChannel channel
    {
        get { return _channel; }
    }

    public virtual void Init()
    {
    }

    public virtual void Update(float deltaTime)
    {
    }
}
