/*
 * Death skill that plays the caster's skill action and then removes the caster. The action waits
 * until the role is visible, and Update retries it each frame. When the endAction event for the
 * configured role action arrives, EndSkill runs once after a 0.01 second Invoke. It destroys the
 * skill object if the role is already dead, and otherwise kills the role and makes it disappear.
 */
using UnityEngine;
using Role;
 
/**
 * 死亡技能
 * */
public class SuicideSkill:Skill
{

	private bool _isDestroying;
	protected bool _delayDoAction;
	
	public SuicideSkill () {
	}
	
	public override void Cast(RoleProxy roleproxy, SkillInfo skillInfo)
	{
		base.Cast(roleproxy, skillInfo);
		
		gameObject.name = roleproxy.combatant.info.name + "_SuicideSkill_" + skillInfo.localFileData.id;
		
		_isDestroying = false;
		// The listener stays on the role until OnDestroy removes it.
		_roleProxy.roleEventManager.AddListener(actionEventManager_onActionEvent);
	}
	
	override public void DoAttackAction()
	{	
		if(!_roleProxy.visible)
		{
			_delayDoAction = true;
			return;
		}
		_delayDoAction = false;
		base.DoAttackAction();
		//执行aciton,只有goneoff时才会没有action和ani
		//如果actionLoop 则没有结束事件
		if(!ActionLoop)
			_roleProxy.roleEventManager.AddListener(SkillEndHandler);
	}
	
	private void SkillEndHandler(RoleEvent e)
	{
		// Runs on the first event of any kind after the action starts. It removes itself and
		// disables the component, so Update stops retrying.
		_roleProxy.roleEventManager.RemoveListener(SkillEndHandler);			
		_delayDoAction = false;						
		enabled = false;		
	}
	
	void Update()
	{
		if(_delayDoAction && _roleProxy.visible)
			DoAttackAction();
	}
	
	virtual protected void actionEventManager_onActionEvent(RoleEvent e)
	{
		if(e.Name != "endAction") return;
		string actionName = (string)e.ObjectData;
		//why: 死亡的不同action会触发两次
		//忽略掉 actionRole 和 actionAddon 没有对上的情况
		if(actionName != _skillInfo.localFileData.actionRole)
			return;
		
		//why：之前的爆炸兔，会触发两次
		if(_isDestroying)
			return;
		_isDestroying = true;		
		//这里是为了首刷能够正常才加的
		Invoke("EndSkill", 0.01f);
	}
	
	/**
	 * 技能播放完毕
	 * */
	private void EndSkill()
	{
		if(_roleProxy.isDead)
		{
			DestroyThis();
		}
		else
		{
			_roleProxy.Dead(false,false);
			_roleProxy.Disappear();
		}
	}
	
	public override void OnDestroy()
	{
		// Removed before base.OnDestroy sets _roleProxy to null.
		_roleProxy.roleEventManager.RemoveListener(actionEventManager_onActionEvent);
		base.OnDestroy();
	}
	
}
