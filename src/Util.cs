using System;

/// <summary>
/// Small helpers: the table of an item id, lenient number parsing, unix times and the opening
/// video.
/// </summary>
public static class Util
{
    /// <summary>
    /// The config table of an item id, read from its leading digit: 1 weapon (74), 2 outfit (47),
    /// 3 addons (1), 4 item (30), 5 slot (45); -1 for any other id.
    /// </summary>
    public static int GetExcelType(int id)
    {
        switch (id / 10000000)
        {
            case 1:
                return 74;
            case 2:
                return 47;
            case 3:
                return 1;
            case 4:
                return 30;
            case 5:
                return 45;
        }
        return -1;
    }

    /// <summary>
    /// The number in text, or 0 when the text is not one.
    /// </summary>
    public static int Int(string text)
    {
        int value;
        int.TryParse(text, out value);
        return value;
    }

    public static long Long(string text)
    {
        long value;
        long.TryParse(text, out value);
        return value;
    }

    /// <summary>
    /// The opening video: this machine has no video device, so nothing plays.
    /// </summary>
    public static void PlayVideo()
    {
    }

    /// <summary>
    /// Local time of a unix time in seconds.
    /// </summary>
    public static DateTime TimestampToDatetime(long timestamp)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp).ToLocalTime();
    }
}
