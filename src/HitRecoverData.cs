/*
 * Holds a hit-resistance gauge: a current value clamped to [0, max], recovery delays, a recovery
 * amount per second and a damage multiplier. HitRecoverManager drains and refills it.
 */
using UnityEngine;

public class HitRecoverData
{
	private float _recoverTime;
	private float _recoverTimeAfterBroken;
	private float _recoverValue;
	private float _recoverRatio;
	
	private float _value = 1;
	private float _maxValue = 1;
	private float _damageRate = 1;
	
	public HitRecoverData(){}
	
	public float Value{
		get{return _value;}
		set{
				// The setter clamps and then recomputes the ratio. With max 10, setting 12 gives
				// value 10 and ratio 1, and setting -3 gives 0 and ratio 0.
				_value = Mathf.Clamp(value, 0, _maxValue);
				_recoverRatio = _value / _maxValue;
			}
	}
	
	public float MaxValue{
		get{return _maxValue;}
		// Setting the max neither reclamps Value nor refreshes RecoverRatio.
		set{_maxValue = value;}
	}
	
	public float RecoverTime{
		get{return _recoverTime;}
		set{_recoverTime = value;}
	}
	
	public float RecoverTimeAfterBroken{
		get{return _recoverTimeAfterBroken;}
		set{_recoverTimeAfterBroken = value;}
	}
	
	//固定1秒时间恢复
	public float RecoverValue{
		get{return _recoverValue;}
		set{_recoverValue = value;}
	}
	
	public float DamageRate{
		get{return _damageRate;}
		set{ _damageRate = value;}
	}
	
	public float RecoverRatio{
		get{ return _recoverRatio;}
	}
	
	public void Init(float recoverTime = 1, float timeBroken = 2, float value = 1, 
		float recoverValue = float.MaxValue, float damageRate = 1)
	{
		_recoverTime = recoverTime;
		_recoverTimeAfterBroken = timeBroken;
		_maxValue = _value = value;
		// The ratio is assigned directly instead of divided, so a value of 0 yields 0 without
		// dividing by a zero max.
		_recoverRatio = value > 0 ? 1 : 0;
		_recoverValue = recoverValue;
		_damageRate = damageRate;
	}
	
	public HitRecoverData Clone()
	{
		HitRecoverData hrd = new HitRecoverData();
		// The clone receives _maxValue as its value, so it starts full whatever the current value
		// is.
		hrd.Init(_recoverTime, _recoverTimeAfterBroken, _maxValue, _recoverValue, _damageRate);
		return hrd;
	}
}
