/*
 * Turns the role and casts the skill from the distance data's actionInfo. It ends when the skill
 * finishes, after 5 seconds, or, for a looping skill, when the target leaves range.
 */
using UnityEngine;

public class AIAttack : AIAction {
	
	
	protected DataItem_AIActionDis _attackDis;
	
	protected ActionInfo actionInfo;
	
	protected int _dir;
	
	public AIAttack(AIControl ai, DataItem_AIActionDis attackDis, int dir = 0):base(ai){
		_attackDis = attackDis;
		actionInfo = attackDis.actionInfo;
		_dir = dir;
	}
	
	public override void Start(){
		base.Start();
		
		// With a skill already playing, nothing is cast and Update ends the action later through
		// IsEndSkill.
		if(role.CurrentSkill != null) return ;
		
		
		
		// 1000000 keeps the current facing, 0 asks AIControl for a direction, and any other value
		// is used as given.
		if(_dir != 1000000){
			int __dir = _dir == 0? aiControl.GetDir():_dir;
			role.setDir(__dir);
		}
		if(role.IsSkillEnableToCast(actionInfo.skillData.id)){
			role.CastExternalSkill(actionInfo.skillData,-1,true);
		}else{
			//结束这个动作
			End();

		}
	}
	
	public override void Update(){
		base.Update();

		if(IsEndSkill) {
			End();
		}
	}
	
	public bool IsEndSkill{
		get{
			// Ends after 5 seconds of counted time, or as soon as the role is back in idle.
			if(_time > 5) return true;
			if(role.actionControl.actionName == "idle") {
				return true;
			}
			//检测是否应该退出(如距离超出)
			if(role.CurrentSkill != null && role.CurrentSkill.ActionLoop){
				// A looping skill ends, forcing idle, on its LoopTime or a lost target. Otherwise
				// it ends once disX falls outside dis_min to dis_max or disZ exceeds dis_z.
				if(role.CurrentSkill.LoopTime > 0 && _time > role.CurrentSkill.LoopTime || (role.Target == null || role.Target.isDead)){
					role.doAction("idle");
					return true;
				}
				
				float disX = role.aiControl.getDisX();
				float disZ = role.aiControl.GetDisZ();
				if(disX<_attackDis.dis_min || disX>_attackDis.dis_max || disZ > _attackDis.dis_z){
					return true;
				}
			}
			return false;

		}
	}
	
	
	public override void End(){
		base.End();
	}
	
	
}
