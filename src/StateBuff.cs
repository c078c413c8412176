/*
 * A buff that applies its effect once at initialisation and again each time it is stacked, rather
 * than at intervals. It removes itself when the elapsed time reaches its duration, and a duration
 * of 0 or less never expires here.
 */
using UnityEngine;
using Assets.gameSystem.bullet;

public class StateBuff : Buff{
	public StateBuff(){
	}

	public override void Init(int buffId,CommandChannel channel,string keyName,GameEffect effect,RoleProxy caster,RoleProxy target,float duration,float interval,int viewEffectId,int numSuperPosition,string script)
	{
		// A debuff is not set up on a target in the "endure" state. The interval is forced to 0.
		if(IsDebuff && target.roleStateManager.GetState("endure"))
			return;
		base.Init(buffId,channel,keyName,effect,caster,target,duration,0,viewEffectId,numSuperPosition,script);
		if(!IsCompleted)
			Execute();
	}

	public override void Execute ()
	{
		_effect.Execute(_parsedScript,_numSuperPosition);
	}

	public override void Superimposing (float newDuration)
	{
		base.Superimposing (newDuration);
		Execute();
	}

	public override void Update (float deltaTime)
	{
		if(_isCompleted)
			return;
		if(_duration<=0)
			return;
		_currentDuration += deltaTime;
		if(_currentDuration>=_duration)
		{
			RemoveAndDestroy();
		}
	}
}
