/*
 * Shooting action. Start shows the weapon, switches both halves to their "shoot" parts and caches
 * the typed parts; firing itself runs in ActionPartUp_shoot. Skill input is passed on to
 * ActionControl with a tween time of -1.
 */
using Spine;
using UnityEngine;

public class Action_shoot : ActionRole
{
	public static string STATE_SHOOT_START = "state_shoot";

	public static string STATE_FIRE = "state_fire";

	public static string STATE_WAIT = "state_wait";

	public static string STATE_OVERHEAT = "state_overheat";

	public static string STATE_INPUT_END = "state_input_end";

	protected Spine.AnimationState spineState_gun;

	protected bool isFired;

	public bool isPressKey;

	public string preAction = string.Empty;

	protected bool isRepeatShoot;

	protected ActionPartUp_shoot actionPartUp_shoot;

	protected ActionPartDown_shoot actionPartDown_shoot;

	protected float fireStartTime = -1f;

	/// <summary>
	/// Declared virtual rather than override, so it hides the base property. Only code typed as
	/// Action_shoot reads _tweenTime directly; code typed as ActionRole still gets the base rule.
	/// </summary>
	public virtual float tweenTime
	{
		get
		{
			return _tweenTime;
		}
	}

	public virtual string shootAction
	{
		get
		{
			// For example, shootActionID 3 gives "attack_3".
			return "attack_" + actionControl.shootActionID;
		}
	}

	public Gun gun
	{
		get
		{
			return roleProxy.gunControl.useGun;
		}
	}

	public Action_shoot()
	{
		isAttack = true;
		_tweenTime = 0f;
	}

	public override void Input(string act)
	{
	}

	public override void Input(ActionInfo actionInfo)
	{
		Input_skill(actionInfo);
	}

	protected void Input_skill(ActionInfo actionInfo)
	{
		actionControl.doAction(actionInfo, -1f);
	}

	public override void Input_shootEnd()
	{
		actionPartUp_shoot.Input_shootEnd();
	}

	public override void Start(ActionInfo actionInfo)
	{
		animationName = actionInfo.actionName;
		roleProxy.ShowWeapon();
		BodyAction();
		LegAction();
	}

	public virtual void BodyAction()
	{
		actionPartControlUp.ChangeAction("shoot");
		// Null when the upper shoot entry is not an ActionPartUp_shoot.
		actionPartUp_shoot = actionPartUp as ActionPartUp_shoot;
	}

	public virtual void LegAction()
	{
		// A null name only initialises the lower part, without starting an animation.
		actionPartControlDown.ChangeAction("shoot", null);
		actionPartDown_shoot = actionPartDown as ActionPartDown_shoot;
	}

	public override void Update()
	{
		base.Update();
	}

	public override void End()
	{
		// Clears the shoot-only state before base.End ends the parts.
		isRepeatShoot = false;
		spineState = null;
		spineState_down = null;
		spineState_gun = null;
		base.End();
	}
}
