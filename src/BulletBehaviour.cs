/*
 * Drives one bullet's hit detection on the battle field and reacts to its hits. Init starts a
 * timer chain that Update runs through CurrentUpdateFun: CheckStart waits out the start delay,
 * each enable of TestEnabled turns the collider on for a window counted in frames by
 * CheckTestDuration, and CheckInterval reopens that window after HitInterval until HitTimes
 * windows have run. Hit is called with the struck combatant; it plays first-hit screen effects and
 * cluster shots once per window, handles each bullet kind, and shows a spark chosen by
 * ShowHitSparkOnTarget. Boom replaces an exploding bullet with an effect object that gets its own
 * configured BulletBehaviour, and RetrieveBullet ends a bullet by marking it dead and disabling
 * this component.
 */
using Assets.gameSystem.bullet;
using System;
using System.Collections;
using BattleScript;
using Role;
using UnityEngine;
using Assets.gameSystem.battleField.proxy;

/// <summary>
/// 子弹行为
/// </summary>
public class BulletBehaviour : MonoBehaviour
{
	/// <summary>
	/// 格挡火花特效id
	/// </summary>
	public const int ENDURE_SPARK_ID = 9000;
	/// <summary>
	/// 死亡火花特效id
	/// </summary>
	public const int DEAD_SPARK_ID = 9001;
	/// <summary>
	/// 死亡血花特效id
	/// </summary>
	public const int DEAD_BLOOD_SPARK_ID = 9003;
	/// <summary>
	/// 硬直破防火花特效id
	/// </summary>
	public const int HIT_RECOVER_BROKEN_SPARK_ID = 9002;

    private Combatant _combatant;
    /// <summary>
    /// Command channel to the battle field; Update, the screen effects, cluster shots and Boom all
    /// post commands through it.
    /// </summary>
    protected CommandChannel ge;
    protected BulletData _bulletData;
    protected BulletInfo _bulletInfo;
    
    /// <summary>
    /// 测试启用
    /// </summary>
    protected bool _testEnabled = false;
    // 碰撞判定持续帧数
    protected int _durationFrameNum;
    // 当前判定次数
    protected int _currentHitTime;
    /// <summary>
    /// Seconds accumulated by the current timer step; reset when the start delay ends and whenever
    /// testing is enabled.
    /// </summary>
    protected float _timeCounter;
    /// <summary>
    /// Update calls counted since the collider window opened, compared against DurationFrameNum.
    /// </summary>
    protected float _currentDurationFrameNum;
    /// <summary>
    /// Number of collider windows opened so far, starting at 1 for the first, compared against
    /// HitTimes.
    /// </summary>
    protected float _testTimes;
    /// <summary>
    /// Current step of the timer chain (CheckStart, CheckTestDuration or CheckInterval); null stops
    /// all timing.
    /// </summary>
    protected Action<float> CurrentUpdateFun;

    /// <summary>
    /// In Hit, false suppresses the spark for grenades and landmines.
    /// </summary>
    public bool HurtEnabled = true;

    /// <summary>
    /// 是否破硬直
    /// </summary>
    public bool hitRecoverBroken = false;

    /// <summary>
    /// 是否击破装甲
    /// </summary>
    public bool armorWeakBroken = false;

    /// <summary>
    /// 是否根据距离来改变伤害等级
    /// </summary>
    public bool ChangePowerByDistance = false;

    private GameCamera _gameCamra;
    public CombatantProperty combatantProperty;
    protected bool _isStarted = false;
	/// <summary>
	/// Set after a hit and cleared whenever testing is disabled, so the first-hit effects in Hit
	/// play once per collider window.
	/// </summary>
	protected bool _isFirstHit = false;
    public BattleScript.Script Script;

    /// <summary>
    /// Upper and lower power limits used by GetPowerByDistance.
    /// </summary>
    public float MaxPower = 1.5f;
    public float MinPower = 0.5f;

	protected float _pz = 0;

	//势能弹自爆范围z轴比自身加一个常量
	public float pzBoomDiff = 0f;

    public BulletBehaviour()
    {
        TriggerType = 0;
    }

    public Combatant Combatant {
        get
        {
            return this._combatant;
        }
        set
        {
            this._combatant = value;
        }
    }

    public void SetChannel(CommandChannel ch)
    {
        this.ge = ch;
    }

