/*
 * Plays idle and ends once more than waitTime seconds of Time.time have passed since Start. A
 * data-driven wait takes a new randomTime on every Start. The float constructor keeps a fixed
 * time, 0 by default, which ends on the first Update after Time.time advances.
 */
using UnityEngine;

public class AIWait : AIAction {
	
	
	private float _waitTime;
	
	private float startTime;
	
	protected DataItem_AIWaitTime dataAIWait;
	
	public float waitTime{
		get {
			return _waitTime;
		}
		set {
			_waitTime = value;
		}
	 }
	
	public AIWait(AIControl ai,float __waitTime=0):base(ai){
		_waitTime = __waitTime;
		
	}
	
	public AIWait(AIControl ai,DataItem_AIWaitTime aiWait):base(ai){
		dataAIWait = aiWait;
	}
	
	public virtual void Init(){
		
	}
	
	public override void Start(){
		base.Start();
		
		role.doAction("idle");
		
		if(dataAIWait != null){
			_waitTime = dataAIWait.randomTime;
		}
		
		startTime = Time.time;
	}
	
	public override void Update(){
		base.Update();
		if(Time.time - startTime > waitTime){
			End();
			return;
		}
	}
	
	public override void End(){
		base.End();
	}
	
	
	public override void Destroy(){
		dataAIWait=null;
		base.Destroy();
	}
}
