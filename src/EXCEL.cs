/// <summary>
/// Table numbers of FileDataManager for the activity, maze and tower screens.
/// </summary>
public enum EXCEL
{
    ACTIVITY = 0,
    ADDONS = 1,
    BATTLESCENE = 4,
    CHAPTER = 10,
    ERRORCODE = 20,
    INTEGRATION_AWARD = 29,
    ITEM = 30,
    MAZE = 38,
    MAZEEVENT = 39,
    NEWSLOT = 45,
    OUTFIT = 47,
    SCENEDATA = 61,
    SYSCONF = 70,
    TOWER = 72,
    WEAPON = 74,
}
