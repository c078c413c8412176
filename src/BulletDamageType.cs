/// <summary>
/// The damage type of a bullet or skill (damageType in the tables): physical attack against
/// physical defence, elemental (energy) attack against energy defence, the average of both, or
/// the attacker's own attack regardless of defence.
/// </summary>
public enum BulletDamageType
{
	Physical = 1,
	Elemental = 2,
	PhysicalAndElemental = 3,
	RuleSelf = 4
}
