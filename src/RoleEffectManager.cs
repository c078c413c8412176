/*
 * Tracks effects spawned on a role's combatant so they can be disposed together. Effects added
 * with removeOnActionEnd false are returned without being tracked, so RemoveEffectAll never
 * touches them.
 */
using UnityEngine;
using System.Collections.Generic;


public class RoleEffectManager
{
	protected RoleProxy roleProxy;
	protected List<EffectController> list=new List<EffectController>();
	public RoleEffectManager(RoleProxy _roleProxy)
	{
		roleProxy=_roleProxy;
	}
	public EffectController AddEffect(int effId,string boneName,int Dir,float playTime=1,bool removeOnActionEnd=true)
	{
		if(!removeOnActionEnd){
			return roleProxy.combatant.AddEffect(effId,boneName,Dir,playTime);
		}
		EffectController effCtrl=roleProxy.combatant.AddEffect(effId,boneName,Dir,playTime);
		if(effCtrl!=null){
			list.Add(effCtrl);
		}
		return effCtrl;
	}
	public void RemoveEffect(EffectController effect)
	{
		// Disposes any effect passed in, tracked or not; removing an untracked one leaves the list
		// unchanged.
		effect.Dispose();
		list.Remove(effect);
	}
	
	public void RemoveEffectAll()
	{
		if(list==null || list.Count==0){
			return;
		}
		foreach(EffectController effCtrl in list){
			effCtrl.Dispose();
		}
		list.RemoveAll(delegate(EffectController parm){
			return true;
		});
	}
	
	public void Destroy()
	{
		RemoveEffectAll();
		list=null;
	}
}