    public CommandChannel channel
    {
        get
        {
            return this.ge;
        }
    }

    public int SparkId { get; set; }
    public int DefenceSparkId { get; set; }
    public int ExplodeEffId { get; set; }

    public BaseBullet Bullet { get; set; }

    public SkillData SkillData { get; set; }

    public BulletData  BulletData {
        get
        {
            return _bulletData;
        }
        set
        {
            _bulletData = value;
        }
    }

    public BulletInfo BulletInfo
    {
        get
        {
            return _bulletInfo;
        }
        set
        {
            _bulletInfo = value;
        }
    }

    public int camp { get; set; }
    /// <summary>
    /// Seconds between collider windows; zero or less means only one window is opened.
    /// </summary>
    public float HitInterval
    {
        get
        {
            return BulletData.hitInterval;
        }
    }

    /// <summary>
    /// Total windows allowed; 0 means no limit in CheckTestDuration and no countdown in
    /// CheckHitTimes.
    /// </summary>
    public int HitTimes
    {
        get
        {
            return BulletData.hitTimes;
        }
    }

    /// <summary>
    /// Hits left before the bullet stops testing; reset to HitTimes by Init and counted down by
    /// CheckHitTimes.
    /// </summary>
    public int currenHitTimes { get; set; }

    public int DurationFrameNum
    {
        get
        {
            return _durationFrameNum;
        }
        set
        {
            _durationFrameNum = value;
        }
    }

    public bool TestEnabled
    {
        get
        {
            return this._testEnabled;
        }
        set
        {
            this._testEnabled = value;

            // The collider lives on the bullet's display object when a Bullet is attached,
            // otherwise on this GameObject.
            Collider2D col = null;
            if (this.Bullet == null)
            {
                col = gameObject.GetComponent<Collider2D>();
            }
            else
            {
                col = this.Bullet.DisplayObject.GetComponent<Collider2D>();
            }

            col.enabled = this._testEnabled;

            if (this._testEnabled)
            {
                _timeCounter = 0f;
                // A positive frame count starts a timed window; otherwise no step follows and the
                // collider stays on until something else disables it.
                if (DurationFrameNum > 0)
                {
                    _currentDurationFrameNum = 0f;
                    CurrentUpdateFun = CheckTestDuration;
                }
                else
                {
                    CurrentUpdateFun = null;
                }
            }
            else {
                // Clearing the flag lets the next window play the first-hit effects again.
                _isFirstHit = false;
            }

        }
    }

    protected virtual void Start()
    {
    }

    public virtual void Init(BulletInfo bulletInfo)
    {
        // Turns the collider off and clears _isFirstHit before the new data is applied.
        TestEnabled = false;


        enabled = true;
        _isFirstHit = false;
        _bulletInfo = bulletInfo;
        _bulletData = bulletInfo.bulletData;
        currenHitTimes = HitTimes;
        _timeCounter = 0;
        _testTimes = 1;
        // Stationary multi-hit bullets with an interval get a one-frame window, reopened each
        // HitInterval seconds counted from when the previous window opened.
        if (HitTimes != 1 && HitInterval > 0 && BulletData.speed == 0f)
        {
            _durationFrameNum = 1;
        }

        CurrentUpdateFun = CheckStart;
        // Running the first step at once means a StartDelayTime of zero or less enables testing
        // inside Init itself.
        CheckStart(0f);
    }

    protected virtual void Update()
    {
		// While frozen or paused the timer chain does not advance at all.
		if (RunTimeState.isFreezeAll) {
			return;
		}

		bool isPasued = (bool)ge.PostCommand(BattleFieldCommandConst.GET_IS_PAUSED);
		if(isPasued){
			return;
		}
        if (CurrentUpdateFun != null)
        {
			// Only a slowed owner scales the step; for example a 0.016 s frame at game speed 0.5
			// advances the timers by 0.008 s.
			bool isSlowed = (bool)ge.PostCommand("isCombatantSlowed",new object[]{_bulletInfo.Combatant});
			float dt = Time.deltaTime;
			if(isSlowed)
			{
				float gameSpeed = (float)ge.PostCommand(BattleFieldCommandConst.GET_GAME_SPEED);
				dt *= gameSpeed;
			}
            CurrentUpdateFun(dt);
        }
    }

