/// <summary>
/// Alert ids (table 20) of the plugin screens.
/// </summary>
public enum MESSAGEENUM
{
    SLOT_ENHANDKEY = 60035,
    SLOT_ENMAX = 60031,
    SLOT_ENINPUT = 60034,
}
