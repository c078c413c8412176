/*
 * Wraps a Combatant and builds the per-role controllers: actions, hurt, effects, events, states,
 * buffs and script. Init creates them, and Update ticks them once per frame in a fixed order. Most
 * properties forward to roleInfo or combatant.info, and the control, move and attack checks
 * consult named flags in roleStateManager. Skills are cached by id in _skills; a cast passes the
 * cooldown check, becomes CurrentSkill, and CheckSkillEnd clears it once no skill action is
 * running. Subclasses override Init, InitData, setAI and AddScriptMethod to supply moveControl,
 * skillTimeManager, aiControl and the other controllers the base leaves unset. Destroy nulls the
 * controllers, so the role must not be used afterwards.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using ScriptCsharp.Engine.Battle;

using BattleScript;
using Helper;
using Live2DUnity;

public class RoleProxy  {

    public Combatant combatant;
    public CommandChannel channel;
    public RoleInfo roleInfo;
    public RoleActionInfo roleActionInfo;
    public AddonsActionInfo addonsActionInfo;

    public ActionControl actionControl;

    public AddonControl addonControl;

    //移动控制
    public MoveControl moveControl;

    public GunControl gunControl;

    public AIControl aiControl;

    public HurtControl hurtControl;

    public RoleEffectManager effectManager;

    public SkillTimeManager skillTimeManager;

    public Role.RoleEventManager roleEventManager;

    public HitRecoverManager hitRecoverManager;

    public RoleStateManager roleStateManager;

    public BuffManager buffManager;

    public BoostManager boostManager;

    string _lastAction;

    GameCamera _gameCamera ;

    public string stageType;

    public bool isFriendGirl ;

    /// <summary>
    /// 区域圆点
    /// </summary>
	public GroundedSprite signSprite;
    protected List<int> _passiveSkillIds;//被动技能，在角色初始化时添加

    /// <summary>
    /// Init is virtual and runs from here, so subclass overrides run before any subclass
    /// constructor body. roleInfo, _skills, _passiveSkillIds and the exception list must exist
    /// first, because InitData writes speeds into roleInfo.
    /// </summary>
    public RoleProxy( Combatant combatant )  {
        this.combatant = combatant;
        this.channel = combatant.channel;

        _passiveSkillIds = new List<int>();
        roleInfo = new RoleInfo();

        _skills = new Dictionary<int, Skill>();

        _slowActionEcetptionList = new List<string>();
        // enableToSlow compares both the current action's type and the controller's action name
        // against this list, so the opening and death actions are never slowed.
        _slowActionEcetptionList.Add("start");
        _slowActionEcetptionList.Add("dead");

        Init();
    }

    protected RoleScript _script;
    public RoleScript Script { get { return _script; } }

    /// <summary>
    /// Init calls this right after _script is created, so overrides can register script methods on
    /// it.
    /// </summary>
    protected virtual void AddScriptMethod()
    {

    }

    protected Dictionary<int, Skill> _skills;

    protected int _supportSkillTimes = 1;

    /// <summary>
    /// When the role is reactivated, the skill stored under this id is broken off if it is a
    /// UseFriendSkill.
    /// </summary>
    public int extraSkillId = 0;
    protected int _supportSkillId = 0;

    protected int _currentSupportSkillTimes = 0;

    /// <summary>
    /// Destroy sets this to true, and the end of Init sets it back to false.
    /// </summary>
    protected bool _destroyed = false;
    public bool Destroyed
    {
        get { return _destroyed; }
    }

    public int targetPriorityLevel;

    //----------------------- 接口 ---------------------

    public int defaultCamp
    {
        get { return combatant.info.defaultCamp; }
    }

    public int camp
    {
        get { return combatant.info.camp; }
        set { combatant.info.camp = value; }
    }

    public float scale
    {
        get
        {
            // Prefers the live display's Y scale and falls back to info.scale only when there is
            // no display; the setter writes info.scale alone and does not touch the transform.
            GameObject gameObject = combatant.GetDisplay();
            if (gameObject != null)
                return gameObject.transform.localScale.y;
            return combatant.info.scale;
        }
        set { combatant.info.scale = value; }
    }

    public float px
    {
        get { return roleInfo.px; }
        set { roleInfo.px = value; }
    }

    public float py
    {
        get { return roleInfo.py; }
        set { roleInfo.py = value; }
    }

    public float pz
    {
        get { return roleInfo.py; }
        set { roleInfo.py = value; }
    }


    public float z
    {
        // Read from the combatant's world position, not from roleInfo.
        get { return combatant.GetPosition().z; }
    }

    public virtual float widthZ
    {
        // Default depth used when no override supplies one; the enemy subclass reads it from its
        // monster info.
        get { return (0.2F); }
    }

    public int dirX
    {
        get { return roleInfo.dirX; }
        set { roleInfo.dirX = value; }
    }
    

    public float speedRatio
    {
        get { return combatant.combatantProperty.SpeedRatio; }
    }

    public float v_move
    {
        get { return roleInfo.v_move; }
        set { roleInfo.v_move = value; }
    }

    public float v_moveBack
    {
        get { return roleInfo.v_moveBack; }
        set { roleInfo.v_moveBack = value; }
    }

    public float v_moveAttack
    {
        get { return roleInfo.v_moveAttack; }
        set { roleInfo.v_moveAttack = value; }
    }

    protected float _bulletTimeResistance;
    public float BulletTimeResistance
    {
        get { return _bulletTimeResistance; }
        // Kept within 0 to 1, so 1.5 is stored as 1; the enemy setDir treats exactly 1 as full
        // resistance.
        set { _bulletTimeResistance = Mathf.Clamp01(value); }
    }

    //激活状态

    public bool active
    {
        // Returns false when the combatant or its display is missing; otherwise it reflects only
        // the GameObject's own activeSelf.
        get {
            if (combatant == null)
                return false;
            GameObject thisGO = combatant.GetDisplay();
            if (thisGO == null)
                return false;
            return thisGO.activeSelf;
        }
        // On activation this refreshes skill timing, resets gun heat, breaks a pending friend
        // skill and reapplies the ground sign preference. On deactivation it requests idle, which
        // doAction skips for dead or freezing roles. It always dispatches "changeActive" with the
        // new value, and it needs the display, skillTimeManager and gunControl to exist.
        set {
            GameObject thisGO = combatant.GetDisplay();
            thisGO.SetActive(value);
            if (value)
            {
                skillTimeManager.UpdateState();
                gunControl.useGun.heatControl.ChangeState(HeatState.STATE_NORMAL);
                
                if (_skills.ContainsKey(extraSkillId))
                {
                    if (_skills[extraSkillId] is UseFriendSkill)
                    {
                        UseFriendSkill skill = _skills[extraSkillId] as UseFriendSkill;
                        skill.BreakSkill();
                    }
                }

                if (signSprite != null)
                    signSprite.visible = signSpriteVisible;
            }
            else
            {
                doAction("idle");
            }
            roleEventManager.DispatchEvent("changeActive", value);
        }
    }

    /// <summary>
    /// Local cache, so ShowWeapon and HideWeapon forward to the combatant only when the state
    /// actually changes.
    /// </summary>
    bool useWeaponVisible = true;
    //可见性
    public bool visible
    {
        get { return combatant.displayBehaviour.visible; }
        set {
            combatant.displayBehaviour.visible = value;

            // Every weapon except the one in use is hidden whatever the new value is; the weapon
            // in use is left to displayBehaviour.
            for (int i = 0; i < combatant.weapons.Count; i++)
            {
                if (combatant.weapons[i] != combatant.useWeapon)
                    combatant.weapons[i].visible = false;
            }

            // The ground sign shows only when the role is visible and the SetGroundSignVisible
            // preference is on.
            if (signSprite != null)
                signSprite.visible = value && signSpriteVisible;

            if (combatant._hpBar != null)
                combatant._hpBar.Visible = value;

            roleEventManager.DispatchEvent("visibleChange", value);
        }
    }

    public virtual float hitBackRate
    {
        get { return 1F; }
    }

    public virtual int RoleID
    {
        get { return combatant.info.roleID; }
        // The old action info is destroyed before a new one is built and initialised for the new
        // id.
        set
        {
            combatant.info.roleID = value;
            if (roleActionInfo != null)
            {
                roleActionInfo.Destroy();
            }
            roleActionInfo = new RoleActionInfo();
            roleActionInfo.Init(value);
        }
    }

    //距离
    public float GetDistanceForm(float x, float y)
    {
        // Planar distance on px and py; a role at (3, 4) measured from (0, 0) gives 5.
        float dx = this.px - x;
        float dy = this.py - y;

        return Mathf.Sqrt(dx * dx + dy * dy);
    }

    //是否是另一个角色的敌人
    public bool isOpponent(RoleProxy role)
    {
		// Two roles with different camp numbers are always opponents, and roles in the same camp
		// never are.
		if (camp == role.camp)
		{
			return false;
		}
		return true;
    }

    public bool isDead
    {
        get
        {
            // After Destroy nulls roleInfo the role reads as dead instead of throwing.
            if (roleInfo == null)
                return true;

            return roleInfo.isDead;
        }
        set { roleInfo.isDead = value; }
    }

    /* 角色是否可被击中 */
    public bool isHitable
    {
        get
        {
            return roleInfo.isHitable;
        }
        set
        {
            roleInfo.isHitable = value;
        }
    }

    /// <summary>
    /// 是否可受时空逆转影响
    /// </summary>
    public bool enableToSlow
    {
        get {
            // False when there is no current action, or when either its type or its name is in the
            // exception list.
            if (actionControl.action == null)
                return false;
            if (_slowActionEcetptionList.IndexOf(actionControl.action.actionType) >= 0)
                return false;
            if (_slowActionEcetptionList.IndexOf(actionControl.actionName) >= 0)
                return false;

            return true;
        }
    }

    protected List<string> _slowActionEcetptionList;//除外的Action

    public bool isHurt
    {
        get { return actionControl.action.isHurt; }
    }

    public virtual bool isInControl
    {
        get
        {
            // Any of uncontrollable, stun, confusion or freezing overrides the stored flag;
            // otherwise the result is roleInfo.inControl, which Dead clears and Revive sets.
            if (roleStateManager.GetState("uncontrollable"))
                return false;
            else if (roleStateManager.GetState("stun"))
                return false;
            else if (roleStateManager.GetState("confusion"))
                return false;
            else if (roleStateManager.GetState(RoleStates.FREEZING))
                return false;

            return roleInfo.inControl;
        }
    }

    public bool isMoveable
    {
        get
        {
            // Unlike isInControl, confusion does not block movement, while immobilize does.
            if (roleStateManager.GetState("stun"))
                return false;
            else if (roleStateManager.GetState("immobilize"))
                return false;
            else if (roleStateManager.GetState(RoleStates.FREEZING))
                return false;
            return true;
        }
    }

    public bool isFreezing
    {
        get
        {
            return roleStateManager.GetState(RoleStates.FREEZING);
        }
    }

    public bool isInFightingPosture
    {
        get { return roleInfo.isInFightingPosture; }
        set { roleInfo.isInFightingPosture = value; }
    }

	public bool isCanAttack
	{
		get
		{
			/* 如果被晕住了(被定身?)就不能打。 */
			if (roleStateManager.GetState("stun"))
			{
				return false;
			}
			else if (roleStateManager.GetState("disarm"))
			{
				return false;
			}
			else if (roleStateManager.GetState(RoleStates.FREEZING))
			{
				return false;
			}

			return true;
		}
	}
    /// <summary>
    /// True while the upper body part is "shoot" or "changeGun", or while the whole action is a
    /// skill action.
    /// </summary>
    public bool isAttack
    {
        get
        {
            if (actionControl.actionPartUp.name == "shoot")
            {
                return true;
            }

            if (actionControl.action is Action_skill)
            {
                return true;
            }

            if (actionControl.actionPartUp.name == "changeGun")
            {
                return true;
            }

            return false;
        }
    }

    public string lastAction
    {
        get {
            return _lastAction;
        }
        set {
            _lastAction = value;
        }
    }

    public GameCamera gameCamera
    {
        get
        {
            return _gameCamera;
        }
    }

    /// <summary>
    /// actionControl is built first, and _script exists before AddScriptMethod so overrides can
    /// register on it. InitData then fills speeds, and the camera is fetched through a channel
    /// command. The enemy subclass calls this and then replaces actionControl.
    /// </summary>
    public virtual void Init()
    {
        actionControl = new ActionControl(this);

        hurtControl = new HurtControl(this, channel);

        effectManager = new RoleEffectManager(this);

        roleEventManager = new Role.RoleEventManager(this);

        roleStateManager = new RoleStateManager();
        roleStateManager.ShowText = combatant.ShowText;

        buffManager = new BuffManager(this);

        _script = new RoleScript(channel, this);
        AddScriptMethod();

        InitData();

        _gameCamera = channel.PostCommand("getGameCamera") as GameCamera;

        _destroyed = false;
    }

    /// <summary>
    /// The preference is stored so that the active and visible setters can reapply it later.
    /// </summary>
    public void SetGroundSignVisible(bool showGroundSign)
    {
        signSpriteVisible = showGroundSign;

        if (signSprite != null)
            signSprite.visible = showGroundSign;
    }

    public virtual void InitPassiveSkills()
    {
        // Subclasses fill _passiveSkillIds before calling this, and each id goes through AddSkill.
        for (int i = 0; i < _passiveSkillIds.Count; i++)
        {
            int skillId = _passiveSkillIds[i];
            AddSkill(skillId);
        }
    }

    /// <summary>
    /// Skill data comes from the "getSystemData" command with table 64, and missing data is logged
    /// and skipped. Passive skills become a PassiveEventSkill component on the display and are not
    /// stored in _skills. Other skills are cached by id, where Dictionary.Add throws if the same id
    /// is added twice. Both kinds get gun slot -1.
    /// </summary>
    public virtual void AddSkill(int skillID)
    {
        SkillData skillData = channel.PostCommand("getSystemData", 64, skillID) as SkillData;
        if (skillData == null)
        {
            Debug.LogError("角色" + combatant.info.id + " 的技能数据 " + skillID + "未找到!");
            return;
        }

        if (skillData.skillType == "passive")
        {
            GameObject gameObject = combatant.GetDisplay();
            PassiveEventSkill _passiveSkill = gameObject.AddComponent<PassiveEventSkill>();
            _passiveSkill.Init(this, new SkillInfo(skillData,-1));
        }
        else
        {
            Skill skill = Skill.GetSkillIndependent(channel, skillData);
            _skills.Add(skillID, skill);

            skill.Init(this, new SkillInfo(skillData,-1));
        }        
    }

    public virtual void InitData()
    {
        // Data speeds are scaled by Cfg.V into the units stored on roleInfo.
        v_move = combatant.info.roleData.moveSpeed * Cfg.V;
        v_moveAttack = combatant.info.roleData.moveAttackSpeed * Cfg.V;
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// 每帧更新，由外部控制
    /// </summary>
    /// <param name="deltaTime">time data of this frame</param>
    public virtual void Update(float deltaTime)
    {
        try
        {
            // Runs before the global freeze check, so the fixed position stays current even while
            // the whole scene is frozen.
            FixMoviePosition();

            if (RunTimeState.isFreezeAll == true)//整个场景冻结
                return;


            // Actions pause while the role is freezing, and AI runs only while the role is in
            // control.
            if (actionControl != null && isFreezing == false)
            {
                actionControl.Update();
            }

            if (moveControl != null)
            {
                moveControl.Update(deltaTime);
            }

            if (aiControl != null && isInControl == true)
            {
                aiControl.Update();
            }

            if (hurtControl != null)
            {
                hurtControl.Update(deltaTime);
            }

            if (skillTimeManager != null)
            {
                skillTimeManager.Update(deltaTime);
            }

            if (hitRecoverManager != null)
            {
                // The ratio is sampled before and after the update, so bosses post
                // "setBossHitRecover" only when the value changes.
                float hitRecoverRatioOld = hitRecoverManager.HitRecoverRatio;
                hitRecoverManager.Update(deltaTime);
                if (hitRecoverManager.HitRecoverRatio != hitRecoverRatioOld)
                {
                    if (combatant.info.isBoss == 1)
                    {                        
                        channel.PostCommand("setBossHitRecover", hitRecoverManager.HitRecoverRatio);
                    }
                }
            }

            if (buffManager != null)
            {
                buffManager.Update(deltaTime);
            }
            if (_script != null)
                _script.Update(deltaTime);

            UpdateSignPosition();

            // Runs last, after the action controllers have moved on this frame, so a skill that
            // just finished is released in the same frame.
            CheckSkillEnd();
        }
        catch (Exception e)
        {
            // Any exception is logged, and the rest of this frame's steps for this role are
            // skipped instead of propagating to the caller.
            Debug.LogError(e.ToString());
        }
    }

    /// <summary>
    /// Stops the current skill and clears it once neither the main action nor the addon action is a
    /// skill action.
    /// </summary>
    protected void CheckSkillEnd()
    {
        if (CurrentSkill == null)
            return;

        if (actionControl.action is Action_skill)        
            return;

        if (addonControl != null && addonControl.action != null && addonControl.action is Addon_skill)
            return;

        CurrentSkill.StopCasting();
        SetCurrentSkill(null);
    }

    /// <summary>
    /// Copies the display's local position into FixedPosition and shifts its x by the current
    /// action's movePosX; a NaN moveWorldX is replaced by 0.
    /// </summary>
    protected virtual void FixMoviePosition()
    {
        _fixedPosition = combatant.GetDisplay().transform.localPosition;
        _tempAction = actionControl.action;

        _tempPos.Set(0f, 0f, 0f);
        float absX = _tempAction.moveWorldX;
        if (float.IsNaN(absX))
            absX = 0f;
        _tempPos.x = absX;
        _fixedPosition.x += _tempAction.movePosX;
    }

    /// <summary>
    /// Clears the global freeze flag that makes Update skip everything but the position fix.
    /// </summary>
    protected void OnSkillEffectEnd()
    {
        RunTimeState.isFreezeAll = false;
    }

    protected virtual void UpdateSignPosition()
    {
        if (signSprite != null)
        {
            // The sign follows the action's moveWorldX, with y and z kept at zero.
            _signPos.Set(actionControl.action.moveWorldX, 0, 0);
            signSprite.SetPosition(_signPos);
        }
    }

    protected Vector3 _fixedPosition;
    public Vector3 FixedPosition
    {
        get { return _fixedPosition; }
    }

    /// <summary>
    /// 开场动画开始
    /// </summary>
    public virtual void actionStart(string action=null)
    {
        // The base version ignores its argument and plays idle; the enemy subclass uses the action
        // name.
        actionControl.doAction("idle");        
    }

    /// <summary>
    /// 输入一个行动
    /// </summary>
    /// <param name="act">Action.</param>
    public virtual void Input(string act)
    {
        actionControl.Input(act);
    }

	public virtual void Input_addon(string act)
	{
        if (addonControl != null)
		    addonControl.Input(act);
	}

    /// <summary>
    /// 执行一个行动
    /// </summary>
    /// <param name="act">Action.</param>
    public virtual ActionRole doAction(string act, float tweenTime= -1)
    {
        // Dead or freezing roles get null and nothing plays, so callers must handle a null result.
        if (isDead)
            return null;

        if (isFreezing)
            return null;

        return actionControl.doAction(act, tweenTime);
    }

    public virtual ActionRole doAction(ActionInfo actionInfo, float tweenTime = -1)
    {
        if (isDead)
            return null;

        if (isFreezing)
            return null;

        return actionControl.doAction(actionInfo, tweenTime);
    }

    public virtual void doSkill(int gunSlot)
    {
    }

    public void skillEnd(int gunSlot)
    {
        roleEventManager.DispatchEvent("castSkillEnd", gunSlot);
    }

    /// <summary>
    /// 施放技能
    /// </summary>
    /// <param name="skillData">Skill data.</param>
    public virtual Skill CastExternalSkill(SkillData skillData, int gunSlot=-1, bool checkCooldown = true)
    {
        if (isDead)
            return null;

        int skillID = skillData.id;

        if (checkCooldown && IsSkillEnableToCast(skillID) == false)
        {       // 检测冷却是否完毕
            return null;
        }

        Skill skill = null;

        if (_skills.ContainsKey(skillID) == false)
        {
            skill = Skill.GetSkillIndependent(channel, skillData);
            _skills.Add(skillID, skill);        
        }
        else
        {
            skill = _skills[skillID];
        }

        SkillInfo skillInfo = new SkillInfo(skillData, gunSlot);
        skill.Cast(this, skillInfo, gunSlot);  // 施放技能
        
        if (skill.InitSuccess == false)
            return null;

        SetCurrentSkill(skill);

        SetSkillCoolDown(skillData.id);
        roleEventManager.DispatchEvent("attack");
        roleEventManager.DispatchEvent("castSkill", skillData.id);

        return skill;
    }

    public virtual void SetOutfitSkill(int id) { }
    public virtual void SetAddonsSkill(int id) { }
    public virtual void SetSuperSkill(int id) { }

    //通过技能当前时间来判断该技能是否能够释，返回True表示能释放
    public virtual bool IsSkillEnableToCast(int id)
    {
        return skillTimeManager.IsSkillEnableToCast(id);
    }

    public virtual bool IsSkillEnableToCast(SkillData skillData)
    {
        // Null data counts as not castable.
        if (skillData == null) return false;
        return IsSkillEnableToCast(skillData.id);
    }

    public virtual void SetSkillCoolDown(int id)
    {
        skillTimeManager.SetSkillCoolDown(id);
    }

    public virtual float GetSkillCurrentCDTime(int id)
    {
        return skillTimeManager.GetSkillCurrentCoolDownTime(id);
    }

    public virtual float GetSkillCDTime(int id)
    {
        return skillTimeManager.GetSkillCDTime(id);
    }

    public virtual float GetSkillCDTimeRate(int id)
    {
        return skillTimeManager.GetSkillCoolDownTimeRate(id);
    }

    public void ChangeWeapon(WeaponData weaponData, int gunSlot)
    {
        // The shoot animation id is set before the gun switches, so the switch uses the new
        // weapon's animation type.
        actionControl.shootActionID = weaponData.animationType;
        gunControl.ChangeWeapon(gunSlot);

        roleEventManager.DispatchEvent("changeGun");
    }

    public void DoChangeWeaponAction()
    {
        // The upper body plays "changeGun" while the lower body goes to an idle variant named from
        // shootActionID1, for example "idle_2" when it is 2.
        ActionPart actionUp = actionControl.actionPartControlUp.ChangeAction("changeGun");
        string actionName = "idle_" + actionControl.shootActionID1;
        actionControl.actionPartControlDown.ChangeAction("idle", actionName, 0.1f, true);
    }

    public void ChangeWeaponAndShoot()
    {
        actionControl.actionPartControlUp.ChangeAction("changeGun");
        // The lower body is swapped only when it is idle, so a walking lower body keeps its
        // motion.
        if (actionControl.action.actionPartDown.name == "idle")
        {
            string actionName = "idle_" + actionControl.shootActionID1;
            actionControl.actionPartControlDown.ChangeAction("idle", actionName, 0.1f, true);
        }
    }

    /// <summary>
    /// 能否射击（具体射击随约定某时完成）
    /// </summary>
    /// <param name="gunSlot"></param>
    /// <returns></returns>
    public bool CheckShoot(int gunSlot)
    {
        // An uncontrolled role returns false without setting the shoot-input flag; otherwise the
        // flag stays set until ShootEnd clears it.
        if (isInControl == false)
            return false;

        roleInfo.isInputShoot = true;
        return actionControl.action.CheckShoot(gunSlot);
    }

    public void ShootEnd()
    {
        roleInfo.isInputShoot = false;
        actionControl.action.Input_shootEnd();
    }

    /// <summary>
    /// -9 marks an axis with no input.
    /// </summary>
    protected float _cx = -9F;
    protected float _cz = -9F;
    public virtual void CheckMove(float cx, float cz)
    {
        // A NaN argument keeps the previous value for that axis.
        _cx = float.IsNaN(cx) ? _cx : cx;
        _cz = float.IsNaN(cz) ? _cz : cz;
        // When exactly one axis is -9, that axis becomes 0. With a stored (-9, -9), CheckMove(1,
        // NaN) yields (1, -9) and then (1, 0). When both are -9 they pass through unchanged.
        if (_cx == -9F ^ _cz == -9F)
        {
            _cx = _cx == -9F ? 0F : _cx;
            _cz = _cz == -9F ? 0F : _cz;
        }

        if (isInControl == false)
        {
            // Losing control resets both axes to no input, so stale input is not replayed when
            // control returns.
            _cx = -9F;
            _cz = -9F;
            return;
        }

        if (roleInfo == null)
            return;

        actionControl.action.CheckMove(_cx, _cz);
    }

    /// <summary>
    /// The base rate is 1; the enemy subclass reads a per-weapon ratio from its monster info.
    /// </summary>
    public virtual float GetHitrecoverRateByWeapon(int type)
    {
        //主角没有被武器类型限制的硬直
        return 1;
    }

    public bool CheckCanHit()
    {
        // Checks run in order: alive, visible, not in the "win" action, the action allows hits,
        // and no "invincible" state.
        if (isDead)
            return false;

        if (visible == false) //不可见不能被击中
            return false;

        if (actionControl.actionName == "win") //胜利动作不能被击中
            return false;

        if (actionControl.action.CheckCanHit() == false)
            return false;

        //检查状态是否可以被击中
        if (roleStateManager.GetState("invincible"))
            return false;

        return true;
    }

    public virtual void ShowWeapon()
    {
        if (useWeaponVisible == true)
            return;
        useWeaponVisible = true;
        combatant.useWeaponVisible = true;
    }

    //隐藏武器
    public virtual void HideWeapon()
    {
        if (useWeaponVisible == false)
            return;
        useWeaponVisible = false;

        combatant.useWeaponVisible = false;
    }

    //受击
    public virtual void Hurt(BulletBehaviour bb,float extraPowerRatio = 1)
    {
        if (isDead)
            return ;

        hurtControl.Hurt(bb,extraPowerRatio);
    }

    public virtual void Win()
    {
        // While this action plays, CheckCanHit returns false.
        ActionRole actionRole = doAction("win");
    }

    protected void OnWinEnd(ActionRole action)
    {
        // The handler detaches itself so the result screen is requested only once per action.
        action.OnEnd -= OnWinEnd;
        channel.PostCommand("ShowResult");
    }

    /// <summary>
    /// With TotalMHP 1000 and lifeRatio 0.5, hpRecover is round(500) + 1 = 501, which is passed to
    /// SetLifeValue as -501. The start action plays only if the role is active, and the "roleDead"
    /// invincibility block that Dead added is removed.
    /// </summary>
    public virtual void Revive(float lifeRatio=1)
    {
        roleInfo.inControl = true;
        isDead = false;

        int hpRecover = Mathf.RoundToInt(combatant.combatantProperty.TotalMHP * lifeRatio) + 1;
        hurtControl.SetLifeValue(-hpRecover,null);

        if (active)
            doAction("start");

        roleStateManager.RemoveStateBlock("invincible", "roleDead");

        roleEventManager.DispatchEvent("revive");
    }

    public virtual void Dead(bool doDeathAction = true, bool noRevive = false)
    {
        // A role that is already dead returns at once, so repeated calls do nothing.
        if (isDead == true)
            return;

        isDead = true;
        roleInfo.inControl = false;

        this.noRevive = noRevive;

        Role.RoleEvent evt = new Role.RoleEvent("die", this);
        roleEventManager.DispatchEvent(evt);
        buffManager.RemoveAllTemporaryBuff();
        roleStateManager.ResetState();
        // Invincibility is added under the "roleDead" key after the state reset, so Revive can
        // remove exactly this block.
        roleStateManager.AddStateBlock("invincible", "roleDead", false);

        if (isDead == true && aiControl != null)
        {
            aiControl.Destroy();
            aiControl = null;
        }

        if (addonControl != null)
        {
            addonControl.doAction(ActionAddonName.IDLE);
        }

        // Game speed returns to normal for this combatant.
        combatant.GameSpeed = 1F;

        if (doDeathAction == true)
        {
            // actionControl is called directly because doAction would refuse now that isDead is
            // true.
            actionControl.doAction("dead");
        }
    }

    public bool noRevive = false;

    /// <summary>
    /// Parts of each outfit are searched in order, and the first skeleton bone with the name is
    /// returned, or null when none matches.
    /// </summary>
    private Spine.Bone findBone(string boneName)
    {
        foreach (OtakuOutfit outfit in combatant.outfits)
        {
            for (int j = 0; j < outfit.PartCount(); j++)
            {
                OtakuPart part = outfit.GetPart(j);
                Spine.Bone bone = part.skeletonAnimation.skeleton.FindBone(boneName);

                if (bone != null)
                {
                    return bone;
                }
            }
        }

        return null;
    }

    public virtual void OnBoom()
    {
        // Effect ids are split on '|', so "12|34" spawns two effects and empty entries are
        // skipped. Each effect is offset by the "boom" bone's world position scaled by the
        // display's local scale, and Convert.ToInt32 throws on a non-numeric id.
        string[] ids = combatant.info.monsterData.DeadEffectIDs.Split('|');

        foreach (string id in ids)
        {
            GameObject display = combatant.GetDisplay();
            Vector3 position = display.transform.position;
            Vector3 scale = display.transform.localScale;

            Spine.Bone boomBone = findBone("boom");
            if (boomBone != null)
            {
                position.x += boomBone.worldX * scale.x;
                position.y += boomBone.worldY * scale.y;
            }

            if (id != string.Empty)
            {
                int intID = Convert.ToInt32(id);
                combatant.GetEffectManager().CreateEff(intID,position, Vector3.one, Vector3.one, combatant, 3);
            }
        }
    }

    /// <summary>
    /// 使角色消失
    /// </summary>
    public virtual void Disappear()
    {        
        // The disappearance is handled by a RoleDisappear component added to the display object.
        RoleDisappear roleDisappear = combatant.GetDisplay().AddComponent<RoleDisappear>();
        roleDisappear.InitFuc(this, true);
    }

    public virtual void RemovFromStage()
    {
        combatant.Destroy();
    }

    public virtual void setAI()
    {

    }

    public void setPos(float x, float y)
    {
        moveControl.SetPos_fitZ(x, y);
    }

    public virtual void reverseDir()
    {
        // Any dirX other than 1 is turned to 1.
        if (dirX == 1)
            setDir(-1);
        else
            setDir(1);
    }

    /// <summary>
    /// Values other than 1 or -1 are stored in dirX but leave the flip unchanged.
    /// </summary>
    public virtual void setDir(int dir)
    {
        if (combatant == null || combatant.animationBehaviour == null)
            return;
        
        dirX = dir;
        if (dirX == -1)
        {
            combatant.animationBehaviour.FlipX = true;
        }
        else if (dirX == 1)
        {
            combatant.animationBehaviour.FlipX = false;
        }
    }

    /// <summary>
    /// _destroyed is set first, and roleInfo is nulled so isDead reads true from here on. The
    /// controllers are torn down and nulled, and moveControl, skillTimeManager and the other
    /// unchecked managers must have been created. Each cached skill gets DestroyThis before the
    /// dictionary is dropped.
    /// </summary>
    public virtual void Destroy()
    {
        _destroyed = true;

        roleInfo = null;
        addonsActionInfo = null;
        Target = null;

        actionControl.Destroy();
        actionControl = null;

        if (addonControl != null)
            addonControl.Destroy();

        moveControl.Destroy();
        moveControl = null;

        effectManager.Destroy();
        effectManager = null;

        if (aiControl != null)
        {
            aiControl.Destroy();
            aiControl = null;
        }

        hurtControl.Destroy();
        hurtControl = null;

        skillTimeManager.Destroy();
        skillTimeManager = null;

        roleEventManager.Destroy();
        if (this.signSprite != null)
        {
            this.signSprite.Destroy();
            this.signSprite = null;
        }

        buffManager.Destroy();

        roleStateManager.Destroy();

        combatant = null;
        channel = null;

        foreach (KeyValuePair<int, Skill> kvp in _skills)
        {
            kvp.Value.DestroyThis();
        }
        _skills = null;

        _script.Destroy();
        _script = null;

        _passiveSkillIds.Clear();
        _passiveSkillIds = null;

        _currentSkill = null;

        _tempAction = null;
    }

    protected Skill _currentSkill;
    public Skill CurrentSkill
    {
        get { return _currentSkill; }
    }

    public void SetCurrentSkill(Skill skill)
    {
        _currentSkill = skill;
    }

    /// <summary>
    /// 区域圆点位置
    /// </summary>
    protected Vector3 _signPos = new Vector3();
    protected Vector3 _tempPos = new Vector3();
    /// <summary>
    /// 用于计算攻击范围的临时action
    /// </summary>
    private ActionRole _tempAction;
    /// <summary>
    /// Facing and targeting logic reads this target; Destroy clears it.
    /// </summary>
    public RoleProxy Target
    {
        get;
        set;
    }

    /// <summary>
    /// Ground sign preference, reapplied whenever activation or visibility changes.
    /// </summary>
    protected bool signSpriteVisible = true;
}