    private void CheckStart(float deltaTime)
    {
        _timeCounter += deltaTime;

        // Example: StartDelayTime 0.2 with 0.1 s steps enables testing on the second call.
        if (_timeCounter < _bulletInfo.StartDelayTime)
        {
            return;
        }

        _timeCounter = 0;

        TestEnabled = true;

        _testTimes = 1;
    }

    private void CheckTestDuration(float deltaTime)
    {
        _timeCounter += deltaTime;
        _currentDurationFrameNum++;

        // Counts calls, not time: with DurationFrameNum 1 the first call returns and the second
        // closes the window.
        if (_currentDurationFrameNum <= DurationFrameNum)
        {
            return;
        }

        TestEnabled = false;


        // Without an interval the chain ends after one window.
        if (HitInterval <= 0)
        {
            CurrentUpdateFun = null;
            return;
        }

        // Reopens only while windows remain; HitTimes 3 allows windows 1, 2 and 3.
        if (HitTimes == 0 || _testTimes < HitTimes)
        {
            CurrentUpdateFun = CheckInterval;
        }

    }

    private void CheckInterval(float deltaTime)
    {
        _timeCounter += deltaTime;

        // _timeCounter kept counting through the window, so the interval is measured from the
        // moment the previous window opened.
        if (_timeCounter < HitInterval)
        {
            return;
        }

        // Enabling resets _timeCounter and switches the chain back to CheckTestDuration.
        TestEnabled = true;
        _testTimes++;
    }

    public string Tag
    {
        get
        {
            return gameObject.tag;
        }
        set
        {
            gameObject.tag = value;
        }
    }

    public virtual void Hit(Combatant hitCombatant, Vector3? sparkPos = null, int sparkId = 0)
    {

        // Exposes the struck role to this bullet's script, and to the owner's script when there is
        // one, before OnFirstHit and OnHit run.
        Script.AddVariable("target", hitCombatant.roleProxy);

        if(this.Combatant!=null && this.Combatant.roleProxy!=null)
        {
            this.Combatant.roleProxy.Script.AddVariable("target", hitCombatant.roleProxy);
        }
        //处理种类
        int localsparkId = sparkId;
        if (localsparkId == 0)
        {
            if (hitCombatant.roleProxy.roleStateManager.GetState("endure"))
            {
                localsparkId = ENDURE_SPARK_ID;
            }
            else if (!hitCombatant.roleProxy.hitRecoverManager.IsBroken)
            {
                localsparkId = DefenceSparkId;

            }
            else
            {
                localsparkId = SparkId;
            }
        }

        // Screen effects, cluster shots and first-hit events run only on the first hit of a
        // window.
        if (BulletInfo != null && (!_isFirstHit))
        {
            if (BulletInfo.screenShake != null)
            {
                shakeScreen(BulletInfo.screenShake);
            }
            if (BulletInfo.screenFlash != null)
            {
                flashScreen();
            }
            if (BulletInfo.clusterBulletData != null)
            {
                shootBullet(Combatant.roleProxy);
            }


            // OnFirstHit runs here only for bullets without an explode effect.
            if (Bullet == null || Bullet.bulletInfo.LocalFileData.explodeEffectId == 0)
            {
                Script.ExcuteMethod("OnFirstHit");
            }

            if (Combatant != null && Combatant.roleProxy != null)
            {
                RoleEvent ev = new RoleEvent("bulletFirstHit", Combatant.roleProxy, hitCombatant.roleProxy);
                Combatant.roleProxy.roleEventManager.DispatchEvent(ev);
                if (BulletInfo.WeaponInfo != null)
                {
                    ev = new RoleEvent("weaponFirstHit", Combatant.roleProxy, hitCombatant.roleProxy);
                    Combatant.roleProxy.roleEventManager.DispatchEvent(ev);
                }

            }
        }
		

        EffectManager em = hitCombatant.GetEffectManager();

        Vector3 sparkScale = Vector3.one;
        sparkScale.x = (DirX == 1) ? 1 : -1;

        // Laser and shotgun bullets are retrieved one second later by HideBullet rather than at
        // once.
        if (Bullet is LaserBullet || Bullet is ShotGunBullet)
        {
            StartCoroutine(HideBullet());
            ShowHitSparkOnTarget(hitCombatant, sparkPos);
        }
        else if (Bullet is GrenadeBullet || Bullet is Landmine)
        {
            if (HurtEnabled)
            {
                ShowHitSparkOnTarget(hitCombatant, sparkPos);
            }
            if (Bullet.IsDead == false)
            {
                // Set before Boom, which skips shake, flash and cluster shots when the display
                // object's BulletBehaviour already has this flag.
                _isFirstHit = true;
                Boom(Bullet);
            }
        }
        else if (Bullet is TrapBullet)
        {
           ((TrapBullet)Bullet).LockTargetRole(hitCombatant);

            if (Bullet.IsDead == false)
            {
                _isFirstHit = true;
                Boom(Bullet);
            }
        }
        else if (Bullet is HandGunBullet || Bullet is SustainBullet)
        {
            // Without a given position the spark uses the bullet collider's centre height at the
            // target's x.
            Vector3 pos;
            if (sparkPos != null)
            {
                pos = (Vector3)sparkPos;
            }
            else
            {

                pos = collider2D.bounds.center;
                Vector3 h = collider2D.bounds.size;
                pos.x = hitCombatant.GetDisplay().transform.position.x;
            }

            ShowHitSparkOnTarget(hitCombatant, pos); 
            // Each hit spends one remaining hit and the bullet is retrieved when none are left;
            // with HitTimes 0 it never runs out.
            CheckHitTimes();
            if (currenHitTimes <= 0 && HitTimes > 0)
            {
                RetrieveBullet();
            }
        }
        else if (Bullet is CloseCombatBullet || Bullet is MovieBullet)
        {
            ShowHitSparkOnTarget(hitCombatant, sparkPos);
        }
        else if (Bullet is EffectBullet)
        {
            (Bullet as EffectBullet).Excute(ge, hitCombatant);
            ShowHitSparkOnTarget(hitCombatant, sparkPos);
            RetrieveBullet();
        }
        else
        {
            ShowHitSparkOnTarget(hitCombatant, sparkPos);
        }

        _isFirstHit = true;
		Script.ExcuteMethod("OnHit");

        // If the owner has no current target afterwards, the target variable set above is cleared
        // from its script.
        if (this.Combatant != null && this.Combatant.roleProxy != null && this.Combatant.roleProxy.Target == null)
        {
            this.Combatant.roleProxy.Script.AddVariable("target", null);
        }
    }

