/// <summary>
/// Table numbers of FileDataManager that the view items and the user object look up.
/// </summary>
public static class SysDataManager
{
    public const int Type_addons = 1;
    public const int Type_Exp = 23;
    public const int Type_outfit = 47;
    public const int Type_Vip = 73;
    public const int Type_weapon = 74;
}
