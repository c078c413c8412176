/*
 * Heals the target by a flat amount plus a fraction of its total max HP. The heal is sent to
 * hurtControl.SetLifeValue as a negative value.
 */
using UnityEngine;

public class RestoreLifeEffect : GameEffect
{
	protected float _value;
	/// <summary>
	/// 基于物体最大生命值的回复比率
	/// </summary>
	protected float _ratio;
	
	public RestoreLifeEffect(RoleProxy attacker, RoleProxy target, float value, float ratio = 0) : base(attacker, target)
	{
		_value = value;
		_ratio = ratio;	
	}
	
	public override GameEffect Execute(string script = null, float ratio = 1)
	{
		base.Execute(script,ratio);
		float _v = _value;
		_v += _target.combatant.combatantProperty.TotalMHP * _ratio;
		// A value of 50 with ratio 0.1 and TotalMHP 1000 gives 150, passed as -150. The int cast
		// truncates fractions.
		_target.hurtControl.SetLifeValue((int)-_v,null);
		return this;
	}
}
