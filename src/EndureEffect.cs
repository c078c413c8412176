/*
 * Applies the "endure" state through StunEffect's state-block handling; Execute only forwards to
 * the base.
 */
using UnityEngine;

public class EndureEffect : StunEffect
{
	private float _alpha = 1.0f;
	
	public EndureEffect(RoleProxy attacker, RoleProxy target, object source)
		:base(attacker, target, "endure", source){}
	
	public override GameEffect Execute (string script = null,float ratio = 1)
	{
		base.Execute(script, ratio);
		return this;
	}
}
