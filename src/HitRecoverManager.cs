/*
 * Tracks whether a role's hit-resistance gauge is broken. GetHit drains the gauge and reports a
 * break. Update, called each frame, counts down the break and refills to max when it ends.
 * Otherwise, once the delay after the last hit passes, it regenerates RecoverValue per second.
 * Init must run before GetHit.
 */
using UnityEngine;

public class HitRecoverManager
{
	private HitRecoverData _recoverData;
		
	private float hitTime;
	private float brokenTime;
	private bool _isBroken;
	
	public HitRecoverManager(){}
	
	public HitRecoverData RecoverData{get{return _recoverData;}}
	
	public float DamageRate{get{
			// The stored multiplier applies only while broken; otherwise the rate is 1.
			if(_isBroken)
				return _recoverData.DamageRate;
			return 1;
		}}
	
	public float HitRecoverRatio{get{ return _recoverData.RecoverRatio;}}
	
	public bool IsBroken{get{return _isBroken;}}
	
	public void Init(HitRecoverData recoverData)
	{
		_recoverData = recoverData;
	}
	
	public void Init(float recoverTime, float timeBroken, float value = 1,
		float recoverValue = 1000, float damageRate = 1)
	{
		_recoverData = new HitRecoverData();
		_recoverData.Init(recoverTime, timeBroken, value, recoverValue, damageRate);
	}
	
	public void Update(float deltaTime)
	{
		if(RunTimeState.isFreezeAll) return;
		if(_recoverData == null) return;
		// A break with no after-break time is never cleared here. Control falls through to normal
		// regeneration, which leaves _isBroken set.
		if(_isBroken && _recoverData.RecoverTimeAfterBroken > 0)
		{
			if(brokenTime > 0)
				brokenTime -= deltaTime;
			else{
				_isBroken = false;
				// Adding MaxValue refills the gauge completely, because the setter clamps it.
				_recoverData.Value += _recoverData.MaxValue;
			}
			return;
		}
		
		if(_recoverData.RecoverTime <= 0)
			return;
		
		//回复抗打倒
		if(hitTime > 0)
		{
			hitTime -= deltaTime;
		}else if(_recoverData.Value < _recoverData.MaxValue){
			// With RecoverValue 4 and deltaTime 0.25, the gauge gains 1.
			_recoverData.Value += _recoverData.RecoverValue * deltaTime;
		}
	}
	
	public bool GetHit(float power)
	{
		// While broken, hits drain nothing and report true.
		if(_isBroken) return _isBroken;
		
		_recoverData.Value -= power;
		hitTime = _recoverData.RecoverTime;
		// The small threshold counts float remainders near zero as broken. Value 1 hit by power 1
		// breaks and starts brokenTime. Setting hitTime to -1 lets regeneration start as soon as
		// the break ends.
		if(_recoverData.Value <= 0.00001f)
		{
			_isBroken = true;
			brokenTime = _recoverData.RecoverTimeAfterBroken;
			hitTime = -1f;
		}
		return _isBroken;
	}
	
	public void Destroy()
	{
		_recoverData = null;
	}
}
