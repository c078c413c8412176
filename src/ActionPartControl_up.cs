/// <summary>
/// Upper-body controller. It registers the upper parts and plays animations on track 1 of the same
/// LEG outfit that the lower half drives on track 0, so the two halves run on separate tracks.
/// </summary>
public class ActionPartControl_up : ActionPartControl
{
	public ActionPartUp actionPartUp;

	public ActionPartControl_up(RoleProxy _roleProxy)
		: base(_roleProxy)
	{
	}

	/// <summary>
	/// Default values follow the compile-time type. Called through an ActionPartControl_up
	/// reference, an omitted actionName is an empty string, so the base still calls Start. Through
	/// an ActionPartControl reference it is null.
	/// </summary>
	public override ActionPart ChangeAction(string action, string actionName = "", float tweenTime = 0f, bool loop = false)
	{
		actionPartUp = base.ChangeAction(action, actionName, tweenTime, loop) as ActionPartUp;
		return actionPartUp;
	}

	public override void Init()
	{
		actionHash["clear"] = new ActionPartUp_clear(this);
		actionHash["action_up"] = new ActionPartUp(this);
		// idle, move and action_up are separate ActionPartUp instances, so each keeps its own
		// state.
		actionHash["idle"] = new ActionPartUp(this);
		actionHash["move"] = new ActionPartUp(this);
		actionHash["shoot"] = new ActionPartUp_shoot(this);
		actionHash["changeGun"] = new ActionPartUp_changeGun(this);
		actionHash["hit"] = new ActionPartUp_hurt(this);
	}

	public Spine.AnimationState setActionUp2(string action, float mixDuration = 0f, bool loop = false)
	{
		return roleProxy.combatant.SetOutfitAnimationPart(OtakuOutfitType.LEG, 1, action, loop, mixDuration);
	}

	public Spine.AnimationState setActionUp(string action, float mixDuration = 0f, bool loop = false)
	{
		// Proxy names resolve with track index 1, the upper-body entry of the action list.
		string animationName = GetAnimationName(action, 1);
		return roleProxy.combatant.SetOutfitAnimationPart(OtakuOutfitType.LEG, 1, animationName, loop, mixDuration);
	}
}
