/*
 * Skill that slows the game, except for its caster, for a set time. Cast enters the cast state and
 * can blur the screen and slow the system speed with the default parameters. The role's script can
 * then call the registered "BulletTime" method to start a timed slow-down. Update counts the
 * remaining time down, fills the caster's buff bar, and stops the effect when time runs out, which
 * also disables the component.
 */
using UnityEngine;
using BattleScript;
using Director;
using Assets.Scripts.Game.SystemAction;

public class BulletTimeSkill : Skill
{
    protected float _duration;
    protected float _currentDuration;
    protected float _counter;

    protected object[] _params;
    protected bool _hasBlur=false;
    protected bool _startSlowSystem = true;
    public BulletTimeSkill()
    {
        _params=new object[]{0.1f,30f};
    }
    public override void Cast(RoleProxy roleproxy, SkillInfo skillInfo)
    {
        _initSuccess=true;
        base.Cast(roleproxy, skillInfo);
        _gameObject.name = _roleProxy.combatant.info.name + "_BulletTimeSkill_" + skillInfo.localFileData.id;
        
        _counter = 0;
        _state = State.CAST;
        if (_hasBlur)
        {
            _channel.PostCommand("screenBlur", 0.6f);
        }
        if (_startSlowSystem)
        {
            _roleProxy.Script.SlowSysGameSpeed(_params);
        }
    }

    /// <summary>
    /// 子弹时间没有次数上的限制
    /// </summary>
    protected override void InitScript()
    {
        Script script = _roleProxy.Script;
        // Script arguments are timeScale, duration and an optional superposition flag that
        // defaults to false; the first two must be boxed floats for the casts to succeed.
        script.AddMethod("BulletTime", (paramArr) => {
            float timeScale = (float)paramArr[0];
            float duration = (float)paramArr[1];
            bool superposition = paramArr.Length > 2 ? (bool)paramArr[2] : false;
            StartBulletTime(timeScale,duration, superposition);
        });
    }
    protected virtual void StartBulletTime(float timeScale,float duration, bool superposition)
    {
        if (superposition)
        {
            // Stacking adds the new time to what is left, e.g. 2 seconds remaining plus 5 gives 7;
            // without stacking the new duration replaces it.
            _duration = _currentDuration + duration;
            _currentDuration = _duration;
        }
        else
        {
            _duration = duration;
            _currentDuration = duration;
        }
        //执行屏幕前冻结效果
        _channel.PostCommand("ShowBulletTimeEfffect",_duration);
        
        _roleProxy.combatant.GetBuffBar().Show();//慢动作buff icon
        _state = State.CAST;
        // Re-enables the component so Update runs the countdown, since StopBulletTime disables it.
        enabled = true;
        //慢动作BuffIcon上会执行个自己计时的bufficon，所以这里慢动作时间给0---display 中停止的方法
        _channel.PostCommand("slowGameSpeedExcept", timeScale, 0f, _roleProxy.combatant);
    }
    protected virtual void StopBulletTime()
    {
        _state = State.END;
        _currentDuration = 0;
        if (_roleProxy.combatant != null && _roleProxy.combatant.GetBuffBar() != null)
        {
            _roleProxy.combatant.GetBuffBar().Hide();
        }
        if (_hasBlur)
        {
            _channel.PostCommand("screenBlur", 0f);
        }
        _channel.PostCommand("stopSlowGameSpeedExcept");
        enabled = false;
    }
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Counts down only while time remains; the bar fill is _counter divided by _duration, and
        // _counter is reset to 0 only in Cast.
        if (_currentDuration > 0)
        {
            _currentDuration -= Time.deltaTime;
            if (_currentDuration <= 0)
            {
                StopBulletTime();
            }
            _counter += Time.deltaTime;
            float ratio = _counter / _duration;
            _roleProxy.combatant.GetBuffBar().SetValue(ratio);
        }
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
