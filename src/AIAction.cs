/*
 * Base unit of AI behavior: a group builds it with an AIControl, calls Start, then Update every
 * frame, and listens on OnEnd to move on. Subclasses override the virtual hooks.
 */
using UnityEngine;

public class AIAction {
	public delegate void EndDelegate(AIAction action);
	public event EndDelegate OnEnd;
	protected AIControl aiControl;
	/// <summary>
	/// Seconds counted by base Update from Time.deltaTime. Overrides that skip base Update do not
	/// advance it.
	/// </summary>
	protected float _time;
	
	protected RoleProxy role;
	
	protected RoleProxy target{
		get{
			return aiControl.target;
		}
	}
	
	
	public AIAction(AIControl ai){
		aiControl = ai;
		
		role = aiControl.role;
	}
	
	public void Init(){
		
	}
	
	public virtual void Start(){
	}
	
	public virtual void Restart(){
		
	}
	
	public virtual void Update(){
		_time += Time.deltaTime;
	}
	
	public virtual void Pause(){
		
	}
	
	public virtual void Resume(){
		
	}
	
	public virtual void End(){
		if(OnEnd != null){
			OnEnd(this);
		}
	}
	
	public virtual void Destroy(){
		aiControl = null;
		role = null;
		OnEnd = null;
		
	}
}
