/*
 * Absorbs the amounts carried by "getAttack" events from a pool and keeps the target in "endure"
 * while active. It reuses RoleEventEffect's listener registration but replaces the handler, so
 * there is no stacking, cooldown or child buff.
 */
using UnityEngine;
using System.Linq;

public class ShieldEffect : RoleEventEffect
{
	protected int _value;
	protected int _totalValue;
	protected object _source;
	
	public ShieldEffect(RoleProxy attacker, RoleProxy target, int value, object source, BuffStruct childBuff)
		:base(attacker, target, "getAttack", childBuff)
	{
		_totalValue = _value = value;
		_source = source;
	}
	
	protected override void ParseExtraData (string extraData)
	{
		base.ParseExtraData (extraData);
	}
	
	public override GameEffect Execute (string script = null,float ratio = 1)
	{
		base.Execute(script, ratio);
		// Adds the ratio-scaled difference to the pool. A total of 100 at ratio 1.5 adds 50,
		// giving 150.
		_value += Mathf.RoundToInt(_totalValue * (ratio-1));
		_target.roleStateManager.AddStateBlock("endure", _source, false);
		return this;
	}
	
	protected override void actionEventManager_onActionEvent (Role.RoleEvent e)
	{
		if(eventTypes!=null && eventTypes.Length>0 && !eventTypes.Contains(e.Name))
		{
			return;		
		}
		if(e.Int <= 0) return;
			
		// With a pool of 30, a hit of 50 leaves e.Int at 20 and empties the pool. With a pool of
		// 30, a hit of 20 leaves e.Int at 0 and the pool at 10.
		if(_value >= e.Int)
		{
			_value -= e.Int;
			e.Int = 0;
		}else{
			e.Int -= _value;
			_value = 0;
		}
		_target.Script.RunScript(_scriptString);
		
		// OnEnd fires on every positive hit that leaves the pool at zero, not only the first.
		if(_value <= 0 && OnEnd != null)
			OnEnd();
	}
	
	public override void Cancel()
	{
		_target.roleStateManager.RemoveStateBlock("endure",_source);
		base.Cancel ();
	}
}
