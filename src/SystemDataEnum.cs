/// <summary>
/// Table numbers of FileDataManager for the slot screens.
/// </summary>
public enum SystemDataEnum
{
    Slot = 45,
    Slotlevel = 65,
}
