/*
 * Repeats a stationary attack followed by a wait of ai.info.waitTime. Both actions are rebuilt on
 * every End, so each round fetches distance data again.
 */
using UnityEngine;

public class AIActionGroup_stayAttack : AIActionGroup {
	
	
	public AIActionGroup_stayAttack(AIControl ai, AIInfo aiInfo) : base(ai,aiInfo) {
	}

	public override void Start(){
		DoAction();
		
		base.Start();
	}
	
	//行为
	private void DoAction(){
		clearActions();
		
		DataItem_AIActionDis attackDis = ai.GetAttackDis();
		
		AddAction(new AIAttack_stay(ai,attackDis));
		
		AddAction(new AIWait(ai,ai.info.waitTime));
		
		
	}
	
	
	public override void End(){
		base.End();
		
		Start();
	}
	
	
	public override void Destroy(){
		
		base.Destroy();
	}
	
}
