/// <summary>
/// Which development's featured items the item previewer cycles through.
/// </summary>
public enum ItemPreviewType
{
    Basic,
    Advance
}
