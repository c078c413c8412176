/*
 * Endless cycle of move to attack range, attack, then wait. Start rebuilds the three actions,
 * using the given distance data or AIControl.GetAttackDis when none was given.
 */
using UnityEngine;

public class AIActionGroup_followTargetAndAttack : AIActionGroup {
	
	protected DataItem_AIActionDis _attackDis;
	
	public AIActionGroup_followTargetAndAttack(AIControl ai, AIInfo aiInfo, DataItem_AIActionDis attackDis =null) : base(ai,aiInfo) {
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
		
		//攻击目标（如远程攻击）
		AddAction(new AIAttack(ai,attackDis));
		
		//待机
		AddAction(new AIWait(ai,attackDis.dataItem_AIWaitTime));
	}
	
	
	public override void End(){
		base.End();
		// Rebuilding on End means each pass gets fresh distance data from GetAttackDis when none
		// was given.
		Start();
	}
	
	
	public override void Destroy(){
		_attackDis = null;
		base.Destroy();
	}
	
}
