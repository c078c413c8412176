/// <summary>
/// The camps of units (CombatantInfo.camp / defaultCamp): the player's side, the monsters and
/// other units.
/// </summary>
public enum SoBadRoleCamp
{
	HUMAN = 0,
	MONSTER = 1,
	OTHER = 2
}
