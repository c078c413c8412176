using System.Collections;
using UnityEngine;

/// <summary>
/// The player's action state machine. Actions (ActionRole) are kept in actionHash under the
/// action type that an ActionInfo names; doAction ends the current action and starts the new
/// one. The upper and lower body parts are driven by two part controls. ActionControl_enemy
/// registers the enemy's actions instead.
/// </summary>
public class ActionControl
{
	public RoleProxy roleProxy;

	public ActionRole action;

	public string actionName;

	public ActionPartControl_up actionPartControlUp;

	public ActionPartControl actionPartControlDown;

	protected Hashtable actionHash = new Hashtable();

	protected string _shootActionID = "1";

	public ActionControl(RoleProxy roleProxy)
	{
		this.roleProxy = roleProxy;
		// Runs from the base constructor, so subclasses register their own actions.
		Init();
	}

	public virtual void Init()
	{
		actionHash["idle"] = new Action_idle();
		actionHash["move"] = new Action_move();
		actionHash["moveBack"] = new Action_moveBack();
		actionHash["moveForward"] = new Action_moveForward();
		actionHash["run"] = new Action_run();
		actionHash["shoot"] = new Action_shoot();
		actionHash["moveAttack"] = new Action_shoot();
		actionHash["shoot_animationGun"] = new Action_shoot_animationGun();
		actionHash["skill"] = new Action_skill();
		actionHash["skill_move"] = new Action_skill_move();
		actionHash["hit"] = new Action_hurt();
		actionHash["dead"] = new Action_dead();
		actionHash["start"] = new Action_start();
		actionHash["win"] = new Action_win();
		actionHash["wait"] = new Action_wait();
		actionHash["upAndDown"] = new Action_upAndDown();
		actionPartControlUp = new ActionPartControl_up(roleProxy);
		actionPartControlDown = new ActionPartControl_down(roleProxy);
	}

	/// <summary>
	/// The weapon's animation type, e.g. "2_2"; shoot animations are named "attack_" + this.
	/// </summary>
	public string shootActionID
	{
		get { return _shootActionID; }
		set { _shootActionID = value; }
	}

	/// <summary>
	/// The part of shootActionID before '_', e.g. "2" for "2_2"; idle, move and hit animations
	/// are named with it ("idle_2").
	/// </summary>
	public string shootActionID1
	{
		get
		{
			if (_shootActionID == null)
				return string.Empty;
			int index = _shootActionID.IndexOf('_');
			return index < 0 ? _shootActionID : _shootActionID.Substring(0, index);
		}
	}

	public ActionPartUp actionPartUp
	{
		get { return actionPartControlUp == null ? null : actionPartControlUp.actionPart as ActionPartUp; }
	}

	public ActionPartDown actionPartDown
	{
		get { return actionPartControlDown == null ? null : actionPartControlDown.actionPart as ActionPartDown; }
	}

	/// <summary>
	/// Passes an input to the current action, which decides whether it changes the action.
	/// </summary>
	public virtual void Input(string act)
	{
		if (action != null)
			action.Input(act);
	}

	public virtual void Input(ActionInfo actionInfo)
	{
		if (action == null)
		{
			doAction(actionInfo, -1f);
			return;
		}
		action.Input(actionInfo);
	}

	public virtual ActionRole doAction(string act, float tweenTime = -1f)
	{
		return doAction(new ActionInfo(act), tweenTime);
	}

	/// <summary>
	/// Ends the current action and starts the one registered under actionInfo.actionType. A
	/// negative tweenTime keeps the action's own blend time. An unregistered type plays the
	/// animation of that name through "upAndDown". Returns the started action.
	/// </summary>
	public virtual ActionRole doAction(ActionInfo actionInfo, float tweenTime = -1f)
	{
		ActionRole next = actionHash[actionInfo.actionType] as ActionRole;
		if (next == null)
			next = actionHash["upAndDown"] as ActionRole;
		if (next == null)
		{
			Debug.LogWarning("ActionControl: no action " + actionInfo.actionType);
			return null;
		}
		// The role's listeners hear the old action end (END_ACTION) and the new one start.
		if (action != null)
		{
			roleProxy.roleEventManager.RemoveActionEvent();
			action.End();
		}
		action = next;
		actionName = actionInfo.actionName;
		action.actionType = actionInfo.actionType;
		action.Init(this);
		action.tweenTime = tweenTime;
		action.Start(actionInfo);
		roleProxy.roleEventManager.AddActionEvent(action);
		return action;
	}

	/// <summary>
	/// Starts a skill action (called by the actions that accept a skill input).
	/// </summary>
	public virtual ActionRole doSkill(ActionInfo actionInfo)
	{
		return doAction(actionInfo, -1f);
	}

	public void Update()
	{
		if (action != null)
			action.Update();
	}

	/// <summary>
	/// Looks up the animation for an action proxy name in the role's action list (track 0 = lower
	/// body, 1 = upper body); an unknown name gives an empty string.
	/// </summary>
	public virtual string GetAnimationName(string actionProxyName, int trackIndex = 0)
	{
		return actionPartControlDown.GetAnimationName(actionProxyName, trackIndex);
	}

	/// <summary>
	/// Plays a raw animation name on a track of the LEG outfit part.
	/// </summary>
	public Spine.AnimationState SetOutfitAnimationPart(int trackIndex, string animationName, float mixDuration = 0f, bool loop = false)
	{
		return roleProxy.combatant.SetOutfitAnimationPart(OtakuOutfitType.LEG, trackIndex, animationName, loop, mixDuration);
	}

	public void Destroy()
	{
		if (action != null)
			action.End();
		foreach (DictionaryEntry entry in actionHash)
		{
			(entry.Value as ActionRole).Destroy();
		}
		action = null;
		actionHash = null;
		actionPartControlUp = null;
		actionPartControlDown = null;
		roleProxy = null;
	}
}
