/*
 * Moves the role using the distance data. With followTarget set it uses a Move_follow that tracks
 * the target at a random offset; otherwise a Move_aim heads to the point from GetTargetPosition.
 * Start builds the move, subscribes End to its OnEnd and calls Restart, which faces the role,
 * plays the move animation and hands the move to role.moveControl. The action ends on the move's
 * OnEnd or when moveControl stops moving.
 */
using UnityEngine;


public class AIMove : AIAction {
	
	protected float disX;
	
	protected float disZ;
	
	
	protected string moveAction;
	
	protected float moveSpeed;
	
	//不配置时，移动到目标角色的z轴
	protected bool followTarget;
	
	
	protected Move move;
	
	protected Move_aim move_aim;
	
	protected Move_follow move_follow;
	
	protected DataItem_AIActionDis attackDis;
	
	public AIMove(AIControl ai, DataItem_AIActionDis attackDis,bool followTarget):base(ai){
		
		this.attackDis = attackDis;
		
		disX = attackDis.randomDisX;
		
		disZ = attackDis.randomDisZ;
		
		moveAction = attackDis.moveAction;
		
		
		moveSpeed = attackDis.moveSpeed;
		//是否追踪目标
		this.followTarget = followTarget;
	}
	
	
	public override void Start(){
		base.Start();
		
		// No move is built here. Update then ends the action on the first frame that moveControl
		// is not moving.
		if(role.CurrentSkill != null) return ;
		
		if(followTarget){
			Move_follow move = new Move_follow(moveSpeed);
			move.target = target;
			move.dx=attackDis.randomDisX;
			move.dz=attackDis.randomDisZ;
			this.move = move;
		}else{
			Move_aim move = new Move_aim(moveSpeed);
			
			//计算移动坐标
			Vector2 to = attackDis.GetTargetPosition(aiControl.role,target);
			move.toX = to.x ;
			move.toZ = to.y;
			this.move = move;
			
		}
		
		this.move.OnEnd += End;
		Restart();
	}
	
	
	//状态变换时，重置参数
	public override void Restart(){
		
		//计算移动坐标,如果要追踪时，不调拢这个接口
		if(!followTarget){
			//计算移动坐标
			Vector2 to = attackDis.GetTargetPosition(aiControl.role,target);
			move.toX = to.x ;
			move.toZ = to.y;
		}
		
		//设置方向
		int dir;
		//如果目标不存在，
		if(target != null){
			dir = aiControl.GetDir();
		}else{
			dir = aiControl.GetDirByPos(move.toX);
		}
		
		role.setDir(dir);
		
		//开始移动时播放一次
		ActionInfo actionInfo = new ActionInfo(moveAction,null,null,0,false);
		actionInfo.actionName  = moveAction;
		
		
		//播放动作
		move.Init(role.moveControl);
		move.moveAction = moveAction;
		
		//如果与目标方向相反 ,以 test.xml 数据配置的moveBack 动作播放为主
		if((role.px > move.toX && dir >0) || ( role.px < move.toX && dir < 0) ){
			actionInfo.actionName  = "moveBack";
			move.v = role.v_moveBack;
		}
		
		role.doAction(actionInfo);
		
		//重置为移动动作
		role.moveControl.SetMove(move);
	}
	
	//暂停逻辑
	public override void Pause(){
		// Does nothing when move is null, as after End or when Start returned early.
		if(move != null) move.Pause();
	}
	
	public override void Resume(){
		if(move != null) move.Resume();
	}
	
	
	public virtual float distanceFormTarget{
		get{
			return move.distanceFormTarget;
		}
	}
	
	public void MoveAndAttack(){
		
	}
	/// <summary>
	/// base Update is not called, so _time stays at 0 for this action.
	/// </summary>
	public override void Update(){
		//判断移动事件 是否结束
		if(!role.moveControl.IsMoving){
			//移动到了攻击目标范围
			End();
		}
	}
	
	public override void End(){
		// End can arrive from the move's OnEnd or from Update. The null check keeps the
		// unsubscribe to a single time.
		if(move != null){
			move.OnEnd -= End;
			move = null;
		}
		base.End();
	}
	
	
	public override void Destroy(){
		base.Destroy();
		move_follow=null;
		move_aim=null;
		move=null;
	}
}
