/// <summary>
/// An enemy's death: the "dead" animation as for the player, but when it ends on a role that
/// is still dead the enemy fades out (Disappear) instead of posting the player's onPlayerDead.
/// </summary>
public class Action_dead_enemy : Action_dead
{
	/// <summary>
	/// An enemy has no upper-body part of its own (its clips come from its outfit's animation
	/// names), so only the lower part plays "dead".
	/// </summary>
	public override void Start(ActionInfo actionInfo)
	{
		animationName = actionInfo.actionName;
		moveControl.SetSpeed1(0f, 0f);
		ActionPart actionPart = actionPartControlDown.ChangeAction("action_down", "dead", tweenTime);
		spineState = actionPart.spineState;
		spineState.Complete += onComplete;
		spineState.TimeScale = 1f;
	}

	protected override void onComplete(Spine.AnimationState spineState, int trackIndex, int loopCount)
	{
		spineState.Complete -= onComplete;
		if (roleProxy != null && roleProxy.isDead)
		{
			state = STATE_DISAPPEAR;
			roleProxy.Disappear();
		}
	}
}
