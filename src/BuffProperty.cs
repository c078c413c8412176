/// <summary>
/// The unit properties that resist a kind of buff (BuffData.buffType): the harm change that a
/// damage-over-time buff needs on its target, and the probability reduction against applying it.
/// </summary>
public class BuffProperty
{
	public const int POISON = 1;
	public const int BURN = 2;
	public const int THUNDER = 3;
	public const int ICE = 4;
	public const int STUN = 5;
	public const int FREEZE = 6;
	public const int CONFUSION = 7;
	public const int WEAK = 8;
	public const int EXPLODE = 9;

	/// <summary>
	/// "harmBurnChange" etc. for the damage-over-time kinds; null for the others.
	/// </summary>
	public static string GetHarmReducePropertyName(int buffType)
	{
		switch (buffType)
		{
		case BURN: return "harmBurnChange";
		case POISON: return "harmPoisonChange";
		case THUNDER: return "harmThunderChange";
		}
		return null;
	}

	/// <summary>
	/// "probabilityStunDel" etc.; null for a buff type that nothing resists.
	/// </summary>
	public static string GetRatioPropertyName(int buffType)
	{
		switch (buffType)
		{
		case POISON: return "probabilityPoisonDel";
		case BURN: return "probabilityBurnDel";
		case THUNDER: return "probabilityThunderDel";
		case ICE: return "probabilityIceDel";
		case STUN: return "probabilityStunDel";
		case FREEZE: return "probabilityFreezeDel";
		case CONFUSION: return "probabilityConfusionDel";
		case WEAK: return "probabilityWeakDel";
		case EXPLODE: return "probabilityExplodeDel";
		}
		return null;
	}
}
