/// <summary>
/// Table numbers of FileDataManager for bullets, supporters and battle goals.
/// </summary>
public static class SystemDataType
{
    public const int BATTLE_DATA = 4;
    public const int bullet = 7;
    public const int effect = 18;
    public const int Item = 30;
    public const int TEXT_REQUEST = 62;
    public const int Skill = 64;
    public const int SupportInfo = 69;
}
