/*
 * Tactical AI that mixes a persistent follow-and-wait group, which moves the role toward the
 * default attack range, with a short queue of its own actions: either an idle wait or a
 * move-then-attack. Update chooses between them using timers and random rates from aiInfo, steered
 * by the _state string ("idle", "move", "attack"). An empty queue counts as "move". When a queued
 * run ends, End clears it and restarts following unless the role is already in range.
 */
using UnityEngine;

public class AIActionGroup_basic : AIActionGroup {
	protected float _attackTestInterval=0.5f;

	protected float _idleInterval=3;
	
	protected string _state;
	
	public AIActionGroup_basic(AIControl ai, AIInfo aiInfo) : base(ai, aiInfo) {
		loop = false;
		role = ai.role;
	}	
	
	
	/// <summary>
	/// Reports "attack" whenever the role is out of control, so the idle and move checks in Update
	/// are skipped during a skill or while hurt.
	/// </summary>
	public string state{
		get{
			if(!InControl){
				return "attack";
			}
			return _state;
		}
	}
	
	//攻击距离
	protected DataItem_AIActionDis _attackDis;
	protected float _attackCounter;
	protected float _attackRate;
	//等待间隔
	protected float _idleCounter;
	protected float _idleRate;
	
	//移动到目标身边的动作距离
	protected DataItem_AIActionDis _defaultAttackDis;
	
	//跟随目标动作组
	protected AIActionGroup_followTargetAndWait defaultActionGroup;
	
	public override void Start(){
		DoAction();
		
		// Not in control (hit) at the start queues nothing: Update then runs the group with no
		// action, as it does after End.
		if(actionGroup.Count>0) base.Start();
	}
	//战术行为
	private void DoAction(){
		//移动到目标身边的动作距离
		_defaultAttackDis = ai.GetAttackDisList(aiInfo)[0];
		
		//移动到目标身边
		if(defaultActionGroup == null){
			// Built only once and kept across restarts. It aims at the first entry of the attack
			// distance list, and loop makes it repeat move then wait.
			defaultActionGroup = new AIActionGroup_followTargetAndWait(ai,aiInfo,_defaultAttackDis);
			defaultActionGroup.loop = true;
			defaultActionGroup.Start();
		}
		
		
		_attackTestInterval = aiInfo.attackInterval;
		_attackRate = aiInfo.attackRate;
		
		_idleRate = aiInfo.waitRate;
		
		_idleInterval = aiInfo.waitInterval;
		
		// Queues a 0.1 second wait, so the first attack check follows a brief idle.
		if(InControl){
			Idle(0.1f);
		}
		
		role.roleEventManager.AddListener(GetHurtHandler);
	}
	
	private void GetHurtHandler(Role.RoleEvent e){
		if(e.Name != "getHurt") return;
	}
	
	private void Idle(float time=-1){
		// A negative time means aiInfo.waitTime is used.
		if(time < 0) time = _aiInfo.waitTime;
		AddAction(new AIWait(ai,time));
		Restart();
		_state = "idle";
	}
	//检测是否满足技能释放条件
	private bool CheckEnabledSkill(){
		if(target == null || !Cfg.IsEnemy(role.camp,target.camp)){
			
			return false;
		}
		
		
		// Returns null when no attack is usable right now, and the queue is then left untouched.
		_attackDis = ai.GetEnabledRandomAttackDis(aiInfo);
		if(_attackDis != null){
			
			clearActions();
			
			//如果是跑
			if(_attackDis.moveAction == "run" ){
				// A run adds a move to half the range, taken from a clone, before the attack.
				// Example: dis_min 2 and dis_max 6 become 1 and 3 for the move.
				DataItem_AIActionDis attackDis = _attackDis.clone();
				attackDis.dis_max /= 2f;
				attackDis.dis_min /= 2f;
				AddAction(new AIMove(ai,attackDis,true));
			}
			AddAction(new AIAttack(ai,_attackDis,_attackDis.faceDir));
			
			Restart();
			_state="attack";
			return true;
		}
		
		return false;
	}

	public override void Update(){
		if(_paused) return;
		if(target==null)return;
		if(target.isDead)return;
		if(!InControl) return;
			
		if(actionGroup.Count>0){
			base.Update();
		}else{
			//当没有行动时,重复行动
			_state = "move";
		}
		
		
		//静止状态,移动状态时
		if(state == "idle" || state == "move"){
			// An interval of 0 tries an attack every frame. Otherwise, once the interval has
			// passed, a roll against _attackRate decides. A failed roll restarts the timer, but a
			// roll that passes with no usable attack does not, so it retries next frame.
			if(_attackTestInterval == 0){
				bool enabled=CheckEnabledSkill();
				if(enabled) return;
			}else if(Time.time - _attackCounter > _attackTestInterval){
				
				//测试攻击概率
				if(Random.value <= _attackRate){
					bool enabled=CheckEnabledSkill();
					if(enabled) return;
					
				}else{
					//不执行时，重置时间
					_attackCounter = Time.time;
				}
				
			}
		
		}
		
		//检测 静止
		//移动状态时
		if(state == "move" && _idleInterval != 0 && Time.time - _idleCounter > _idleInterval){
			// Same pattern for idling while moving: after _idleInterval has passed, there is an
			// _idleRate chance to queue a wait; otherwise the timer restarts.
			if(Random.value <= _idleRate){
				Idle();
			}else{
				//不执行时，重置时间
				_idleCounter = Time.time;
			}
		}
		
	 
		//检测状态
		if(state != "move") return;
		//移动到最佳攻击范围外时
		float disX = ai.getDisX();
		float disZ = ai.GetDisZ();
		// Inside the default range (dis_min < disX <= dis_max and disZ < dis_z), the follow group
		// is not updated, so the role stops approaching.
		if(disX > _defaultAttackDis.dis_min && disX <= _defaultAttackDis.dis_max && disZ < _defaultAttackDis.dis_z  ){
			return;
		}
		
		//移动中,移动组使用 最优攻击距离,避免角色在奔向目标时,停顿
		defaultActionGroup.Update();
		
	
		
	}
	
	public override void End(){
		base.End();
		
		clearActions();
		
		
		// Both timers restart from now, so the next attack or idle roll waits a full interval.
		_attackCounter = Time.time;
		_idleCounter = _attackCounter;
		
		_state = "idle";
		
		//当目标距离小于攻击距离时，不需要 移动
		if(target != null && !target.isDead){
			
			float disX = ai.getDisX();
			float disZ = ai.GetDisZ();
			if(disX > _defaultAttackDis.dis_min && disX <= _defaultAttackDis.dis_max && disZ < _defaultAttackDis.dis_z  ){
				return;
			}
		}
		
		defaultActionGroup.Restart();
	}
	
	
	
	public override void Destroy(){
		role.roleEventManager.RemoveListener(GetHurtHandler);
		
		_attackDis=null;
		
		if(defaultActionGroup != null) defaultActionGroup.Destroy();
		defaultActionGroup = null;
		
		base.Destroy();
	}
	
}
