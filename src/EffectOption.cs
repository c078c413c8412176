/// <summary>
/// Options passed as EffectManager.CreateEff's sortingData. LIFETIME_MAPPING is the sorting order
/// of a ground marker that lives as long as its bullet (created with lifeTime -1).
/// </summary>
public class EffectOption
{
	public const int LIFETIME_MAPPING = 0;
}
