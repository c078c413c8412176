/*
 * Base movement step for a role. Each Update re-reads the role's position, advances it by vx and
 * vz scaled by frame time, clamps the vertical coordinate to the scene's move band and writes it
 * back through MoveControl, which fits z and checks edges. Init must run before Start or Update,
 * because both read the role taken from the control. CheckAction picks the forward move or
 * "moveBack" animation from facing relative to the target x.
 */
using UnityEngine;

public class Move
{
	private CommandChannel _channel;
	private Vector3 _moveVec;
	public MoveControl moveControl;
	protected RoleProxy role;
	public float x;
	public float y;
	public float z;
	public float toX;
	public float toZ;
	public float v;
	public float vx;
	public float vy;
	public float vz;
	protected bool _paused;
	public float defaultV;
	public float halfWidth=2;
	public string moveAction="move";
	public Move()
	{
		_moveVec=new Vector3();
	}


	public event EndDelegate OnEnd;
	public delegate void EndDelegate();


	public virtual void Init(MoveControl _moveControl)
	{
		moveControl=_moveControl;
		role=moveControl.roleProxy;
	}

	public virtual void Start()
	{
		x = role.px;
		y = role.py;
	}

	public virtual void Update(float deltaTime)
	{
		if (_paused)
		{
			return;
		}
		x = role.px;
		y = role.py;
		x += vx * deltaTime;
		y += vz * deltaTime;
		// The clamp applies only when moving further out, so a role outside the band can still
		// come back: y above MoveTop with vz < 0 is left unclamped.
		if (y>SceneEditorData.MoveTop && vz>0)
		{
			y = SceneEditorData.MoveTop;
		}
		else if (y<SceneEditorData.MoveBottom && vz<0)
		{
			y = SceneEditorData.MoveBottom;
		}
		
		moveControl.SetPos_fitZ(x, y);
		// x is read back because SetPos runs the edge check, which may shift it.
		x=moveControl.x;
	}

	public virtual void Pause()
	{
		_paused=true;
	}

	public virtual void Resume()
	{
		_paused=false;
	}

	public virtual int GetDir()
	{
		if (role.aiControl==null)
		{
			return role.dirX;
		}
		return role.aiControl.GetDirByPos(toX);
	}


	public virtual void CheckAction()
	{
		// A zero default speed turns off animation switching.
		if (defaultV==0)
		{
			return;
		}

		int dir = GetDir();
		string action = moveAction;
		// The target is behind the facing direction, e.g. px 5, toX 2, dir 1, so the role walks
		// backwards at the moveBack speed.
		if ((role.px>toX && dir>0) || (role.px<toX && dir<0))
		{
			if(role.actionControl.actionName=="moveBack" ){
				return;
			}
			action = "moveBack";
			v = role.v_moveBack;
			ActionInfo ai= new ActionInfo(action,null,null,0,false);
			ai.actionName=action;
			role.doAction(ai);
		}
		else
		{
			if(role.actionControl.actionName==moveAction ){
				return;
			}
			action = moveAction;
			v = defaultV;
			ActionInfo ai= new ActionInfo(action,null,null,0,false);
			ai.actionName=action;
			role.doAction(ai);
		}
	}

	public virtual float distanceFormTarget
	{
		get
		{
			// Returns the squared distance, with no square root taken.
			float d2 = (role.px-toX)*(role.px-toX) + (role.py-toZ)*(role.py-toZ);
			return d2;
		}
	}	
	public virtual float distanceXFromTarget
	{
		get
		{
			return Mathf.Abs(role.px-toX);
		}
	}
	public virtual float distanceYFromTarget
	{
		get
		{
			return Mathf.Abs(role.py-toZ);
		}
	}
	public virtual bool IsOnLeftEdge
	{
		get
		{
			return moveControl.x<SceneEditorData.SceneLeft-Cfg.SCENE_EDGE_OFFSET_X;
		}
	} 
	public virtual bool IsOnRightEdge
	{
		get
		{
			return moveControl.x>SceneEditorData.SceneRight+Cfg.SCENE_EDGE_OFFSET_X;
		}
	} 
	public virtual bool IsOnEdge
	{
		get
		{
			return IsOnLeftEdge || IsOnRightEdge;
		}
	} 
	public virtual void End()
	{
		if (OnEnd!=null)
		{
			OnEnd();
		}
	}

	public virtual void Destroy()
	{
		OnEnd=null;
		moveControl=null;
		role = null;
	}
}
