using System.Collections.Generic;

/// <summary>
/// The battle field's controllers: Init initialises them in the order they were added, and Update
/// steps them every frame.
/// </summary>
public class ControlCenter
{
    private List<BaseController> _controllers = new List<BaseController>();

    public void AddController(BaseController controller)
    {
        _controllers.Add(controller);
    }

    public void Init()
    {
        for (int i = 0; i < _controllers.Count; i++)
        {
            _controllers[i].Init();
        }
    }

    public void Update(float deltaTime)
    {
        for (int i = 0; i < _controllers.Count; i++)
        {
            _controllers[i].Update(deltaTime);
        }
    }
}
