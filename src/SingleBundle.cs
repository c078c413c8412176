/// <summary>
/// The loaded art bundle of one part (OtakuPart keeps a reference; nothing else is used).
/// </summary>
public class SingleBundle
{
}
