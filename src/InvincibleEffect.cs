/*
 * Adds the "invincible" state via StunEffect and, for an alpha below 1, makes the target
 * translucent. Cancel restores full opacity only when no other remaining invincibility uses an
 * alpha below 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class InvincibleEffect: StunEffect
{
	private float _alpha = 1.0f;
	
	public InvincibleEffect(RoleProxy attacker, RoleProxy target, object source, float alpha = 0.7f)
		:base(attacker, target, "invincible", source)
	{
		_alpha = alpha;
	}
	
	public float Alpha {get{return _alpha;}}
	
	public override GameEffect Execute (string script = null,float ratio = 1)
	{
		base.Execute(script, ratio);
		if(_alpha < 1.0f) _target.combatant.displayBehaviour.alpha = _alpha;
		return this;
	}
	
	public override void Cancel ()
	{
		base.Cancel ();
		if(_alpha < 1.0f && _target.combatant.displayBehaviour!=null)
		{
			// If the state is gone, opacity is restored. Otherwise, other buffs of this effect
			// type are checked first.
			if(!_target.roleStateManager.GetState("invincible"))
			{
				_target.combatant.displayBehaviour.alpha = 1;	
			}else{
				// Each buff returned here is cast to InvincibleEffect, so the lookup must yield
				// only that type.
				List<Buff> arr = _target.buffManager.GetbuffsByEffectType(GetType());
				bool restore = true;
				foreach(Buff buff in arr)
				{
					if(buff.Effect != this && (buff.Effect as InvincibleEffect).Alpha < 1.0f)
					{
						restore = false;
						break;
					}
				}
				if(restore)
				{
					_target.combatant.displayBehaviour.alpha = 1;	
				}
			}
		}
	}
}
