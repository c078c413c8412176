/*
 * Runs an attack's hit-test timing. Init stores the channel and AttackInfo and starts a small
 * state machine whose current step is held in CurrentUpdateFun. On each frame that is not frozen
 * or paused, Update scales the frame time by the battle's game speed and passes it to that step.
 * The steps wait out the start delay, open the collider for a test window, close it, wait the hit
 * interval and reopen it, counting windows against HitTimes. OnHit raises OnHitCombatant and then
 * places a hit spark on the struck combatant.
 */
using UnityEngine;

public class AttackBehaviour : MonoBehaviour
{
    public delegate void OnHitCombatantFunc(Combatant combatant);

    public event OnHitCombatantFunc OnHitCombatant;

    protected CommandChannel _channel;
    protected AttackInfo _info;

    //火花特效播放取值点变更
    public bool SpartOnHitPoint = false;

    protected int _currentHitTime = 0;
    protected float _timeCounter = 0;
    /// <summary>
    /// _testTimes counts the test windows opened so far and is compared with HitTimes to decide
    /// whether to reopen.
    /// </summary>
    protected float _testTimes = 0;

    protected System.Action<float> CurrentUpdateFun;

    public AttackInfo Info
    {
        get { return _info; }
    }
    
    public bool TestEnabled
    {
        get
        {
            return enabled;
        }
        // Toggles the component and its Collider2D together, so a Collider2D must be on the same
        // GameObject.
        set
        {
            enabled = value;
            Collider2D collider = gameObject.GetComponent<Collider2D>();
            collider.enabled = value;
        }
    }

    // ---------------------  impl  ------------------
    public void Init(CommandChannel channel, AttackInfo info)
    {
        _channel = channel;
        _info = info;

		_timeCounter = 0;
        //测试状态改为当暂停的时候无需计算时间和频率等状态
        CurrentUpdateFun = CheckStart;
    }

    protected virtual void Update()
    {
        if (RunTimeState.isFreezeAll)
        {
            return;
        }
        // Pause is queried through the command channel, so Init must set _channel before the first
        // Update.
        if ((bool)_channel.PostCommand(BattleFieldCommandConst.GET_IS_PAUSED, new object[] { }))
        {
            return;
        }

        if (CurrentUpdateFun != null)
        {
            float gamSpeed = (float)_channel.PostCommand(BattleFieldCommandConst.GET_GAME_SPEED, new object[] { });

            float dTime = Time.deltaTime*gamSpeed;
            CurrentUpdateFun(dTime);
        }
    }

    private void CheckStart(float deltaTime)
    {
        _timeCounter += deltaTime;
        if (_timeCounter < _info.StartDelayTime)
        {
            return;
        }
        _timeCounter = 0;
        TestEnabled = true;
        _testTimes = 1;    //已完成一次测试
        // With no test duration the step stays CheckStart, and the collider is left enabled.
        if (_info.TestDurationTime > 0)
        {
            CurrentUpdateFun = CheckTestDuration;
        }
    }

    private void CheckTestDuration(float deltaTime)
    {
        _timeCounter += deltaTime;
        if (_timeCounter < _info.TestDurationTime)
        {
            return;
        }
        TestEnabled = false;
        _timeCounter = 0;
        // HitTimes of 0 reopens without end. With HitTimes 3, the start opens window 1 and two
        // intervals open windows 2 and 3. After that, 3 < 3 fails and the collider stays closed.
        if (_info.HitTimes == 0 || _testTimes < _info.HitTimes)
        {
            CurrentUpdateFun = CheckInterval;
        }
    }

    private void CheckInterval(float deltaTime)
    {
        _timeCounter += deltaTime;
        if (_timeCounter < _info.HitInterval)
        {
            return;
        }
        _timeCounter = 0;
        TestEnabled = true;
        _testTimes++;
        CurrentUpdateFun = CheckTestDuration;
    }

    public virtual void OnHit(Combatant targetCombatant)
    {
        if (OnHitCombatant != null)
        {
            OnHitCombatant(targetCombatant);
        }

        ShowHitSparkOnTarget(targetCombatant);
    }

    //展示打击火花
    public virtual void ShowHitSparkOnTarget(Combatant hitCombatant)
    {
        GameObject display = hitCombatant.GetDisplay();
        Vector3 sparkPos = display.transform.position;

        //火花出现点，采用挨打目标的碰撞盒中心点的纵向坐标
        if (SpartOnHitPoint == true)
        {
            Vector3 size = display.collider2D.bounds.size;
            sparkPos.y += size.y/2;
        }
        else
        {
            sparkPos.y = collider2D.bounds.center.y;
        }

        Vector3 sparkScale = Vector3.one;
        // A negative DirX mirrors the spark horizontally.
        sparkScale.x = Info.DirX;
        EffectManager effMgr = hitCombatant.GetEffectManager();

        effMgr.CreateEff(Info.SparkId, sparkPos, Vector3.zero, sparkScale, hitCombatant.info.sortingOrder, 1f, false, true);
    }

    protected virtual void OnDestroy()
    {
        _channel = null;
        _info.Destroy();
        _info = null;
        OnHitCombatant = null;
        CurrentUpdateFun = null;
    }
}
