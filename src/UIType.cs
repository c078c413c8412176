/// <summary>
/// Table numbers of FileDataManager for the battle result screen; ROLEHEROSDATA is the role table.
/// </summary>
public static class UIType
{
    public const int ADDONSDATA = 1;
    public const int BATTLESCENEDATA = 4;
    public const int ERRORCODEDATA = 20;
    public const int EXPDATA = 23;
    public const int ITEMDATA = 30;
    public const int NEWSLOTDATA = 45;
    public const int OUTFITDATA = 47;
    public const int ROLEHEROSDATA = 58;
    public const int WEAPONDATA = 74;
}
