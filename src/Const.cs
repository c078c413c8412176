/// <summary>
/// Server switches that every reply refreshes, and the table numbers of the role display.
/// </summary>
public static class Const
{
    /// <summary>
    /// Config table numbers, as "getSystemData" takes them.
    /// </summary>
    public static class DataCategory
    {
        public const int Addons = 1;
        public const int Outfit = 47;
        public const int Role = 58;
        public const int RoleLevel = 60;
        public const int Weapon = 74;
    }

    public static bool chargeSwitch;
    public static bool isShowVIP;
    public static bool isShowMemberCard;
    /// <summary>
    /// Nonzero shows the advert page at siteURL.
    /// </summary>
    public static int siteShow;
    public static string siteURL;
}
