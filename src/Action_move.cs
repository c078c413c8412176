/// <summary>
/// Plays the walk animation on the lower body and, unless that part is running a "shoot" action, on
/// the upper body, then scales the lower-body playback by speed ratio. It forwards skill inputs to
/// the action controller and, on end, stops movement and releases the effect.
/// </summary>
public class Action_move : ActionRole
{
	protected EffectController effect;

	public Action_move()
	{
		_tweenTime = 0.1f;
	}

	public override void Input(ActionInfo actionInfo)
	{
		if (actionInfo.actionType == "skill")
		{
			actionControl.doSkill(actionInfo);
		}
	}

	public override void Start(ActionInfo actionInfo)
	{
		string act = "move_" + actionControl.shootActionID1;
		if (actionPartControlUp.actionPart.name != "shoot")
		{
			actionPartControlUp.ChangeAction("move", act, tweenTime, true);
		}
		actionPartControlDown.ChangeAction("move", act, tweenTime, true);
	}

	public override void Update()
	{
		base.Update();
		float speedRatio = roleProxy.speedRatio;
		// A ratio of 0 or -2 becomes 1E-06, so the time scale stays positive.
		if (speedRatio <= 0f)
		{
			speedRatio = 1E-06f;
		}
		if (actionPartDown != null && actionPartDown.spineState != null && !roleProxy.isAttack)
		{
			actionPartDown.spineState.TimeScale = speedRatio;
		}
		else if (actionPartDown != null && actionPartDown.spineState != null)
		{
			// While attacking, the lower body plays at normal speed.
			actionPartDown.spineState.TimeScale = 1f;
		}
	}

	public override void End()
	{
		base.End();
		if (moveControl != null)
		{
			moveControl.SetSpeed1(0f, 0f);
			moveControl.End();
		}
		if (effect != null)
		{
			effect.Dispose();
		}
		// Clearing the field keeps a second End from disposing it again.
		effect = null;
	}
}
