/*
 * A group whose steps are whole AIActionGroups. Excute starts the child at groupIndex and raises
 * OnChangeGroup, and each child's OnEnd moves on to the next child, either in order or at random
 * depending on the sequence type. Update forwards only to the current child, so the inherited
 * action list is not run here.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIActionGroupList :AIActionGroup{
	
	protected List<AIActionGroup> groupList;

	protected AIActionGroup _currentGroup;
	public AIActionGroup currentGroup{
		get{
			return _currentGroup;
		}
	}
	
	public override AIAction currentAIAction{
		get{
			// Needs a group to have been started, because _currentGroup is null until Excute runs.
			return _currentGroup.currentAIAction;
		}
	}
	
	public delegate void ChangeGroupDelegate();
	public event ChangeGroupDelegate OnChangeGroup;
	
	protected int groupIndex = 0;
	
	public AIActionGroupList(AIControl ai,AIInfo aiInfo=null,string sequenceType = "sequence"):base(ai,aiInfo){
		groupList=new List<AIActionGroup>();
		groupIndex = 0;
		this._sequenceType = sequenceType;
	}  
	
	protected string _sequenceType = AIActionGroupListSequenceType.SEQUENCE;
	
	 
	public override void Excute(){
		// groupIndex must already be a valid index into groupList.
		_currentGroup = groupList[groupIndex];
		_currentGroup.Start();
		if(OnChangeGroup!=null){
			OnChangeGroup();
		}
		
	}
	
	public virtual void AddActionGroup(AIActionGroup group){
		groupList.Add(group);
		group.OnEnd += OnGroupListEnd;
	}
	
	public virtual void ExcuteGroupByIndex(int n){ 
		groupIndex = n;
		Excute();
	}
	
	public virtual void NextGroup(){ 
		if(_sequenceType == AIActionGroupListSequenceType.RANDOM){
			// The int overload of Random.Range excludes its maximum, so any index from 0 to
			// Count-1 can come up, including the current one again. loop plays no part in this
			// mode.
			groupIndex = Random.Range(0,groupList.Count);
			Excute();
			return;
		}
		
		if(groupIndex == groupList.Count - 1){
			if(loop){
				groupIndex = 0;
				Excute();
			}else{
				End();
			}
		}else{
			groupIndex ++;
			Excute();
		}
		
	}
	
	void OnGroupListEnd(){
		NextGroup();
	}
	
	public override void Update(){
		if(_paused) return;
		if(_currentGroup != null){
			_currentGroup.Update();
		}
	}
	
	public override void Destroy(){
		 
		
		for(int i=0;i<groupList.Count; i++){
			AIActionGroup group =groupList[i];
			group.Destroy();
		}
		groupList.Clear();
		
		_currentGroup=null;
		
		OnChangeGroup=null;
		
		base.Destroy();
	}
}
