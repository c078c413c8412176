/// <summary>
/// A present in the room's gift list: the item, how many the player has, and whether the girl
/// likes it.
/// </summary>
public class GiftItemInfo
{
    public ItemInfo itemInfo;
    public int itemCount;
    public bool isLike;
}