    protected void CheckHitTimes()
    {
        // Only positive HitTimes are counted down; reaching zero also closes the collider window.
        if (HitTimes > 0)
        {
            currenHitTimes--;
            if (currenHitTimes <= 0)
            {
                TestEnabled = false;
            }
        }
    }

	protected void addFanBullet(BulletData clusterData, RoleProxy roleProxy, float angle)
	{
		// The cluster bullet shares the owner, skill and weapon and copies this bullet's buffs.
		BulletInfo clusterBulletInfo = new BulletInfo(channel, Combatant, clusterData, _bulletInfo.skillData, _bulletInfo.WeaponInfo);
		clusterBulletInfo.CloneBuffList(_bulletInfo);
		
		float radian = angle * Mathf.Deg2Rad;
		// Both components are multiplied by DirX; for example speed 10 at 30 degrees facing left
		// gives SpeedX -8.66 and SpeedY -5.
		clusterBulletInfo.SpeedX = clusterBulletInfo.Speed * Mathf.Cos(radian) * DirX;
		clusterBulletInfo.SpeedY = clusterBulletInfo.Speed * Mathf.Sin(radian) * DirX;
		Vector3 pos = this.transform.position;
		clusterBulletInfo.SetPosition(pos.x, pos.y, pos.z);
		clusterBulletInfo.SetRotation(0, 0, angle);
		clusterBulletInfo.sortingOrder = _bulletInfo.sortingOrder;
		clusterBulletInfo.DirX = DirX;

		// Handed to the battle field's bullet factory, which spawns it at this bullet's position.
		ReuseBulletFactory factory = channel.PostCommand(BattleFieldCommandConst.GET_BULLET_FACTORY) as ReuseBulletFactory;
		factory.AddSingleBullet(clusterBulletInfo);
	}

