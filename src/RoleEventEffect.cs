/*
 * Listens to the target's role events. On each accepted event it runs the stored script,
 * optionally creates a child buff, and stacks property bonuses up to the buff's cap. Execute
 * registers the listener, Update advances the cooldown and expires stacks, and Cancel clears
 * stacks and unregisters. SetBuffInfo must run before events arrive, because stacking reads
 * _buffInfo.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;

using UnityEngine;

public class RoleEventEffect : GameEffect
{
	protected BuffStruct _childBuff;
	protected string[] eventTypes;
	protected string _scriptString;
	
	protected CombatantProperty _targetPro;
	
	protected float _duration;
	protected float _time;
	
	public RoleEventEffect(RoleProxy attacker, RoleProxy target, string extraData, BuffStruct childBuff)
		:base(attacker,target)
	{
		// The extra data holds an optional leading duration, followed by event names.
		ParseExtraData(extraData);
		
		_targetPro = target.combatant.combatantProperty;
		_childBuff = childBuff;
	}
	
	protected virtual void ParseExtraData(string extraData)
	{
		_duration = 0f;
		// A leading number such as "5" in "5,getAttack" becomes the stack duration. Without one,
		// the duration stays 0 and stacks never expire.
		Regex num = new Regex(@"^\d+(\.\d+)?");
		Match m = num.Match(extraData);
		if(m.Success)
		{
			_duration = float.Parse(m.Value, System.Globalization.CultureInfo.InvariantCulture);
		}
		// When nothing matches, m.Length is 0 and the whole string is treated as the event list,
		// split on "," or ";".
		eventTypes = GameTools.GetStringArrayBySeparator(extraData.Substring(m.Length),",|;");
	}
	
	#region implemented abstract members of GameEffect
	public override GameEffect Execute (string script = null, float ratio = 1)
	{
		// The base Execute is not called, so the script runs once per accepted event instead of
		// now.
		_scriptString = script;
		_target.roleEventManager.AddListener(actionEventManager_onActionEvent);
		return this;
	}
	
	virtual protected void actionEventManager_onActionEvent(Role.RoleEvent e)
	{
		// A null or empty event list accepts every event name.
		if(eventTypes!=null && eventTypes.Length>0 && !eventTypes.Contains(e.Name))
		{
			return;		
		}
		// currentCoolTime starts very large, so the first trigger passes. It is reset to 0 after
		// each trigger and advanced in Update.
		if(cooldownTime > 0)
		{
			if(currentCoolTime < cooldownTime) return;
		}
		_target.Script.RunScript(_scriptString);
		
		if(_childBuff != null)
		{
			new CreateBuffEffect(channel, _attacker, _target, _childBuff.buffID, _childBuff.duration, "ConditionEffect", _childBuff.probability)
						.Execute().Destroy(true);
		}
		
		currentCoolTime = 0;
		
		// With a cap of 3, triggers one to three apply the values times 1, 2 and 3. A fourth
		// trigger clamps back to 3 and only restarts the timer. With a cap of 0, no change is ever
		// applied.
		_numSuperPosition++;
		_time = 0;
		
		//超出叠加数后，继续重置时间
		if(_numSuperPosition > _maxNumSuperPosition)
		{
			_numSuperPosition = _maxNumSuperPosition;
			return;
		}else if(_targetPro == null){
			return;
		}
		// Each call passes the full stacked amount, not the increment.
		_targetPro.ChangeProperty(_buffInfo.LocalFileData.prop1, this, _buffInfo.LocalFileData.prop1Value * _numSuperPosition);
		_targetPro.ChangeProperty(_buffInfo.LocalFileData.prop2, this, _buffInfo.LocalFileData.prop2Value * _numSuperPosition);
		_targetPro.ChangeProperty(_buffInfo.LocalFileData.prop3, this, _buffInfo.LocalFileData.prop3Value * _numSuperPosition);
	}
	
	public override void Update(float deltaTime)
	{
		base.Update (deltaTime);
		currentCoolTime += deltaTime;
		// A zero duration disables expiry entirely.
		if(_duration == 0) return;
			
		if(_numSuperPosition == 0) return;
		
		_time += deltaTime;
		// Stacks expire once _duration seconds pass without a new trigger, since each trigger
		// zeroes _time.
		if(_time > _duration)
		{
			ResetNumSuperPosition();
		}
	}
	
	public void ResetNumSuperPosition()
	{
		_numSuperPosition = 0;
		_time = 0;
		_targetPro.Removechange(_buffInfo.LocalFileData.prop1,this);
		_targetPro.Removechange(_buffInfo.LocalFileData.prop2,this);
		_targetPro.Removechange(_buffInfo.LocalFileData.prop3,this);
	}
	#endregion
	
	public override void Cancel()
	{
		// Stacks are removed before _targetPro is nulled, because the reset reads it.
		ResetNumSuperPosition();
		_target.roleEventManager.RemoveListener(actionEventManager_onActionEvent);
		_targetPro = null;
		base.Cancel ();
	}
}
