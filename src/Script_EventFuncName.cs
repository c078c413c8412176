/// <summary>
/// Names shared between code and scripts: the "role" and "target" variables, and the handler
/// functions scripts may define for hits, fight start, removal and preload.
/// </summary>
public class Script_EventFuncName
{
    public const string ROLE = "role";
    public const string TARGET = "target";
    public const string ON_HIT = "OnHit";
    public const string ON_FIRST_HIT = "OnFirstHit";

    public static string ON_START_FIGHT = "OnStartFight";
    public const string ON_REMOVE = "OnRemove";
    public const string ON_GAME_PRELOAD = "OnGamePreload";





}