    protected void shootBullet(RoleProxy roleProxy)
    {
        // The cluster bullet's data is looked up by its id in the system data.
        BulletData clusterData = channel.PostCommand(
            "getSystemData", new object[] { SystemDataType.bullet, BulletInfo.clusterBulletData.BulletID }) as BulletData;
        ClusterBulletData b = BulletInfo.clusterBulletData;
        float totalAngle = b.Angle;
        int totalCount = b.BulletCount;

		// A count of one or fewer fires a single bullet at angle 0, which also avoids dividing by
		// zero below.
		if (totalCount <= 1) 
		{
			addFanBullet(clusterData, roleProxy, 0);		
		}
        else
        {
            // Angles are spread evenly over Angle; for example Angle 60 with 3 bullets gives
            // interval 30 and passes 30, 0 and -30 degrees.
            float interval = totalAngle / (totalCount - 1);
            
            float afterAngle = -totalAngle * 0.5f;

            for (int i = 0; i < totalCount; ++i)
            {
				addFanBullet(clusterData, roleProxy, -afterAngle);
                afterAngle += interval;
            }
        }

    }

    public bool CheckTargetZ(RoleProxy targetRole)
    {
        // A target with no z depth never counts as overlapping.
        if (targetRole.widthZ == 0)
        {
            return false;
        }

        float pos = gameObject.transform.position.z;
        float targetPos = targetRole.combatant.GetDisplay().transform.position.z;

        float zTop = pos + pzDiff / 2f;
        float zDown = pos - pzDiff / 2f;
        float ztTop = targetPos + (targetRole.widthZ / 2f);
        float ztDown = targetPos - (targetRole.widthZ / 2f);
    
        // Bands that only touch still overlap; for example bullet z 5 with pzDiff 2 covers 4 to 6
        // and misses a target at z 7.5 with widthZ 2, which covers 6.5 to 8.5.
        if (zTop < ztDown || zDown > ztTop)
        {
            return false;
        }

        return true;
    }

    public float GetPowerByDistance(Combatant targetUnit) 
    {
        if(ChangePowerByDistance == false)
        {
            return 1;
        }
        float power = 1;

        float boundleft = gameObject.collider2D.bounds.min.x;
        float boundright = gameObject.collider2D.bounds.max.x;
        float radio = targetUnit.physicalBehaviour.BoundsSize.x/2;

        // The farthest reach is the larger gap from the bullet's x to either collider edge, plus
        // half the target's width.
        float maxDistance = Mathf.Max(Mathf.Abs(gameObject.transform.localPosition.x - boundright), 
            Mathf.Abs(gameObject.transform.localPosition.x - boundleft)) + radio;

        float targetPosX = targetUnit.GetPosition().x;
        float disX = Mathf.Abs(targetPosX - transform.localPosition.x);

        // The ratio is 1 at the bullet's x and 0 at the farthest reach; maxDistance 4 and distance
        // 1 give 0.75, so power 0.5 + 0.75 * 1.0 = 1.25 with the default limits.
        float distanceRatio = 1 - disX / maxDistance;

        //配置攻击力上下线
        power = MinPower + distanceRatio * (MaxPower - MinPower);

        // No clamping is applied, so a target beyond the farthest reach gets less than MinPower.
        return power;
    }

    protected void flashScreen() 
    {
        ScreenFlashData sfd = BulletInfo.screenFlash;
        ge.PostCommand("screenFlash", new object[] { sfd.Color, sfd.Frequency, sfd.Time });
    }

    public void shakeScreen(ScreenShakeData ss)
    {
        ge.PostCommand("screenShake", new object[] { ss });
    }

    private void GetCamera()
    {
        // Fetched once and cached until OnDestroy clears it.
        if (_gameCamra == null)
        {
            _gameCamra = ge.PostCommand("getGameCamera") as GameCamera;
        }
    }

    protected void reactiveCollison()
    {
        // Restarts a collider window through the TestEnabled setter, which resets its timer.
        TestEnabled = true;
    }

