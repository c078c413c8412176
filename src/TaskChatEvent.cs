/// <summary>
/// When a task's story dialogue plays.
/// </summary>
public enum TaskChatEvent
{
    accept,
    ing,
    update,
    received,
    end,
    win,
    boss,
    bridge,
    chapter,
    scene,
    touchGirl,
}
