/// <summary>
/// Lower-body controller. Init registers one part per lower action type, ChangeAction also keeps a
/// typed ActionPartDown reference to the active part, and the setAction helpers play animations on
/// track 0 of the combatant's LEG outfit.
/// </summary>
public class ActionPartControl_down : ActionPartControl
{
	public ActionPartDown actionPartDown;

	public ActionPartControl_down(RoleProxy _roleProxy)
		: base(_roleProxy)
	{
	}

	public override ActionPart ChangeAction(string action, string actionName = null, float tweenTime = 0f, bool loop = false)
	{
		// The as-cast leaves actionPartDown null whenever the active part is not an
		// ActionPartDown.
		actionPartDown = base.ChangeAction(action, actionName, tweenTime, loop) as ActionPartDown;
		return actionPartDown;
	}

	public override void Init()
	{
		actionHash["clear"] = new ActionPartDown_clear(this);
		actionHash["action_down"] = new ActionPartDown(this);
		actionHash["idle"] = new ActionPartDown_idle(this);
		actionHash["move"] = new ActionPartDown_move(this);
		actionHash["shoot"] = new ActionPartDown_shoot(this);
		actionHash["moveAttack"] = new ActionPartDown_moveAttack(this);
		actionHash["moveAttackBack"] = new ActionPartDown_moveAttackBack(this);
		actionHash["moveForward"] = new ActionPartDown_moveForward(this);
		actionHash["moveBack"] = new ActionPartDown_moveBack(this);
	}

	/// <summary>
	/// Plays the given animation name as is. setActionDown first maps an action proxy name through
	/// GetAnimationName with track 0, and passes an empty name when the proxy is unknown.
	/// </summary>
	public Spine.AnimationState setActionDown2(string action, float mixDuration = 0f, bool loop = false)
	{
		return roleProxy.combatant.SetOutfitAnimationPart(OtakuOutfitType.LEG, 0, action, loop, mixDuration);
	}

	public Spine.AnimationState setActionDown(string action, float mixDuration = 0f, bool loop = false)
	{
		string animationName = GetAnimationName(action);
		return roleProxy.combatant.SetOutfitAnimationPart(OtakuOutfitType.LEG, 0, animationName, loop, mixDuration);
	}
}