    /// <summary>
    /// Static, so it takes any bullet; it reads the BulletBehaviour on the bullet's display object
    /// and works through that component, and a dead bullet is left alone.
    /// </summary>
    public static void Boom(BaseBullet bullet)
    {
        //做爆炸
        if (bullet.IsDead)
        {
            return;
        }

        GameObject go = bullet.DisplayObject;
        BulletBehaviour bb = go.GetComponent<BulletBehaviour>();

		// Without an explode effect the bullet is simply retrieved.
		if (bb.ExplodeEffId == 0) {
			bb.RetrieveBullet ();
			return;
		}

        Vector3 pos = go.transform.position;

        BulletData bd = bb.BulletData;
        // The explosion is initialised with a clone of the bullet's info rather than the original.
        BulletInfo bi = bullet.bulletInfo.Clone();
        // Skipped when Hit already played these effects in this window.
        if (bd != null && !bb._isFirstHit)
        {
            if (bi.screenShake != null)
            {
                bb.shakeScreen(bi.screenShake);
            }
            if (bi.screenFlash != null)
            {
                bb.flashScreen();
            }
            if (bi.clusterBulletData != null)
            {
                bb.shootBullet(bb.Combatant.roleProxy);
            }
        }

        CommandChannel ch = bb.channel;
        EffectManager em = ch.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
        Vector3 sparkScale = new Vector3(1f, 1f, 1f);

        if (bb.DirX < 0)
        {
            sparkScale.x = -1;
        }

        // The effect is placed at the bullet, mirrored when DirX is negative and drawn 40 sorting
        // orders above the bullet.
        EffectController e = em.CreateEff((int)bb.ExplodeEffId, pos, Vector3.zero, sparkScale,
            bullet.sortingOrder + 40);

        GameObject obj = null;
        if (e != null)
        {
            obj = e.DisplayObject;
        }

        if (obj != null)
        {
            // The effect object becomes a bullet itself: a trigger collider and a kinematic
            // Rigidbody2D let it report trigger contacts without physics moving it.
            BulletBehaviour newbb = obj.GetComponent<BulletBehaviour>();
            if (newbb == null)
            {
                newbb = obj.AddComponent<BulletBehaviour>();
            }
            newbb.enabled = true;

            Collider2D c2 = obj.GetComponent<Collider2D>();
            if (c2 != null)
            {
                c2.isTrigger = true;
            }

            Rigidbody2D ri = obj.GetComponent<Rigidbody2D>();
            if (ri == null)
            {
                ri = obj.AddComponent<Rigidbody2D>();
            }
            ri.isKinematic = true;
            c2.isTrigger = true;

            // Set before Init so its first window lasts one frame.
            newbb.DurationFrameNum = 1;
            newbb.Init(bi);
            newbb.Combatant = bb.Combatant;
            newbb.BulletData = bd;
            // Cleared so the explosion's own hits do not fire another cluster.
            newbb.BulletInfo.clusterBulletData = null;
            newbb.SparkId = bb.SparkId;
            newbb.DefenceSparkId = bb.DefenceSparkId;
            newbb.pz = bb.pz;
            // The explosion's z band is the bullet's band widened by pzBoomDiff.
            newbb.pzDiff = bb.pzDiff + bb.pzBoomDiff;
            newbb.DirX = bb.DirX;
            newbb.SkillData = bb.SkillData;
            newbb.combatantProperty = bb.combatantProperty;

            // Enabling again restarts the window whatever start delay Init was waiting on.
            newbb.TestEnabled = true;
            newbb.SetChannel(bb.channel);
            newbb.camp = bb.camp;
            newbb.currenHitTimes = bd.hitTimes;
            newbb.Script = bb.Script;
            newbb.ChangePowerByDistance = bullet.ChangePowerByDistance;
            newbb.MinPower = bullet.MinPower;
            newbb.MaxPower = bullet.MaxPower;
        }
        // The original bullet is retrieved whether or not an effect object was created.
        bb.RetrieveBullet();
    }

