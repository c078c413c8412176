/*
 * Runs a list of AIActions one after another. Excute schedules the action at actionIndex for the
 * next frame, Update forwards each frame to it, and each action's OnEnd advances the index through
 * NextAction. After the last action the group wraps to index 0 if loop is set; otherwise it raises
 * its own OnEnd and resets the index. Subclasses rebuild the list with clearActions and AddAction
 * before calling Start.
 */
using UnityEngine;
using System.Collections.Generic;



public class AIActionGroup {
	public delegate void EndDelegate();
	public event EndDelegate OnEnd;
	
	protected AIControl ai;
	protected RoleProxy role;
	
	protected RoleProxy target{
		get {
			return ai.target;
		}
	}
	
	
	protected List<AIAction> actionGroup;
	
	protected AIAction aiAction;
	
	protected int actionIndex;
	public bool loop;
	
	
	
	public AIActionGroup(AIControl ai,AIInfo aiInfo){
		this.ai = ai;
		role = ai.role;
		_aiInfo = aiInfo;
		actionIndex = 0;
		actionGroup = new List<AIAction>();
	}
	
	/// <summary>
	/// True when the role may take a new action. It is false while hurt, and during an enemy skill
	/// action it is true only if the current skill loops.
	/// </summary>
	public bool InControl{
		get {
			//攻击中，不可做下一动作
			if(role.isHurt) return false;
			if(role.actionControl.action is Action_skill_enemy){
				if(role.CurrentSkill!=null && role.CurrentSkill.ActionLoop) return true;
				return false;
			}
			return true;
		}
	}
	
	protected bool _paused;
	
	protected AIMove_follow move_follow;
	
	protected AIInfo _aiInfo;
	
	public AIInfo aiInfo{
		get{
			return _aiInfo;
		}
	}
	
		
	public virtual void AddAction(AIAction action){
		actionGroup.Add(action);
		// This subscription is what lets an ending action advance the group. clearActions removes
		// it before destroying the action.
		action.OnEnd += OnActionEnd;
	}
	
	public virtual AIAction currentAIAction{
		get{
			return aiAction;
		}
	}
	
	public virtual void Start(){
		Excute();
	}
	
	public virtual void Restart(){
		actionIndex = 0;
		Excute();
	}
	
	//默认方法，需要时重写逻辑
	public virtual void Pause(){
		_paused = true;
	}
	
	public virtual void Resume(){
		_paused = false;
	}
	
	public virtual void Excute(){
		// An empty list or an index past the end logs an error and ends the group instead of
		// starting anything.
		if(actionIndex >= actionGroup.Count){
			Debug.LogError("数组越界.");
			End();
			return;
		}
		// The action starts one frame later. StartAIAction checks the list again because it may
		// have been cleared or destroyed in the meantime.
		GameTimer.SetTimeoutByFrame(StartAIAction,1);
	}
	
	private void StartAIAction(){
		if(actionGroup == null) return;
		if(actionIndex >= actionGroup.Count) return;
		
		// aiAction is assigned before the skill check, so Update still forwards to it even when
		// Start was skipped because a skill is playing.
		aiAction = actionGroup[actionIndex];
		//如果在播放中
		if(role.CurrentSkill != null ) {
			return;
		}
		aiAction.Start();

	}
	
	public virtual void Update(){
		
		
		if(_paused) return;
		// Nothing advances while there is no living target.
		if(target==null) return;
		if(target.isDead)return;
		
		if(aiAction != null){
			aiAction.Update();
		}
		
	}
	
	public virtual void NextAction(){
		
		
		// Example with 3 actions: when index 2 ends, the group wraps to 0 if loop is set and
		// otherwise ends. When index 0 or 1 ends, it just steps forward.
		if(actionIndex == actionGroup.Count - 1){
			if(loop){
				actionIndex = 0;
				Excute();
			}else{
				End();
				
			}
		}else{
			actionIndex ++;
			Excute();
		}
		
	}
	
	public void OnActionEnd(AIAction action){
		NextAction();
	}
	
	public void clearActions(){
		foreach(AIAction action in actionGroup){
			action.OnEnd -= OnActionEnd;
			action.Destroy();
		}
		actionGroup.Clear();
		aiAction=null;
		actionIndex = 0;
	}
	
	public virtual void End(){
		if(OnEnd != null){
			OnEnd();
		}
		actionIndex = 0;
	}
	
	
	public virtual void Destroy(){
		OnEnd = null;
		ai = null;
		_aiInfo = null;
		role = null;
		
		for(int i=0;i<actionGroup.Count; i++){
			AIAction action = actionGroup[i];
			action.Destroy();
		}
		actionGroup.Clear();
		actionGroup = null;
		aiAction=null;
	}
	
}
