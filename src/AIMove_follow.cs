/*
 * At Start, faces the target, plays the move animation once and hands role.moveControl either a
 * Move_follow offset by disX and disZ from the target or a Move_aim to the point (disX, disZ). It
 * ends only through the move's OnEnd, because Update only advances the timer.
 */
using UnityEngine;

public class AIMove_follow : AIAction {
	
	protected float disX;
	
	protected float disZ;
	
	
	protected string moveAction;
	
	protected float moveSpeed;
	
	//不配置时，移动到目标角色的z轴
	protected bool followTarget;
	
	
	protected Move move;
	
	protected Move_aim move_aim;
	
	protected Move_follow move_follow;
	
	
	
	public AIMove_follow(AIControl ai, DataItem_AIActionDis attackDis,bool followTarget):base(ai){
		
		disX = attackDis.randomDisX;
		
		disZ = attackDis.randomDisZ;
		
		moveAction = attackDis.moveAction;
		
		moveSpeed = attackDis.moveSpeed;
		//是否追踪目标
		this.followTarget = followTarget;
	}
	
	
	public override void Start(){
		base.Start();
		
		//设置方向
		int dir = aiControl.GetDir();
		role.setDir(dir);
		
		//开始移动时播放一次
		role.doAction(new ActionInfo(moveAction,null,null,0,false));
		
		if(followTarget){
			Move_follow move = new Move_follow(moveSpeed);
			move.target = target;
			move.dx=disX;
			move.dz=disZ;
			this.move = move;
		}else{
			Move_aim move = new Move_aim(moveSpeed);
			 
			// disX and disZ, rolled once in the constructor, serve as the destination itself.
			move.toX = disX;
			move.toZ = disZ;
			this.move = move;
			
		}
		
		this.move.OnEnd += End;
		role.moveControl.SetMove(move);
	}
	
	public void MoveAndAttack(){
		
	}
	
	public override void Update(){
		base.Update();
		
	}
	
	public override void End(){
		move.OnEnd -= End;
		base.End();
	}
	
	
	public override void Destroy(){
		base.Destroy();
		move_follow=null;
		move_aim=null;
		move=null;
	}
}
