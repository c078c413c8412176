using System;

/// <summary>
/// Session-wide state: the language, the chosen server, the server clock offset and where the
/// player is in the hall.
/// </summary>
public static class GameState
{
    public enum Language
    {
        Chinese,
    }

    public static Language languageCurrent = Language.Chinese;
    public static ServerData serverData;
    /// <summary>
    /// Server time minus local time in seconds, stored at login.
    /// </summary>
    public static long timeValue;
    public static ModuleConst currentScene;
    /// <summary>
    /// 0 for the chapter activities, or the isdaily kind of the activity being played.
    /// </summary>
    public static int activityType;
    public static string currentUnionID;
    public static bool isNoClickMenu;
    public static bool showLoadLog;

    /// <summary>
    /// The asset name for the current language. Assets of the default language, the only one
    /// the game ships, carry no suffix.
    /// </summary>
    public static string Geti18nName(string name)
    {
        return name;
    }

    /// <summary>
    /// The local clock in unix seconds, not corrected, since login compares it with the server's.
    /// </summary>
    public static long GetNowUnixTime()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// The local time corrected to the server clock.
    /// </summary>
    public static DateTime GetNowCorrectDateTime()
    {
        return DateTime.Now.AddSeconds(timeValue);
    }
}
