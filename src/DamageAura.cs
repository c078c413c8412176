using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Damage to every opponent of the attacker within range of a point: the target's position, or
/// _position when useRolePosition is off. EffectTarget is called for each unit in range that can be
/// hit (RoleProxy.CheckCanHit, as a bullet asks: not dead, invincible or hidden).
/// </summary>
public class DamageAura : GameEffect
{
	public float range;
	public int damageType;
	public int damageProperty;
	public float power;
	public float damage;
	public float hpRatioDamage;
	public int sparkId;
	public bool useRolePosition = true;
	protected Vector3 _position;
	protected string _script;
	protected float _ratio = 1;

	public DamageAura(RoleProxy attacker, RoleProxy target, float range, int damageType, int damageProperty, float power, float damage, float hpRatioDamage, int sparkId)
		: base(attacker, target)
	{
		this.range = range;
		this.damageType = damageType;
		this.damageProperty = damageProperty;
		this.power = power;
		this.damage = damage;
		this.hpRatioDamage = hpRatioDamage;
		this.sparkId = sparkId;
	}

	public override GameEffect Execute(string script = null, float ratio = 1)
	{
		_script = script;
		_ratio = ratio;
		Vector3 center = _position;
		if (useRolePosition)
			center.Set(_target.px, _target.py, 0);
		Dictionary<int, Combatant> all = channel.PostCommand("getCombatantHash") as Dictionary<int, Combatant>;
		if (all == null)
			return this;
		List<Combatant> inRange = new List<Combatant>();
		List<float> distances = new List<float>();
		foreach (Combatant c in all.Values)
		{
			if (c == null || c.roleProxy == null || !c.roleProxy.CheckCanHit())
				continue;
			RoleProxy source = _attacker != null ? _attacker : _target;
			if (!source.isOpponent(c.roleProxy))
				continue;
			float distance = c.roleProxy.GetDistanceForm(center.x, center.y);
			if (distance <= range)
			{
				inRange.Add(c);
				distances.Add(distance);
			}
		}
		for (int i = 0; i < inRange.Count; i++)
			EffectTarget(inRange[i], distances[i]);
		return this;
	}

	/// <summary>
	/// One unit in range takes the aura's damage.
	/// </summary>
	protected virtual void EffectTarget(Combatant targetCombatant, float distance)
	{
		new DamageEffect(_attacker, targetCombatant.roleProxy, damageType, damageProperty, power, damage, hpRatioDamage, sparkId)
			.Execute(_script, _ratio).Destroy(true);
	}
}
