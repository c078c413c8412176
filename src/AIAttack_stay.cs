/*
 * Casts the attack facing the role's current dirX, without the enabled or playing-skill checks,
 * and ends once the role returns to idle.
 */
using UnityEngine;

public class AIAttack_stay : AIAttack {
	public AIAttack_stay(AIControl ai, DataItem_AIActionDis attackDis):base(ai,attackDis,0){
	}
	
	public override void Start(){
		//面向当前位置
		role.setDir(role.dirX );
		
		role.CastExternalSkill(actionInfo.skillData,-1,true);
		
	}
	
	public override void Update(){
		base.Update();
		if(role.actionControl.actionName == "idle"){
			End();
		}
	}
	
	public override void End(){
		base.End();
	}
}
