/// <summary>
/// Holds ModuleBeenData, the table numbers of FileDataManager for the equipment a girl wears.
/// </summary>
public static class Module
{
    public enum ModuleBeenData
    {
        Addons = 1,
        Outfit = 47,
        Weapon = 74,
    }
}
