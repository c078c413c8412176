/*
 * Drives a shoot action as a finite-state machine. It creates one instance of each phase up front,
 * switches between them by name and ticks the current one, skipping ticks while the battlefield
 * reports a pause.
 */
using UnityEngine;

public class ShootStateManager
{

	public ShootState state;
	public ActionPartUp_shoot action;

	protected ShootState_prepare state_prepare;
	protected ShootState_fire state_fire;
	protected ShootState_wait state_wait;
	protected ShootState_repeat state_repeat;
	protected ShootState_end state_end;
	protected ShootState_overHeat state_overHeat;

	public ShootStateManager(ActionPartUp_shoot _action)
	{
		action=_action;
		state_prepare=new ShootState_prepare(this);
		state_fire=new ShootState_fire(this);
		state_wait=new ShootState_wait(this);
		state_repeat=new ShootState_repeat(this);
		state_end=new ShootState_end(this);
		state_overHeat=new ShootState_overHeat(this);
	}
	public virtual void Init()
	{
	}
	public virtual void Update()
	{
		// The paused flag is fetched by command every frame and cast straight to bool.
		bool isPaused=(bool)action.roleProxy.channel.PostCommand(BattleFieldCommandConst.GET_IS_PAUSED);
		if (isPaused)
		{
			return;
		}
		if(state!=null){
			state.Update();
		}
	}
	public virtual void End()
	{
	}
	/// <summary>
	/// The old state's End runs before the switch. A name with no match, such as STATE_OVER_HEAT,
	/// keeps the current state and runs its Init again.
	/// </summary>
	public void ChangeState(string stateName)
	{
		if(state!=null){
			state.End();
		}
		if(stateName==ShootState.STATE_PREPARE){
			state=state_prepare;
		}else if(stateName==ShootState.STATE_FIRE){
			state=state_fire;
		}else if(stateName==ShootState.STATE_REPEAT){
			state=state_repeat;
		}else if(stateName==ShootState.STATE_WAIT){
			state=state_wait;
		}else if(stateName==ShootState.STATE_END){
			state=state_end;
		}
		state.Init();
	}
	public virtual void Destroy()
	{
		state_prepare.Destroy();
		state_fire.Destroy();
		state_repeat.Destroy();
		state_wait.Destroy();
		state_end.Destroy();
		state_prepare=null;
		state_fire=null;
		state_repeat=null;
		state_wait=null;
		state_end=null;
	}
}
