/*
 * Base for one phase of a shooting action. ShootStateManager owns one instance per phase and calls
 * Init on entry, Update on each unpaused frame and End on exit. The name is a numeric string so
 * seg can parse it, and d_time adds up frame time since Init rather than reading the clock.
 */
using UnityEngine;

public class ShootState
{
	public static string STATE_PREPARE="1";
	public static string STATE_FIRE="2";
	public static string STATE_WAIT="3";
	public static string STATE_REPEAT="4";
	public static string STATE_END="5";
	public static string STATE_OVER_HEAT="10";
		
	public string name;

	protected ShootStateManager shootStateManager;
	protected float startTime;
	public ActionPartUp_shoot action;
	public bool hasPreInput;

	public ShootState(ShootStateManager _shootStateManager)
	{
		shootStateManager=_shootStateManager;
		action=shootStateManager.action;
	}

	protected float _time;
	public Gun gun{
		get{
			return action.gun;
		}
	}
	public int seg{
		get{
			return int.Parse(name);
		}
	}
	public float d_time{
		get{
			return _time;
		}
	}
	public bool isOverHeat{
		get{
			return gun.heatControl.isOverHeat;
		}
	}
	public virtual void Init()
	{
		startTime=Time.time;
		_time=0;
	}
	public virtual bool CheckInput()
	{
		// For shoot action IDs "2_2", "2_3" and "3_1", input is accepted only after 0.3 seconds in
		// this state. Other actions accept it at once and record it as pre-input.
		if(action.actionControl.shootActionID=="2_2"
		   ||action.actionControl.shootActionID=="2_3"
		   ||action.actionControl.shootActionID=="3_1"
		   ){
			if(d_time>0.3f){
				hasPreInput=true;
				return true;
			}
		}else{
			hasPreInput=true;
			return true;
		}
		return false;
	}
	public virtual void Update()
	{
		_time+=Time.deltaTime;
	}
	public virtual void End()
	{
		
	}
	public virtual void Destroy()
	{
		shootStateManager=null;
	}
}
