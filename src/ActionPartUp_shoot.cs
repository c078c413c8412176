/// <summary>
/// Upper-body shooting part. Start records the fire start time, sets the shoot state machine to
/// PREPARE and plays the shoot animation on track 1. Weapons with accumulate data instead run a
/// pre, loop and fire sequence, tracked by shootActionState as 0, 1 and 2 and reset to -1 by
/// ShootEnd or End. ShootFire fires the gun and keeps the legs in step through GunAndLegAction, and
/// DoShootRepeat rewinds track 1 for another shot.
/// </summary>
public class ActionPartUp_shoot : ActionPartUp
{
	protected float _fireStartTime;

	protected ShootStateManager shootStateManager;

	private int _shootActionState = -1;

	protected bool loopAction;

	public int shootActionState
	{
		get
		{
			return _shootActionState;
		}
	}

	/// <summary>
	/// Measured with Time.time from startTime, so unlike ActionRole.passTime it ignores the
	/// game-speed factor.
	/// </summary>
	public virtual float passTime
	{
		get
		{
			return UnityEngine.Time.time - startTime;
		}
	}

	public virtual float fireStartTime
	{
		get
		{
			return _fireStartTime;
		}
	}

	public virtual ShootState shootState
	{
		get
		{
			return shootStateManager.state;
		}
	}

	public bool isInputShoot
	{
		get
		{
			return roleProxy.roleInfo.isInputShoot;
		}
	}

	protected Action_shoot action_shoot
	{
		get
		{
			return actionRole as Action_shoot;
		}
	}

	public ActionPartUp_shoot(ActionPartControl_up _actionPartControl)
		: base(_actionPartControl)
	{
		shootStateManager = new ShootStateManager(this);
	}

	public override void Init(string name)
	{
		base.Init(name);
		// Init also calls Start, so switching to this part begins a shot at once.
		Start();
	}

	public override bool CheckShoot(int gunSlot)
	{
		// Same slot: refuse while overheated; otherwise restart the whole shot if the legs are
		// moving, or let the current shoot state read input. Other slot: switch weapons only once
		// changeTime has passed. For example, changeTime 0.5 with passTime 0.3 returns false.
		if (gunSlot == roleProxy.gunControl.useGunSlot)
		{
			if (gun.heatControl.isOverHeat)
			{
				return false;
			}
			if (roleProxy.actionControl.actionPartDown is ActionPartDown_move)
			{
				Start();
			}
			else
			{
				shootStateManager.state.CheckInput();
			}
			return true;
		}
		if (passTime >= gun.weaponData.changeTime)
		{
			roleProxy.combatant.ChangeWeaponBySlot(gunSlot);
			roleProxy.ChangeWeaponAndShoot();
			return true;
		}
		return false;
	}

	public virtual bool CheckMoveShoot()
	{
		return true;
	}

	public virtual bool CheckCancel()
	{
		if (passTime >= gun.weaponData.changeTime)
		{
			return true;
		}
		return false;
	}

	public override void Update()
	{
		base.Update();
		shootStateManager.Update();
	}

	public override void Start()
	{
		base.Start();
		// DoShootRepeat later rewinds track 1 to this time.
		_fireStartTime = roleProxy.roleActionInfo.GetFireStartTime(actionControl.shootActionID);
		DoShootAction();
		gun.ShootPrepare();
	}

	public virtual void DoShootAction()
	{
		shootStateManager.ChangeState(ShootState.STATE_PREPARE);
		AccumulateData accumulateData = roleProxy.combatant.useWeapon.accumulateData;
		if (accumulateData == null)
		{
			// The weapon's own upAnimation name is played raw; otherwise shootAction is mapped
			// through the action list.
			if (gun.weaponData.upAnimation != string.Empty)
			{
				spineState = setAction2(gun.weaponData.upAnimation, actionRole.tweenTime);
				return;
			}
			spineState = setAction(shootAction, actionRole.tweenTime);
		}
		else
		{
			// Once loopAction is set, ShootFire switches to the fire animation.
			loopAction = true;
			DoShootPreAction();
		}
	}

	public virtual void DoShootPreAction()
	{
		AccumulateData accumulateData = roleProxy.combatant.useWeapon.accumulateData;
		if (accumulateData != null)
		{
			spineState = setAction2("attack_shoot_pre", 0.001f);
			// The handler is removed again in ShootPreEnd or End.
			spineState.Complete += ShootPreEnd;
			_shootActionState = 0;
		}
	}

	private void ShootPreEnd(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Complete is raised for other tracks as well; only the track 1 completion moves on to the
		// loop animation.
		if (trackIndex != 1)
		{
			return;
		}
		spineState.Complete -= ShootPreEnd;
		DoShootLoopAction();
	}

	public virtual void DoShootLoopAction()
	{
		AccumulateData accumulateData = roleProxy.combatant.useWeapon.accumulateData;
		if (accumulateData != null)
		{
			spineState = setAction2("attack_shoot_loop", 0.01f, true);
			_shootActionState = 1;
		}
	}

	public virtual void DoFireAction()
	{
		AccumulateData accumulateData = roleProxy.combatant.useWeapon.accumulateData;
		if (accumulateData != null)
		{
			spineState = setAction2("attack_shoot_fire", actionRole.tweenTime);
			_shootActionState = 2;
		}
	}

	public virtual void DoShootRepeat()
	{
		Spine.TrackEntry trackEntry = null;
		if (spineState != null)
		{
			trackEntry = spineState.GetCurrent(1);
		}
		// With an entry on track 1, the shot replays from fireStartTime (for example 0.2 s in)
		// without restarting. With no entry, the full shoot action starts again.
		if (trackEntry != null)
		{
			trackEntry.time = fireStartTime;
			gun.DoShootRepeat(fireStartTime);
			ShootFire();
		}
		else
		{
			DoShootAction();
		}
	}

	public virtual void ShootFire()
	{
		gun.ShootFire();
		shootStateManager.ChangeState(ShootState.STATE_FIRE);
		GunAndLegAction();
		// Only accumulate weapons switch to the fire animation here.
		if (loopAction)
		{
			DoFireAction();
		}
	}

	public virtual void ShootEnd()
	{
		actionControl.doAction("idle", 0.2f);
		gun.ShootActionEnd();
		_shootActionState = -1;
	}

	public void Input_shootEnd()
	{
	}

	public virtual void GunAndLegAction()
	{
		// Legs in moveAttack or moveAttackBack keep their own animation. Otherwise a lower shoot
		// part already running under an Action_shoot is restarted, and for a role in control the
		// lower half is switched to shoot.
		if (!(actionRole.actionPartDown.name == "moveAttack") && !(actionRole.actionPartDown.name == "moveAttackBack"))
		{
			if (action_shoot != null && action_shoot.actionPartDown.name == "shoot")
			{
				(action_shoot.actionPartDown as ActionPartDown_shoot).Start();
			}
			else if (roleProxy.isInControl)
			{
				actionControl.actionPartControlDown.ChangeAction("shoot");
			}
		}
	}

	public override void End()
	{
		if (roleProxy != null && roleProxy.combatant.GunPowerBar != null)
		{
			roleProxy.combatant.GunPowerBar.Hide();
		}
		if (spineState != null)
		{
			// Unhooks a pending pre-animation callback so it cannot start the loop after the part
			// has ended.
			spineState.Complete -= ShootPreEnd;
		}
		_shootActionState = -1;
		base.End();
	}
}
