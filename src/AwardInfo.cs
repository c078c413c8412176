/// <summary>
/// One reward of a chapter chest: the item's id and how many.
/// </summary>
public class AwardInfo
{
    public int itemID;
    public int count;
}
