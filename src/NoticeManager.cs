/// <summary>
/// The login notice text; empty shows the default notice.
/// </summary>
public static class NoticeManager
{
    public static string gonggao = string.Empty;
}
