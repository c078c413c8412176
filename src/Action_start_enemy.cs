/*
 * Enemy spawn action that plays the lower-body "start" animation with temporary protective states.
 * It blocks "invincible" for the monster's startInviTime, if positive, and "endure" for up to one
 * second; each block is released by its timer, and endure also ends when the animation completes.
 * A die event removes the listener and stops the endure timer.
 */
using UnityEngine;

public class Action_start_enemy : ActionRole
{
	public Action_start_enemy()
		: base()
	{

	}

	public override void Start(ActionInfo actionInfo)
	{

		animationName = actionInfo.actionName;
		spineState = setActionDown("start");

		AddEvent();

		// Invincibility uses TimerUtil but endure uses GameTimer, so only the endure timer is
		// stopped by DieHandler.
		float invi = roleProxy.combatant.info.monsterData.startInviTime;
		if (invi > 0)
		{
			roleProxy.roleStateManager.AddStateBlock("invincible", this);
			TimerUtil.SetTimeout(Uninvincible, invi);
		}
		
		//霸体
		roleProxy.roleStateManager.AddStateBlock("endure", this);
		GameTimer.SetTimeout(Unendure, 1f);

		roleProxy.roleEventManager.AddListener(DieHandler);
	}

	private void DieHandler(Role.RoleEvent e)
	{
		if (e.Name == "die")
		{
			roleProxy.roleEventManager.RemoveListener(DieHandler);
			GameTimer.StopTimer(Unendure);
		}
	}
	private void Unendure()
	{
		roleProxy.roleStateManager.RemoveStateBlock("endure", this);
	}

	private void Uninvincible()
	{
		// Guards against the role proxy or its state manager being gone when the timer fires.
		if (roleProxy != null && roleProxy.roleStateManager != null)
		{
			roleProxy.roleStateManager.RemoveStateBlock("invincible", this);
		}
	}

	protected override void onComplete(Spine.AnimationState spineState, int trackIndex, int loopCount)
	{

		// Completion hands the role to idle and gives the player control back before the base
		// cleanup, then removes endure in case the one-second timer has not fired.
		actionControl.doAction(STATE_IDLE);
		roleProxy.roleInfo.inControl = true;

		base.onComplete(spineState, trackIndex, loopCount);

		roleProxy.roleStateManager.RemoveStateBlock("endure", this);
	}
}
