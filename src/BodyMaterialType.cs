public class BodyMaterialType
{
	/// <summary>
	/// Material kinds are plain ints, not an enum.
	/// </summary>
	public const int METAL = 0;//金属
	public const int FLESH = 1;//血肉
}
