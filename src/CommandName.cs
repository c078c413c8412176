/// <summary>
/// Names of the commands that the equip-setting screen posts on the channel.
/// </summary>
public static class CommandName
{
    public const string GetButtonIsOpen = "GetButtonIsOpen";
    public const string ModuleAdd = "moduleAdd";
    public const string ModuleRemove = "moduleRemove";
    public const string SetShowGirlAction = "setShowGirlAction";
}
