/*
 * Freezes a target by adding the freezing state block keyed by source. When hitBack is set, it
 * also adds an "immobilize" block under the same source. Cancel removes them, and Destroy cancels
 * through the base and then drops the source reference.
 */
using UnityEngine;

public class FreezingEffect : GameEffect
{
	protected object source;
	protected string state;
	protected bool hitBack;
	
	public FreezingEffect(RoleProxy attacker, RoleProxy target, object source, bool hitBackEnabled = true):base(attacker, target)
	{
		this.state = RoleStates.FREEZING;
		this.source = source;
		this.hitBack = hitBackEnabled;
	}
	
	public override GameEffect Execute (string script = null,float ratio = 1 )
	{
		_target.roleStateManager.AddStateBlock(state, source, true);
		if(hitBack) _target.roleStateManager.AddStateBlock("immobilize", source, true);
		// Pauses the combatant for a negligible duration and ends its movement control, stopping
		// current motion.
		_target.combatant.Pause(0.000000001f);
		_target.moveControl.End();
		base.Execute(script, ratio);
		return this;
	}
	
	public override void Cancel ()
	{
		// Both blocks are removed only while the freezing state is still reported; the immobilize
		// block follows the same hitBack flag used in Execute.
		if(_target.roleStateManager.HasState(state))
		{
			_target.roleStateManager.RemoveStateBlock(state, source);
			if(hitBack)	_target.roleStateManager.RemoveStateBlock("immobilize", source);
		}
	}
	
	public override void Destroy (bool cancelEffect = true)
	{
		base.Destroy (cancelEffect);
		source = null;
	}
}
