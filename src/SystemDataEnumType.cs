/// <summary>
/// Table numbers of FileDataManager for the shop, slot and revive screens; plugin is the addons table.
/// </summary>
public enum SystemDataEnumType
{
    plugin = 1,
    item = 30,
    newslot = 45,
    outfit = 47,
    slotlevel = 65,
    vip = 73,
    weapon = 74,
}
