/*
 * Specializes the role for monsters. Init reads the monster data into a MonsterInfo, runs the base
 * setup, then installs enemy movement and actions, skill timing, hit recovery, AI and a ground
 * sign for combatants that are not preloaded. Script methods let battle scripts spawn units near
 * this enemy, restrict AI targeting, toggle the HP bar and face the target. actionStart plays an
 * opening action and grants control when it ends or after a 3-second timeout, whichever comes
 * first. Death is reported to the battlefield, and the pending control timer is stopped on
 * Destroy.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Helper;

using BattleScript;

public class RoleProxy_enemy : RoleProxy {

    public override float hitBackRate
    {
        get { return _monsterData.hitBackRate; }
    }

    public override float widthZ
    {
        get { return _mosterInfo.widthZ; }
    }

    MonsterData _monsterData;
    public MonsterData monsterData
    {
        get { return _monsterData; }
    }
    MonsterInfo _mosterInfo;
	

    public RoleProxy_enemy(Combatant combatant) : base(combatant){
        
    }

    /// <summary>
    /// The monster fields are set before base.Init because it calls the InitData and
    /// AddScriptMethod overrides, which read them. The base actionControl is then replaced with the
    /// enemy version. Preloaded combatants get no ground sign.
    /// </summary>
    public override void Init()
    {
        CombatantInfo info = combatant.info;
        _monsterData = info.monsterData;
        _mosterInfo = new MonsterInfo(_monsterData,info.level,info.monsterLevelData.patience);

        base.Init();

        moveControl = new MoveControl_enemy(this);
        actionControl = new ActionControl_enemy(this);

        skillTimeManager = new SkillTimeManager(channel);
        
        hitRecoverManager = new HitRecoverManager();
        hitRecoverManager.Init(_mosterInfo.HitRecoverData);

        setAI();

        if (combatant.IsPreload)
            return;

        signSprite = new GroundedSprite(channel);
    }

    /// <summary>
    /// Replaces the base version, so walk and back speeds come from monster data scaled by Cfg.V
    /// and v_moveAttack is not set here.
    /// </summary>
    public override void InitData()
    {
        v_move = _monsterData.moveSpeed*Cfg.V;
        v_moveBack = _monsterData.moveBackSpeed * Cfg.V;
    }

    public override void setAI()
    {
        aiControl = new AIControl(this);

        //初始化AI
        List<AiData> aiDatas = new List<AiData>();
        {
            int aiID;
            AiData aiData;
            // Each AI id is looked up in system data table 3, and ids with no data are skipped.
            for (int i = 0; i < _mosterInfo.AIIDs.Length; i++)
            {
                AIControl.Log("现在开始添加一个AI数据" + _mosterInfo.AIIDs[i]);
                aiID = _mosterInfo.AIIDs[i];
                aiData = FileDataManagerLagacy.GetInstance().GetSystemData(3, aiID) as AiData;
                if (aiData != null)
                {
                    aiDatas.Add(aiData);
                }
                AIControl.Log("AI数据添加完毕!");
            }
        }

        aiControl.Init(aiDatas, _monsterData.AIConditions);
    }

    public override void InitPassiveSkills()
    {
        // The monster's skill ids are added to the list before the base adds each one.
        if (_mosterInfo.SkillIDs != null)
        {
            _passiveSkillIds.AddRange(_mosterInfo.SkillIDs);
        }
        base.InitPassiveSkills();
    }

    protected override void AddScriptMethod()
    {
        base.AddScriptMethod();

        ///创建一个Enemy
        ///参数1:ID 参数2:x坐标 参数3:y坐标
        _script.AddMethod("CreateEnemy", delegate(object[] paramArr){
            // Script arguments arrive as floats, so ids and levels are rounded; x and y are
            // offsets from this enemy's position.
            int id = Mathf.RoundToInt((float)paramArr[0]);
            float x = (float)paramArr[1];
            float y = (float)paramArr[2];
            int level = Mathf.RoundToInt((float)paramArr[3]);

            Combatant e = channel.PostCommand("createEnemyToBattleField", id, px + x, py + y, level) as Combatant;
        });

        _script.AddMethod("CreateUnit", delegate(object[] paramArr){
            int id = Mathf.RoundToInt((float)paramArr[0]);
            float x = (float)paramArr[1];
            float y = (float)paramArr[2];
            int level = Mathf.RoundToInt((float)paramArr[3]);            
            // Without a fifth argument the unit joins this enemy's default camp.
            int camp = paramArr.Length > 4 ? Mathf.RoundToInt((float)paramArr[4]) : combatant.info.defaultCamp;
            float z = 0;
            Combatant e = channel.PostCommand("createEnemyToBattleField", id, px + x, py + y, level, z, camp) as Combatant;
        });

        _script.AddMethod("AttackPlayer", delegate(object[] paramArr){
            bool attackPlayerOnly = (bool)paramArr[0];
            if (aiControl!=null){
                aiControl.attackPlayerOnly = attackPlayerOnly;
            }
        });

        _script.AddMethod("SetHPBar", delegate(object[] paramArr) 
        {
            bool isVisible = (bool)paramArr[0];
            if (combatant._hpBar != null)
            {
                combatant._hpBar.Visible = isVisible;
            }
        });

        _script.AddMethod("DirToTarget", delegate(object[] paramArr)
        {
            if (Target == null)
                return;

            // A target to the right gives 1, and an equal or smaller px gives -1. base.setDir
            // skips this class's slow-motion check.
            int dirX = Target.px > px ? 1 : -1;
            base.setDir(dirX);
        });
    }

    /// <summary>
    /// 开场动画开始
    /// </summary>
    public override void actionStart(string actionName = null)
    {
        // A boss gets sign style 1, and otherwise camp 1 gets style 2 and camp 0 gets style 0;
        // other camps leave the sign uninitialised.
        float size = combatant.info.monsterData.bodySize;
        if (combatant.info.isBoss == 1)
            signSprite.Init(combatant.GetDisplay(), 1, size);
        else if (combatant.info.camp == 1)
            signSprite.Init(combatant.GetDisplay(), 2, size);
        else if (combatant.info.camp == 0)
            signSprite.Init(combatant.GetDisplay(), 0, size);

        // An explicit action grants control at once. Otherwise the configured or idle action
        // plays, and control comes at its end or after 3 seconds.
        if (actionName != null)
        {
            doAction(actionName);
            EnableControl();
        }
        else if (_monsterData.actionStart != "")
        {
            ActionRole rst = doAction(_monsterData.actionStart);
            rst.OnEnd += OnActionStartEnd;
            TimerUtil.SetTimeout(EnableControl, 3);
        }
        else
        {
            ActionRole rst = doAction("idle");
            rst.OnEnd += OnActionStartEnd;
            TimerUtil.SetTimeout(EnableControl, 3);
        }
    }

    void OnActionStartEnd(ActionRole action)
    {
        // The handler detaches itself and stops the pending timer, so EnableControl is not run a
        // second time.
        action.OnEnd -= OnActionStartEnd;
        TimerUtil.StopInterval(EnableControl);
        doAction("idle");
        EnableControl();

        if (combatant.info.IsBoss == true)
        {
            channel.PostCommand(BattleFieldCommandConst.BOSS_IS_READY, combatant.info.monsterData);
        }
    }

    protected void EnableControl()
    {
        roleInfo.inControl = true;
        if (aiControl != null)
        {
            aiControl.Start();

            // Newly started AI is paused at once if the battlefield reports that monster AI is
            // paused.
            bool isMonsterPause = (bool)channel.PostCommand("isMonsterAIPaused");
            if (isMonsterPause == true)
            {
                aiControl.Pause();
            }   
        }
    }

    public override float GetHitrecoverRateByWeapon(int type)
    {
        return _mosterInfo.GetHitrecoverRatioByWeapon(type);
    }

    public override void reverseDir()
    {
        if (monsterData.changeDirect == 0)
            return;

        base.reverseDir();
    }

    public override void setDir(int dir)
    {
        if (combatant.info.camp == 1)
        {
            float gameSpeed = (float)channel.PostCommand(BattleFieldCommandConst.GET_GAME_SPEED);
            bool isSlowed = (bool)channel.PostCommand("isCombatantSlowed", combatant);

            // In camp 1, turning is refused when game speed is below 0.3, the combatant is slowed
            // and resistance is below 1. With speed 0.2, slowed and resistance 0.5 it keeps
            // facing; with resistance 1 it turns.
            if (gameSpeed < 0.3f && isSlowed&& _bulletTimeResistance < 1f)
            {
                return;
            }
        }

        base.setDir(dir);
    }

    public override bool isInControl
    {
        // Unlike the base, only stun and freezing remove control, while uncontrollable and
        // confusion do not.
        get {
            if (roleStateManager.GetState("stun"))
                return false;
            else if (roleStateManager.GetState(RoleStates.FREEZING))
                return false;
            return roleInfo.inControl;
        }
    }

    public void WaitToDead()
    {
        // Death is delayed by a random 0 to 0.5 seconds, then runs with the death action and
        // noRevive set.
        float r = UnityEngine.Random.value * 0.5F;
        TimerUtil.SetTimeout(Die, r);
    }

    protected void Die()
    {
        Dead(true, true);
    }

    public override void Dead(bool doDeathAction = true, bool noRevive=false)
    {
        base.Dead(doDeathAction,noRevive);

        if (SceneEditorData.SceneType == 3)
        {
            Move move = moveControl.Start(MoveControl.MOVE_WALK);
            move.vx = SceneEditorData.FlyLandSpeed;

        }
        // Only a role that really ended up dead reports "onUnitDead" and hides its sign.
        if (isDead)
        {
            channel.PostCommand("onUnitDead", combatant.info.id, combatant.info.isBoss, combatant);
            signSprite.Hide();
        }
    }

    public override void Destroy()
    {
        // Stops any pending EnableControl timeout before teardown, so it cannot fire on a
        // destroyed role.
        TimerUtil.StopInterval(EnableControl);
        base.Destroy();
    }

}
