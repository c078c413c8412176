/// <summary>
/// Plays a skill as a one-shot animation on the lower body part, clears the upper part, and builds
/// a SkillInfo for its shots. Spine events whose name contains "fire", or is exactly "hitArea",
/// spawn enemy bullets at the bone named in the event string. When the animation completes, the
/// state turns idle. The next Update then calls onActionEnd, which applies any bone-driven X
/// offset, returns to idle and shows the weapon.
/// </summary>
public class Action_skill : ActionRole
{
    
	protected UnityEngine.Vector3 hy;
	protected Spine.Bone hw{get{return movePosBone;}set{movePosBone=value;}}

	protected int _attackCounter;

    protected SkillInfo _skillInfo;

	public Action_skill () : base()
	{
	}


	
	/// <summary>
	/// Scaled X offset of the move bone, or 0 when there is none; for example, worldX 2 with scale
	/// -1 gives -2.
	/// </summary>
	public override float movePosX{ get{ 

			if (hw != null) {
				return	hw.worldX * roleProxy.scale;
			} else {
				return 0;
			}
		
		}}




	public override void Input (ActionInfo actionInfo)
	{

	}


	public void CheckMove (float cx, float cz)
	{

	}

	


	public override void Start (ActionInfo actionInfo)
	{
        animationName = actionInfo.actionName;
        this.actionInfo = actionInfo;

        string actionRole = actionInfo.skillData.actionRole;

        actionPartControlUp.ChangeAction ("clear", null, 0f, false);
		ActionPart actionPart = actionPartControlDown.ChangeAction ("action_down", null, 0f, false);
		actionPart.setAction2 (actionRole, 0f, false);			

		spineState = actionPart.spineState;


		
		AddEvent ();

		state = STATE_ATTACK;

		CheckInitMove ();

        if (actionInfo.skillData.isHideGun == 1)
        {
            roleProxy.HideWeapon();
        }

        _attackCounter = 0;

        // ShootFire relies on this object, and because a new one is made on each Start,
        // BulletIndex restarts for every use of the skill.
        _skillInfo = new SkillInfo(actionInfo.skillData, actionInfo.gunSlot);

    }


	protected override void CheckInitMove ()
	{
		base.CheckInitMove ();

		if (hw == null) {
			return;
		}
		UnityEngine.Vector3 p = roleProxy.FixedPosition;
		
		this.hy = new UnityEngine.Vector3 ();
		this.hy.x = p.x;
		this.hy.y = p.y;
		this.hy.z = p.z;
	}


	public override void Update ()
	{
		if (hw != null) {
			getMovePos ();
		}
		
		
		base.Update ();
		
		
		if (state == STATE_IDLE) {
			// onComplete sets STATE_IDLE, so the action ends on the first Update after the
			// animation finishes.
			this.onActionEnd ();
		}
	}

	public virtual	 void ShootFire(string boneName)
	{
		this.state = "fire";

        roleProxy.combatant.AddBullet_enemy(boneName,_skillInfo);
        // Gives each later shot in this use of the skill the next index.
        _skillInfo.BulletIndex++;

    }

	
	
	protected virtual void CheckFire (Spine.Event e)
	{
		if (e.String != null) {
			e.String = e.String.Replace ("\n", string.Empty);
		}
		
		if (e.Data.name.IndexOf ("fire") > -1) {
			ShootFire(e.String);
		}else

        if (e.Data.name == "hitArea") {
            ShootFire(e.String);
        }
    }

	protected override void CheckEvent (Spine.Event e)
	{
		if (e.String != null) {
			e.String = e.String.Replace ("\n", string.Empty);
		}
		this.CheckFire (e);
		base.CheckEvent (e);
	}

	protected override void onComplete (Spine.AnimationState spineState, int trackIndex, int loopCount)
	{
		
		base.onComplete (spineState, trackIndex, loopCount);	
		
		this.state = STATE_IDLE;
		
		
	}



	protected override void getMovePos ()
	{
		this.hy.x = hw.worldX;

        base.getMovePos ();
      



	}

	protected override void onActionEnd ()
	{
		
		if (spineState != null) {
			Spine.TrackEntry trackEntry = spineState.GetCurrent (0);
			
			if (trackEntry != null) {
				trackEntry.time = 0.0f;
				
			}
		}
		
		
		if (this.hw != null) {
			// This must run before hw is cleared, because movePosX returns 0 once there is no
			// bone.
			roleProxy.moveControl.SetPos_x(roleProxy.px + movePosX);
			
			this.hy.x = 0.0f;
			actionControl.doAction (STATE_IDLE, 0.0f);
			this.hw = null;
		} else {
			
			actionControl.doAction (STATE_IDLE, 0.0f);
			
		}


		base.onActionEnd ();

        // 显示枪
        roleProxy.ShowWeapon();
    }
	
	
	

	
	//技能移动动作及待机会一直执行，战斗碰撞无法依赖动作判断，本方法用于中断碰撞判断
	public override bool CheckCanHit ()
	{
        // Only the no-hit window is read from this object. With a window of 0.2 to 0.5, hits are
        // blocked at passTime 0.3 but allowed at exactly 0.2 or 0.5.
        SkillInfo info = new SkillInfo(actionInfo.skillData, -1);
        float noHitTimeStart = info.noHitTimeStart ;
        float noHitTimeEnd = info.noHitTimeEnd;

        if ( passTime > noHitTimeStart && passTime < noHitTimeEnd)
        {
            return false;
        }
		return true;
	}
}
