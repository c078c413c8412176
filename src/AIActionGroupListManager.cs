 /*
  * A looping group list that switches groups on conditions rather than on a child's OnEnd, since
  * its AddActionGroup does not subscribe to the child's end. Each Update tests the ConditionGroup
  * paired with the current groupIndex while the role is in control. When the test passes, it jumps
  * to the next group or to the condition's targetAIId.
  */
 using System.Collections.Generic;
 using UnityEngine;
 public class AIActionGroupListManager:AIActionGroupList{
	
	protected List<ConditionGroup> _conditions;
	
	protected ConditionGroup _currentCondition;
	
	public AIActionGroupListManager(AIControl ai,AIInfo aiInfo = null,string sequenceType = "sequence"):base(ai,aiInfo,sequenceType){
		_conditions = new List<ConditionGroup>();
		loop = true;
	}
	
	public override void Start(){
		base.Start();
	}
	
	public override void AddActionGroup(AIActionGroup group){
		groupList.Add(group);
	}
	
	public void SetCondition( string cdtStr) {
		
		if(cdtStr == string.Empty) return;
		// Each comma-separated entry becomes one ConditionGroup, matched to a group by position.
		// The entry at the current groupIndex is started at once.
		string[] cdts = cdtStr.Split(',');
		for (int i = 0; i < cdts.Length; i++) {
			ConditionGroup cdt = new ConditionGroup(ai.role);
			cdt.Init(cdts[i]);
			_conditions.Add(cdt);
		}
		_currentCondition =  _conditions[groupIndex];
		_currentCondition.Start();

	}
	
	public override void Update(){
		if(_paused) return;
			
		CheckCondition();
		
		base.Update();
	}
	
	
	
	
	protected void CheckCondition(){
		
		if(_currentCondition==null){
			return;
		}
		
		
		if(!InControl){
			return;
		}
		
		//满足此条件判断时
		if(_currentCondition.Check()){
			
			if(_currentCondition.targetAIId<0){
				NextGroup();
			}else{
				//切换AI
				ExcuteGroupByIndex(_currentCondition.targetAIId);
			}
			
			// When the new index has no matching condition, condition checks stop.
			if(groupIndex >= _conditions.Count){
				_currentCondition=null;
				return;
			}
			_currentCondition = _conditions[groupIndex];
			_currentCondition.Start();

		}
	}

	
}
