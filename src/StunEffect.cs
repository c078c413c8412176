/*
 * A base for state-setting effects. Execute adds a state block keyed by source, stops the target's
 * current motion depending on its freezing and movement state, then runs the base script. Cancel
 * removes the block if the state is present, and Destroy cancels through the base and then drops
 * source.
 */
using UnityEngine;

public class StunEffect : GameEffect
{
	protected object source;
	protected string state;
	
	//击晕
	public StunEffect(RoleProxy attacker, RoleProxy target, string state, object source) : base(attacker, target)
	{
		this.state = state;
		this.source = source;
	}
	
	public override GameEffect Execute (string script = null,float ratio = 1)
	{
		_target.roleStateManager.AddStateBlock(state, source, true);
		
		if(_target.isFreezing)
		{
			//冻结状态的优先级比击晕状态优先 但是还要设置一下击晕状态
			_target.combatant.Pause(0.000000001f);
			_target.moveControl.End();
		}else if(!_target.isMoveable && !_target.roleStateManager.GetState("endure"))
		{
			//非无敌状态击晕 设置为IDLE（无敌状态是不允许被击晕倒地起身的）
			_target.doAction("idle", -1);
			_target.moveControl.End();
		}
		
		// The script runs only after the state and motion changes are in place.
		base.Execute(script, ratio);
		return this;
	}
	
	
	
	public override void Cancel ()
	{
		// The block is removed under the same source used to add it, so other sources' blocks on
		// the same state are left alone.
		if(_target.roleStateManager.HasState(state))
		{
			_target.roleStateManager.RemoveStateBlock(state, source);
		}
	}
	
	public override void Destroy (bool cancelEffect = true)
	{
		base.Destroy (cancelEffect);
		source = null;
	}
}
