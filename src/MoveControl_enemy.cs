/*
 * Enemy movement. track1 starts empty and is used for hurt knockback, and position writes skip the
 * camera edge clamp. Each Update reports "outOfMoveRect" when the role crosses out of the scene
 * move rectangle widened by 4 on each side.
 */
using UnityEngine;

public class MoveControl_enemy : MoveControl
{
	public MoveControl_enemy (RoleProxy _roleProxy) : base(_roleProxy)
	{

	}
	public override void Init()
	{
		base.Init();
		track1.End();
		track1.Destroy();
		track1=null;
	}
	public override void Update(float deltaTime)
	{
		Rect r=(Rect)roleProxy.channel.PostCommand("getSceneMoveRect");
		float oldX=x;
		if(move!=null){
			move.Update(deltaTime);
		}
		if(track1!=null){
			track1.Update(deltaTime);
		}
		r.xMin-=4;
		r.xMax+=4;
		// The event fires only on the frame of leaving: with xMin 0 widened to -4, oldX 1 is
		// inside and a new x of -5 is outside.
		if(oldX>r.xMin && oldX<r.xMax)
		if(x<r.xMin || x>r.xMax){
			roleProxy.roleEventManager.DispatchEvent("outOfMoveRect");
		}
	}
	public override Move MoveHurt(float vx,float time,bool isWeak=false)
	{
		if(isWeak && move!=null){
			move.End();
			if(move!=null){
				move.Destroy();
			}
			move=null;
		}
		
		Move_hurt mv=moveHash[MoveControl.MOVE_HURT] as Move_hurt;
		mv.SetParam(vx,time);
		if(track1!=null){
			track1.End();
			track1.Destroy();
		}
		track1=mv;
		track1.Init(this);
		track1.Start();
		return mv;
	}
	public override void SetPos(float _x, float _y, float _z)
	{
		x=_x;
		y=_y;
		z=_z;
		roleProxy.px = x;
		roleProxy.py = y;
		roleProxy.combatant.SetPosition(x,y,z);
	}
	public override void End(Move sourceMove=null)
	{
		// A finishing move passes itself, so only the slot holding it is cleared. Calls without a
		// source fall back to the base rules.
		if(sourceMove!=null){
			sourceMove.End();
			if(move==sourceMove){
				move=null;
			}else if(track1==sourceMove){
				track1=null;
			}
		}else{
			base.End();
		}
	}
	public override void CheckEgde (float movePosX=0)
	{
	}
}
