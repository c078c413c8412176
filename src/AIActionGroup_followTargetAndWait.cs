/*
 * Repeats move-to-target then wait, rebuilt by Start and again on every End. Unlike the base
 * group, Excute starts the current action in the same frame without checking for a playing skill,
 * and does not start it at all while the role is hurt.
 */
using UnityEngine;

public class AIActionGroup_followTargetAndWait : AIActionGroup {
	
	protected DataItem_AIActionDis _attackDis;
	
	public AIActionGroup_followTargetAndWait(AIControl ai, AIInfo aiInfo, DataItem_AIActionDis attackDis =null) : base(ai,aiInfo) {
		_attackDis = attackDis;
		loop = true;
	}

	public override void Start(){
		DoAction();
		base.Start();
	}
	
	//行为
	private void DoAction(){
		clearActions();
		DataItem_AIActionDis attackDis = _attackDis;
		if(attackDis == null){
			attackDis = ai.GetAttackDis();
		}
		
		AddAction(new AIMove(ai,attackDis,true));
		//待机
		float waitTime = attackDis.waitTime;
		AddAction(new AIWait(ai,waitTime));
	}
	
	public override void Excute(){
		// Depends on NextAction and Restart keeping actionIndex within the two queued actions.
		aiAction = actionGroup[actionIndex];
		
		if(!role.isHurt){
			aiAction.Start();
		}
	}
	
	
	public override void End(){
		base.End();
		Start();
	}
	
	public override void Pause(){
		base.Pause();
		currentAIAction.Pause();
	}
	
	public override void Resume(){
		base.Resume();
		currentAIAction.Resume();
	}
	
	
	public override void Destroy(){
		_attackDis = null;
		base.Destroy();
	}
	
}
