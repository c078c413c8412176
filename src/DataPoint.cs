/// <summary>
/// A named point of data change; EventFunction is the shape of its listeners.
/// </summary>
public class DataPoint
{
    public delegate void EventFunction(object sender);
}
