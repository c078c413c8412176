/// <summary>
/// Hit reaction. It plays "hit_" plus shootActionID1 on the upper body, starts walking movement and
/// stops the weapon animation, then returns to idle on completion unless the role has died.
/// </summary>
public class Action_hurt : ActionRole
{
	public bool isPressKey;

	public override bool isHurt
	{
		get
		{
			// True only while the upper part registered as "hit" is active.
			if (actionPartControlUp.actionPartUp.name == "hit")
			{
				return true;
			}
			return false;
		}
	}

	public Action_hurt()
	{
		_tweenTime = 0.1f;
	}

	/// <summary>
	/// Empty override, so string input is ignored while hurt.
	/// </summary>
	public override void Input(string act)
	{
	}

	public override void Start(ActionInfo actionInfo)
	{
		animationName = actionInfo.actionName;
		string act = "hit_" + actionControl.shootActionID1;
		ActionPart actionPart = actionPartControlUp.ChangeAction("hit", act, tweenTime);
		spineState = actionPart.spineState;
		spineState.Complete += onComplete;
		moveControl.Start(MoveControl.MOVE_WALK);
		roleProxy.combatant.useWeapon.StopAnimation();
	}

	protected override void onComplete(Spine.AnimationState spineState, int trackIndex, int loopCount)
	{
		spineState.Complete -= onComplete;
		// A death during the hit must not be replaced by idle.
		if (!roleProxy.isDead && actionControl.actionName != "dead")
		{
			actionControl.doAction("idle", -1f);
		}
		state = "idle";
	}

	public override void End()
	{
		// Relies on Start having set spineState.
		spineState.Complete -= onComplete;
		base.End();
	}
}
