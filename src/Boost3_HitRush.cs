/// <summary>
/// The hit-rush boost: a skill whose effect is its skill row's script and action (as Skill.Cast plays
/// them), cast only when the role's boost gauge allows (BoostManager.EnabledToStart). The boost
/// runs from the cast until the skill stops casting.
/// </summary>
public class Boost3_HitRush : Skill
{
	public override void Cast(RoleProxy roleproxy, SkillInfo skillInfo)
	{
		if (roleproxy.boostManager == null || !roleproxy.boostManager.EnabledToStart)
		{
			_initSuccess = false;
			return;
		}
		_initSuccess = true;
		base.Cast(roleproxy, skillInfo);
		_roleProxy.boostManager.StartBoost();
	}

	public override void StopCasting()
	{
		base.StopCasting();
		if (_roleProxy != null && _roleProxy.boostManager != null)
			_roleProxy.boostManager.StopBoost(true);
	}
}
