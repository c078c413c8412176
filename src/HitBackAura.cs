/*
 * An aura centered on a fixed position rather than on the role. Each combatant it reaches is
 * pushed away from that point and then damaged by DamageAura's own handling.
 */
using UnityEngine;

public class HitBackAura : DamageAura
{
	protected float _vx;
	protected float _moveTime;
	
	public HitBackAura(RoleProxy attacker, RoleProxy target, Vector3 position, float vx, float moveTime,
	                   float range, int damageType = 1, int damageProperty = 0, float power = 1, float damage = 0,
                       float hpRatioDamage = 0, int sparkId = 0)
		:base(attacker, target, range, damageType, damageProperty, power, damage, hpRatioDamage, sparkId)
	{
		_vx = vx;
		_moveTime = moveTime;
		_position = position;
		
		useRolePosition = false;
	}
	
	override protected void EffectTarget (Combatant targetCombatant, float distance)
	{
		// A target right of center gets +1; one left of or exactly at center gets -1. For example,
		// _vx 5, hitBackRate 0.5 and a target on the left give MoveHurt(-2.5, moveTime).
		float dir = targetCombatant.roleProxy.px > _position.x ? 1 : -1;
		float vx = targetCombatant.roleProxy.hitBackRate * dir;
		targetCombatant.roleProxy.moveControl.MoveHurt(_vx*vx, _moveTime);
		base.EffectTarget(targetCombatant, distance);
	}
}
