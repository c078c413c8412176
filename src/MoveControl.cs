/*
 * Owns a role's movement: a persistent track1 mover plus one optional active move taken from a
 * table of reusable instances. track1 is a MoveY when SceneType is 5 and a base Move otherwise.
 * Update steps the active move, then track1, then, in SceneType 4 only, a forced edge check. Moves
 * write positions back through the SetPos variants, which store x, y and z here and push them to
 * the role proxy and its combatant, limiting x to the camera viewport.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveControl
{
	public RoleProxy roleProxy;
	protected Move move;
	public Move track1;
	public Move track2;
	public static string  MOVE_WALK= "walk";
	public static string  MOVE_AIM="aim";
	public static string  MOVE_FOLLOW="follow";
	public static string  MOVE_IN="in";
	public static string  MOVE_HURT="hurt";
	public static string  MOVE_X="moveX";
	
	private GameCamera _gameCamera;
	private Vector3 _moveVec;
	private ForceCheckEgdeFunc _ForceCheckEgdeFunc;
	
	/// <summary>
	/// Move instances are created once in Init and reused, so Start, MoveX and MoveHurt reset
	/// parameters on the shared object each time.
	/// </summary>
	protected Hashtable moveHash=new Hashtable();
	protected List<Move> moveList=new List<Move>();
	public float x;
	public float y;
	public float z;
	public MoveControl(RoleProxy _roleProxy)
	{
		roleProxy=_roleProxy;
		Init();
	}
	public bool IsMoving{
		get{
			return (move!=null) || (track1!=null) || (track2!=null);
		}
	}
	public virtual void Init()
	{
		if(SceneEditorData.SceneType==4){
			_ForceCheckEgdeFunc=new ForceCheckEgdeFunc(CheckEgdeFunc);
		}
		if(SceneEditorData.SceneType==5){
			track1=new MoveY();
			track1.Init(this);
			track1.Start();
		}else{
			track1=new Move();
			track1.Init(this);
			track1.Start();
		}		
		moveHash[MOVE_FOLLOW]=new Move_follow(0);
		moveHash[MOVE_HURT]=new Move_hurt();
		moveHash[MOVE_X]=new MoveX();
		_gameCamera=roleProxy.gameCamera;
		_moveVec=new Vector3();
	}

	public void SetMove(Move move)
	{
		this.move=move;
		move.Init(this);
		move.Start();
	}
	
	public virtual Move Start(string moveType)
	{
		// Keys not registered in Init, such as MOVE_WALK, give null and leave no active move.
		move=moveHash[moveType] as Move;
		if(move!=null){
			move.Init(this);
			move.Start();
		}
		return move;
	}
	

	public Move MoveX(float vx,float time,bool locked=false)
	{
		MoveX mv=moveHash[MOVE_X] as MoveX;

		// A new MoveX replaces the current move unless the current one is a locked MoveX and this
		// request isn't locked. A refused request returns null.
		if(move==null || ((move as MoveX)==null || !(move as MoveX).locked || locked) ){
			mv.SetParam(vx,time,locked);
			SetMove(mv);
			return mv;
		}
		return null;
	}
	public virtual Move MoveHurt(float vx,float time,bool isWeak=false)
	{
		Move_hurt mv=moveHash[MOVE_HURT] as Move_hurt;
		mv.SetParam(vx,time);
		SetMove(mv);
		return mv;
	}
	public virtual void Update(float deltaTime)
	{
		if(move!=null){
			move.Update(deltaTime);
		}
		if(track1!=null){
			track1.Update(deltaTime);
		}
		if(_ForceCheckEgdeFunc!=null){
			_ForceCheckEgdeFunc();
		}
	}
	
	
	/// <summary>
	/// Ending is refused while a locked MoveX is active, and sourceMove plays no part in this
	/// version.
	/// </summary>
	public virtual void End(Move sourceMove=null)
	{
		if(move as MoveX!=null){
			if((move as MoveX).locked){
				return;
			}
		}
		if(move!=null){
			move.End();
			move=null;
		}
	}



	
	public void SetSpeed1(float _vx ,float _vz)
	{
		if(track1!=null){
			track1.vx = _vx;
			track1.vz = _vz;	
		}
	}
	public void SetSpeed(float _vx ,float _vz)
	{
		if(move!=null){
			move.vx = _vx;
			move.vz = _vz;	
		}
	}
	public void SetPos_fitZ(float _x,float _y)
	{
		z=FitZ(_y);
		SetPos(_x,_y,z);
	}
	public void SetPos_x(float _x)
	{
		SetPos(_x,y,z);
	}
	public void SetPos_y(float _x,float _y)
	{
		SetPos(_x,_y,z);
	}
	public virtual void SetPos(float _x,float _y,float _z)
	{
		x = _x;
		y = _y;
		z = _z;
		CheckEgde(0);
	}
	public void SetPos_abs(float _x,float _y,float _z)
	{
		x = _x;
		y = _y;
		z = _z;
		DoSetPos(x,y,z);
	}
	protected void DoSetPos(float x,float y,float z)
	{
		roleProxy.px = x;
		roleProxy.py = y;
		roleProxy.combatant.SetPosition(x,y,z);
	}
	public float FitZ(float _y)
	{
		// z = y / tan(90 - FloorRotation) in degrees; e.g. FloorRotation 45 gives tan 45 = 1, so z
		// equals y.
		z=_y/Mathf.Tan((90-SceneEditorData.FloorRotation)*MathTool.DEGTORAD);
		return z;
	}
	private delegate void ForceCheckEgdeFunc();
	protected void CheckEgdeFunc()
	{
		CheckEgde(0);
	}
	/// <summary>
	/// Projects the position into the viewport. If x falls at or past the left (&lt;= 0) or right
	/// (&gt;= 1) edge, it maps the point back to world space at that edge and takes that x and y.
	/// With a nonzero movePosX, x is shifted by the same amount the probe point was corrected.
	/// </summary>
	public virtual void CheckEgde(float movePosX=0)
	{
		if(_gameCamera!=null){
		
			float oldX=x+movePosX;
			float newX=oldX;
			_moveVec.x=oldX;
			_moveVec.y=y;
			_moveVec.z=z;
			
			Vector3 p= _gameCamera.camera.WorldToViewportPoint(_moveVec);
			if(p.x<=0){
				p.x=0;
				_moveVec.x=_gameCamera.camera.ViewportToWorldPoint(p).x;
				_moveVec.y=_gameCamera.camera.ViewportToWorldPoint(p).y;
				_moveVec.z=_gameCamera.camera.ViewportToWorldPoint(p).z;

				newX=_moveVec.x;

			}else if(p.x>=1){
				p.x=1;
				_moveVec.x=_gameCamera.camera.ViewportToWorldPoint(p).x;
				_moveVec.y=_gameCamera.camera.ViewportToWorldPoint(p).y;
				_moveVec.z=_gameCamera.camera.ViewportToWorldPoint(p).z;
				newX=_moveVec.x;
			}
			if(oldX!=newX){
				if(movePosX!=0){
					float interval=(newX-oldX);
					x+=interval;
				}else{
					x=newX;
				}
			}
			// When no clamp happens, _moveVec still holds the stored y and z, so the unclamped
			// position is pushed.
			roleProxy.px = x;
			roleProxy.py = _moveVec.y;
			roleProxy.combatant.SetPosition(x,_moveVec.y,_moveVec.z);
		}
	}
	public void Destroy()
	{
		if(move!=null){
			move.Destroy();
			move=null;
			
			if(track1!=null){
				track1.Destroy();
			}
			track1=null;
		}
		
		moveHash=null;
		
		roleProxy=null;
	}
}
