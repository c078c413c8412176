/*
 * Holds the numbers that one attack carries. Init copies the attacker's attack, power, hit ratios
 * and harm modifiers from a CombatantProperty, and the hit timing from BulletData. GetHarm turns
 * these into damage against a defender's property. AttackBehaviour's test-window steps read the
 * public timing fields. Clone copies every field into a new instance, and Destroy drops the held
 * references.
 */
using UnityEngine;

public class AttackInfo
{
    protected int _attackType;      //什么类型的攻击
    protected int _attack;
    protected float _power;
    protected int _extraDamage;
    protected float _mhpRatio;          //ratio就是多少=基准1

    protected int _sparkId;

    protected int _dirX;

    protected CombatantProperty _combatantProperty;
    protected PropertyValue _harmChangeData;
	protected string _camp;
	protected string _defaultCamp;

    protected int _dodgeRatio;
    protected int _criticalRatio;
    protected int _weakAttackRatio;

	//火花特效播放取值点变更
	public bool ShowSparkOnHitPoint = false;

	public int HitTimes = 0;
	public float HitInterval = 0;
	public float TestDurationTime = 0f;
	public float StartDelayTime = 0f;

	protected BulletData _bulletData;
	protected SkillData _skillData;

	public AttackInfo()
	{
	}

    public int AttackType
    {
        get { return _attackType; }
    }

    public int Attack
    {
        get { return _attack; }
    }

    public int ExtraDamage
    {
        get { return _extraDamage; }
    }

    public float MHPRatio
    {
        get { return _mhpRatio; }
    }

    public int DodgeRatio
    {
        get { return _dodgeRatio; }
    }

    public int CriticalRatio
    {
        get { return _criticalRatio; }
    }

    public int WeakAttackRatio
    {
        get { return _weakAttackRatio; }
         
    }

    public int SparkId
    {
        get { return _sparkId; }
    }

    public int DirX
    {
        get { return _dirX; }
    }
    
    public void Init(BulletData bulletData, SkillData skillData, CombatantProperty property, int attType, float power = 1, int extraDamage = 0, float mhpRatio = 0)
    {
        _attackType = attType;
        _combatantProperty = property;
        // Types 1 and 10 take physical attack and type 2 takes energy attack. Any other type
        // leaves _attack at its previous value.
        switch (_attackType)
        {
            case 1:
                _attack = property.FinalPhysicalAttack;
                break;
            case 2:
                _attack = property.FinalEnergyAttack;
                break;
            case 10:
                _attack = property.FinalPhysicalAttack;
                break;
        }
        _extraDamage = extraDamage;
        _mhpRatio = mhpRatio;
        // Power and harm modifiers are fixed here, so later changes to the property do not reach
        // this attack until Init runs again.
        _power = power * property.PowerRatio;
        _harmChangeData = property.GetFinalHarmChange(_extraDamage);
        _dodgeRatio = property.DodgeRatio;
        _criticalRatio = property.CriticalRatio;
        _weakAttackRatio = property.WeakAttackRatio;
		_bulletData = bulletData;
		_skillData = skillData;

		HitInterval = bulletData.hitInterval;
		HitTimes = bulletData.hitTimes;
		StartDelayTime = bulletData.startDelay;

		// Each test window lasts a fixed 0.1 seconds of scaled time, whatever the bullet data
		// holds.
		TestDurationTime = 0.1f;
    }

    public int GetHarm(CombatantProperty beProperty)
    {
		float value = _attack;
		if (_attackType == 1)
		{
			// Example: attack 100, physical defence 40 and power 1.5 give RoundToInt(60 × 1.5) =
			// 90. Defence above attack makes this negative, which the final clamp handles.
			value = Mathf.RoundToInt((_attack - beProperty.FinalPhysicalDefence) * _power);
		}
		else if (_attackType == 2)
		{
			value = Mathf.RoundToInt((_attack - beProperty.FinalEnergyDefence) * _power);
		}
		else if (_attackType == 10)
		{
			// Type 10 ignores both defence and power.
			value = Mathf.RoundToInt((float)_attack);
		}

		// The harm change applies as value × ratio + extra, truncated toward zero and then raised
		// to at least 1, so every hit deals some damage.
		int harm = (int)(value * _harmChangeData.GetRatioValue() + _harmChangeData.GetExtraValue());
		return Mathf.Max(1, harm);
    }

    public void Destroy()
    {
        _combatantProperty = null;
        _harmChangeData = null;
        _bulletData = null;
        _skillData = null;
    }

    public AttackInfo Clone()
    {
        // The property, harm data and bullet data references are shared with the clone. Destroy on
        // either instance only clears that instance's own fields.
        return new AttackInfo()
        {
            _attackType = _attackType,
                _attack = _attack,
                _power = _power,
                _extraDamage = _extraDamage,
                _mhpRatio = _mhpRatio,
                _sparkId = _sparkId,
                _dirX = _dirX,
                _combatantProperty = _combatantProperty,
                _harmChangeData = _harmChangeData,
                _camp = _camp,
                _defaultCamp = _defaultCamp,
                _dodgeRatio = _dodgeRatio,
                _criticalRatio = _criticalRatio,
                _weakAttackRatio = _weakAttackRatio,
                ShowSparkOnHitPoint = ShowSparkOnHitPoint,
                HitTimes = HitTimes,
                HitInterval = HitInterval,
                TestDurationTime = TestDurationTime,
                StartDelayTime = StartDelayTime,
                _bulletData = _bulletData,
                _skillData = _skillData
        };
    }
}
