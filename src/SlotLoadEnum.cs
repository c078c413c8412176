/// <summary>
/// The operateType of HTTP_CHANGE_PLUGIN: put a plugin into a girl's slot, or take it out.
/// </summary>
public enum SlotLoadEnum
{
    Wear = 1,
    Dewear = 2,
}
