/*
 * Area damage that first plays a visual effect at the target's center position. It then runs
 * DamageAura's base Execute, which passes each combatant it reaches to EffectTarget. For each one,
 * EffectTarget creates its own DamageEffect, runs the stored script on it, and destroys it at
 * once.
 */
using UnityEngine;

public class ExplodeEffect : DamageAura
{
	protected int _explodeEffectID;
	
	public ExplodeEffect(RoleProxy attacker, RoleProxy target, float range, int damageType, int damageProperty, 
	                     float power, float damage, float hpRatioDamage, int sparkId, int explodeEffectID)
		:base(attacker, target, range, damageType, damageProperty, power, damage, hpRatioDamage, sparkId)
	{
		this.damageType = damageType;
		this.power = power;
		this.damage = damage;
		this.hpRatioDamage = hpRatioDamage;
		this.sparkId = sparkId;
		
		this._explodeEffectID = explodeEffectID;
	}
	
	public override GameEffect Execute (string script = null,float ratio = 1)
	{
		// The effect manager is fetched through the command channel. The visual is created before
		// the base pass applies any damage.
		EffectManager em =  channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
		em.CreateEff(_explodeEffectID, _target.combatant.GetCenterPosition(), Vector3.zero, Vector3.one, _target.combatant.info.sortingOrder, 1.0f, false, true);
		return base.Execute (script,ratio);
	}
	
	override protected void EffectTarget (Combatant targetCombatant, float distance)
	{
		// The damage effect is executed and destroyed on the spot, so nothing persists per
		// combatant.
		new DamageEffect(_attacker, targetCombatant.roleProxy, damageType, damageProperty, power, damage, hpRatioDamage, sparkId)
			.Execute(_script).Destroy(true);
	}
}
