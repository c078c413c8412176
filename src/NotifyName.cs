/// <summary>
/// Names of the notifications that the equip-setting screen sends to the hall frame.
/// </summary>
public static class NotifyName
{
    public const string BackGroundChanger = "backGroundChanger";
    public const string HideMain = "HideMain";
    public const string OpenModuleEnd = "openModuleEnd";
    public const string ShowGrilEffect = "showGrilEffect";
}
