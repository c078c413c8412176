/// <summary>
/// The type argument that the plugin screens pass to InitGoodsItem (the cell looks the same for
/// every type).
/// </summary>
public enum FontSizeEnum
{
    SizeXX = 30,
}
