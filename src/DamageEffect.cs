using UnityEngine;

/// <summary>
/// One hit of damage from an attacker on a target outside a bullet: the damage of the attack
/// formula for power (HurtControl.GetHarm with the damage type), plus a flat damage, plus a share
/// of the target's max HP, times the ratio; shown with an optional hit spark.
/// </summary>
public class DamageEffect : GameEffect
{
	/// <summary>
	/// The numbers of a damage.
	/// </summary>
	public class DamageData
	{
		public int damageType;
		public int damageProperty;
		public float power;
		public float damage;
		public float hpRatioDamage;
		public int sparkId;
	}

	protected DamageData _data;

	public DamageEffect(RoleProxy attacker, RoleProxy target, int damageType, int damageProperty, float power, float damage, float hpRatioDamage = 0, int sparkId = 0)
		: base(attacker, target)
	{
		_data = new DamageData();
		_data.damageType = damageType;
		_data.damageProperty = damageProperty;
		_data.power = power;
		_data.damage = damage;
		_data.hpRatioDamage = hpRatioDamage;
		_data.sparkId = sparkId;
	}

	public DamageData data
	{
		get { return _data; }
	}

	public override GameEffect Execute(string script = null, float ratio = 1)
	{
		if (_target == null || _target.isDead || _target.hurtControl == null)
			return this;
		HurtControl hurt = _target.hurtControl;
		Combatant attackerCombatant = _attacker == null ? null : _attacker.combatant;
		CombatantProperty targetPro = _target.combatant.combatantProperty;
		float harm = 0;
		if (_data.power != 0 && attackerCombatant != null)
			harm += hurt.GetHarm(_data.damageType, _data.power, attackerCombatant.combatantProperty, targetPro);
		harm += _data.damage;
		harm += targetPro.TotalMHP * _data.hpRatioDamage;
		int value = Mathf.RoundToInt(harm * ratio);
		if (value <= 0)
			return base.Execute(script, ratio);
		if (_data.sparkId > 0)
			ShowHitSparkOnTarget(_data.sparkId, _target.combatant);
		hurt.SetLifeValue(value, attackerCombatant);
		if (_target != null && _target.Script != null)
			base.Execute(script, ratio);
		return this;
	}

	public override void Destroy(bool cancelEffect = true)
	{
		base.Destroy(cancelEffect);
		_data = null;
	}
}
