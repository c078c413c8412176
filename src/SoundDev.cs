/// <summary>
/// Sound table ids of the development screen.
/// </summary>
public enum SoundDev
{
    CLICK = 4132,
    CLOSE_ITEM_PANEL = 4115,
    GET_ITEM = 4069,
    ITEM_TIP = 4123,
}
