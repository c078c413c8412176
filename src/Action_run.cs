/*
 * Running state: input scales v_move into move speed and turns the role to face its motion,
 * shooting switches to moveAttack, and the lower track's first event parses addEffect data into
 * attached effects.
 */
using System;

using Spine;
 
public class Action_run :ActionRole
{
	public Action_run():base()
	{
		
		_tweenTime = 0.1f;
	}
	public override  void Input(ActionInfo actionInfo)
	{
		
		if(actionInfo.actionType=="skill")
		{
			actionControl.doSkill(actionInfo);
		}

	}
 
	public override void CheckMove(float cx,float cz)
	{
		isPressMove=true;
		
		CheckMoveEnd(cx,cz);
		float sx=roleProxy.v_move*cx;
		float sz=roleProxy.v_move*cz;
		
		moveControl.SetSpeed1(sx,sz);
		//方向
		if((sx<0&&roleProxy.dirX==1)||(sx>0&&roleProxy.dirX==-1))
		{
			roleProxy.reverseDir();
		}
	}
	public override bool CheckShoot(int gunSlot)
	{
		
		// Both branches end in moveAttack; a different slot first changes weapon.
		if(gunSlot==roleProxy.gunControl.useGunSlot){
			actionControl.doAction("moveAttack", -1);//move_fire
		}else{
			roleProxy.combatant.ChangeWeaponBySlot(gunSlot,false);
			actionControl.doAction("moveAttack", -1);
		}
		return true;
	}
	public override void Start(ActionInfo actionInfo)
	{
		 animationName=actionInfo.actionName;
		spineState =setActionUp("move_"+actionControl.shootActionID1,  tweenTime, true);
			spineState_down =setActionDown("move_"+actionControl.shootActionID1,  tweenTime, true)	;

		
		moveControl.Start(MoveControl.MOVE_WALK);
		spineState_down.Event += new AnimationState.EventDelegate (onEvent);

	}
	protected override void onEvent (AnimationState state, int trackIndex, Event e)
	{
		// Unsubscribes on the first event of any name, so later events are ignored.
		state.Event -= new AnimationState.EventDelegate (onEvent);	 
		if(e.Data.name=="addEffect")
		{
			string[] strs=e.String.Split('&');//效果结束效果组&效果开始效果组
			for (int i=0;i<strs.Length;i++)
			{
				// For "fx1#3&fx2#!5" this adds fx1 on part 3 and fx2 on part 5; a group without
				// '#' or a non-numeric part throws.
				string[] ss=strs[i].Split('#');//效果名字#parts&效果名字#parts
				string timeline_partName=ss[1];
				if(timeline_partName.IndexOf('!')>=0)//去掉bang
				{
					timeline_partName=timeline_partName.Replace("!","");
				}
				int parts=int.Parse(timeline_partName);//挂接在骨骼 节点
				string effectID=ss[0];
				roleProxy.combatant.AddEffect_addons(parts,effectID,roleProxy.dirX);
			}
			

		}
	}
	public override void Update()
	{
		base.Update();
		
	}

	public override void End()
	{
		base.End();
		if(moveControl!=null)
		{
			moveControl.End();
		}
	}
}
