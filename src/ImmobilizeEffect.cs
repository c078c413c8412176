/*
 * Adds the "immobilize" state via StunEffect, then zeroes both speed settings on the target's
 * movement control.
 */
using UnityEngine;

public class ImmobilizeEffect : StunEffect
{
	public ImmobilizeEffect(RoleProxy attacker, RoleProxy target, object source)
		:base(attacker, target, "immobilize", source){}
	
	public override GameEffect Execute (string script = null,float ratio = 1)
	{
		base.Execute(script, ratio);
		_target.moveControl.SetSpeed(0,0);
		_target.moveControl.SetSpeed1(0,0);
		return this;
	}
}