    public void ShowHitSparkOnTarget(Combatant hitCombatant, Vector3? _pos = null, bool triggerPos = false)
    {
        int id = 0;

        // Spark priority: dead target, then endure, then a pending hit-recover break, then an
        // unbroken target, then a meat effect for flesh monsters, else SparkId.
        if (hitCombatant.roleProxy.isDead)
        {
            // Monsters (combatantType 1) of materialType 1 bleed, other monsters spark, and other
            // dead targets use SparkId.
            if (hitCombatant.info.combatantType == 1)
            {
                MonsterData junkData = hitCombatant.info.monsterData;
                if (1 == junkData.materialType)
                {
                    id = DEAD_BLOOD_SPARK_ID;
                }
                else
                {
                    id = DEAD_SPARK_ID;
                }


            }
            else
            {
                id = SparkId;
            }
        }
        else if (hitCombatant.roleProxy.roleStateManager.GetState("endure"))
        {
            id = ENDURE_SPARK_ID;
        }
        else if (hitRecoverBroken)
        {
            id = HIT_RECOVER_BROKEN_SPARK_ID;
            // The break flags are one-shot and are cleared once shown.
            hitRecoverBroken = false;
        }
        else if (!hitCombatant.roleProxy.hitRecoverManager.IsBroken)
        {
            if (armorWeakBroken)
            {
                id = SparkId;
                armorWeakBroken = false;
            }
            else
            {
                id = DefenceSparkId;
            }
        }
        else if (BulletData.hitMeatEffectId != 0)
        {
            if (hitCombatant.info.combatantType == 1 && 1 == hitCombatant.info.monsterData.materialType)
            {
                id = BulletData.hitMeatEffectId;
            }
            else
            {
                id = SparkId;
            }

        }
        else
        {
            id = SparkId;
        }

        Vector3 displayPos;
        GameObject go = hitCombatant.GetDisplay();
        displayPos = go.transform.position;
        Vector3 sparkPos = displayPos;

        Vector3 sparkScale = Vector3.one;
        // Any DirX other than 1 mirrors the spark.
        sparkScale.x = (DirX == 1) ? 1 : -1;

        if (_pos != null)
        {
            sparkPos = (Vector3)_pos;
        }
        else
        {
            // Without a given position the spark sits at the target's x, halfway between the two
            // colliders' centre heights, clamped inside the target's collider bounds.
            Bounds box = collider2D.bounds;
            Bounds hitBox = go.collider2D.bounds;
            sparkPos.y = (box.center.y + hitBox.center.y) / 2;
            sparkPos.y = Mathf.Clamp(sparkPos.y, hitBox.min.y, hitBox.max.y);
            sparkPos.x = Mathf.Clamp(sparkPos.x, hitBox.min.x, hitBox.max.x);
        }
        EffectManager em = hitCombatant.GetEffectManager();
        // Endure is checked again here and overrides every earlier choice, including the
        // dead-target sparks.
        if (hitCombatant.roleProxy.roleStateManager.GetState("endure"))
        {
            id = ENDURE_SPARK_ID;
        }

        EffectController e =
            em.CreateEff(id, sparkPos, Vector3.zero, sparkScale, hitCombatant, 1, false);
    }

    protected IEnumerator HideBullet()
    {
        // WaitForSeconds counts scaled game time, so the delay stretches when Time.timeScale is
        // lowered.
        yield return new WaitForSeconds(1);
        RetrieveBullet();
    }

    /// <summary>
    /// Marks the bullet dead and disables this component, which stops Update and the timer chain;
    /// it needs a non-null Bullet, unlike Remove.
    /// </summary>
    public void RetrieveBullet() {
        Bullet.IsDead = true;
        enabled = false;
    }

    public void Remove() {
        if(this.Bullet!=null)
            this.Bullet.IsDead = true;
        enabled = false;
    }

    protected virtual void OnDestroy()
    {
        _gameCamra = null;
        _combatant = null;
        ge = null;
        Script = null;
        Bullet = null;
        this.SkillData = null;
        this._bulletData = null;
        // The bullet info is destroyed along with this component before the reference is dropped.
        if (_bulletInfo != null)
        {
            _bulletInfo.Destroy();
        }
        _bulletInfo = null;
        combatantProperty = null;
    }

	public float pz
	{
		get{
			// An attached Bullet's pz always wins; the setter writes only _pz, which is read when
			// no Bullet is attached.
			if(Bullet != null){
				return Bullet.pz;
			}
			return _pz;
		}
		set{
			_pz = value;
		}
	}

    /// <summary>
    /// Full z depth of the bullet's hit band, centred on its z position in CheckTargetZ.
    /// </summary>
    public float pzDiff { get; set; }

    /// <summary>
    /// Facing, where 1 is unmirrored; addFanBullet also uses it as the sign of the cluster
    /// velocity.
    /// </summary>
    public int DirX { get; set; }

     public int TriggerType { get; set; }
}
