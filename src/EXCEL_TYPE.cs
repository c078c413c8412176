/// <summary>
/// Table numbers of FileDataManager for the item tips; BLUEPRINT is the slot table.
/// </summary>
public static class EXCEL_TYPE
{
    public const int ADDONS = 1;
    public const int ITEM = 30;
    public const int BLUEPRINT = 45;
    public const int OUTFIT = 47;
    public const int PROPBASE = 49;
    public const int SKILL = 64;
    public const int WEAPON = 74;
}
