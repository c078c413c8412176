/// <summary>
/// Kinds of things that ItemInfo.Type names by an id's leading digit: Res is the items kind
/// (4xxxxxxx), such as coin or materials, which is never new and is never broken down.
/// </summary>
public enum BagType
{
    Res = 4,
}
