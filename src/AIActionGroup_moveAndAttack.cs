/*
 * One-shot sequence. It moves using the distance data, following the target only if the data says
 * so. It attacks only when the target is in another camp, and waits only if the wait data is
 * enabled. loop stays false, so OnEnd is raised after the last action.
 */
using UnityEngine;

public class AIActionGroup_moveAndAttack : AIActionGroup {
	
	protected DataItem_AIActionDis _attackDis;
	
	 
	
	public AIActionGroup_moveAndAttack(AIControl ai, AIInfo aiInfo, DataItem_AIActionDis attackDis =null) : base(ai,aiInfo) {
		_attackDis = attackDis;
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
		
		bool followTarget = attackDis.followTarget;
		//移动:移动到ai上设置的位置 
		AddAction(new AIMove(ai,attackDis,followTarget));
		
		//攻击目标（如远程攻击） 
		if(target != null && target.camp != role.camp){
			AddAction(new AIAttack(ai,attackDis,attackDis.faceDir));
		}
		
		//待机
		if(attackDis.dataItem_AIWaitTime.IsEnabled){
			AddAction(new AIWait(ai,attackDis.dataItem_AIWaitTime));
		
		}
	}
	
	
	public override void End(){
		base.End();
	}
	
	
	
	
	public override void Destroy(){
		_attackDis = null;
		
		base.Destroy();
	}
	
}
