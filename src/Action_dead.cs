/*
 * Death action. It stops movement, clears the upper body and plays "dead" on the lower body. When
 * that animation completes and the role is still dead, it spawns an effect, hides the role after
 * 0.5 s and posts "onPlayerDead" after 2 s.
 */
using UnityEngine;

public class Action_dead : ActionRole
{
	public const string STATE_DISAPPEAR = "state_disappear";

	public Action_dead()
	{
		_tweenTime = 0.1f;
	}

	public override void Start(ActionInfo actionInfo)
	{
		animationName = actionInfo.actionName;
		moveControl.SetSpeed1(0f, 0f);
		actionPartControlUp.ChangeAction("clear");
		ActionPart actionPart = this.actionPartControlDown.ChangeAction("action_down", "dead", tweenTime);
		spineState = actionPart.spineState;
		spineState.Complete += onComplete;
		// Forces normal playback speed on the death animation.
		spineState.TimeScale = 1f;
	}

	protected override void onComplete(Spine.AnimationState spineState, int trackIndex, int loopCount)
	{
		spineState.Complete -= onComplete;
		// If the role is no longer dead when the animation ends, no effect or timers follow.
		if (roleProxy.isDead)
		{
			EffectManager effectManager = roleProxy.channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
			Vector3 scale = Vector3.zero;
			scale.x = 0f;
			effectManager.CreateEff(700041, roleProxy.combatant.GetPosition(), scale, Vector3.one, roleProxy.combatant.info.sortingOrder, 2f, true, false);
			TimerUtil.SetTimeout(SendDeadMessage, 2f);
			TimerUtil.SetTimeout(HideRole, 0.5f);
		}
	}

	private void HideRole()
	{
		roleProxy.visible = false;
	}

	private void SendDeadMessage()
	{
		roleProxy.channel.PostCommand("onPlayerDead");
	}
}
