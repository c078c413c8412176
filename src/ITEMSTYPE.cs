/// <summary>
/// The operation that HTTP_ENHANCE_EQUIPMENT asks for: raise the enhance level, or break through
/// to the next rank.
/// </summary>
public enum ITEMSTYPE
{
    Enhance = 1,
    Rankup = 2,
}
