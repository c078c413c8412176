/*
 * Defines role event payloads (EventData and RoleEvent, whose constants name the event kinds) and
 * RoleEventManager, which relays a role's events to listeners through one multicast event. The
 * manager subscribes to the Spine AnimationState of the current ActionRole and turns Spine events
 * into ACTION_EVENT. AddActionEvent and RemoveActionEvent switch that subscription and emit
 * START_ACTION and END_ACTION. Any code can also call DispatchEvent directly, and listeners run
 * synchronously inside the call.
 */
using System;
using UnityEngine;
using Spine;

namespace Role {
	public class EventData{
		internal string _name;
		internal RoleProxy _role;

		/// <summary>
		/// Both role and name are required. The strings given to ArgumentNullException fill its
		/// parameter-name argument.
		/// </summary>
		public EventData(RoleProxy role,string name,object objData=null){
			if(role==null)
				throw new ArgumentNullException("role cannot be null.");
			_role = role;

			if(name==null)
				throw new ArgumentNullException("name cannot be null.");
			_name = name;
			ObjectData = objData;
		}
		public string Name{
			get{
				return _name;
			}
		}
		public RoleProxy Role{
			get{
				return _role;
			}
		}
		public int Int{ get; set; }
		public float Float{ get; set; }
		public string String{ get; set; }
		public object ObjectData{ get; set; }
		public override string ToString(){
			return Name;
		}
	}
	
	public class RoleEvent{
		public const string GOING_TO_DIE = "goingTodie";

		//角色死亡
		public const string DIE = "die";
		//动作开始
		public const string START_ACTION = "startAction";
		//动作播放结束
		public const string END_ACTION = "endAction";
		//被子弹碰到
		public const string GET_ATTACK = "getAttack";
		//被子弹碰到后，伤害值计算前
		public const string TO_BE_GET_HURT = "tobeGetHurt";
		//受伤
		public const string GET_HURT = "getHurt";
		//造成伤害
		public const string HURT_ENEMY = "hurtEnemy";
		//被子弹第一次击中
		public const string BULLET_FIRST_HIT = "bulletFirstHit";
		//武器击中
		public const string WEAPON_FIRST_HIT = "weaponFirstHit";
		//杀死一个卡牌
		public const string KILL_UNIT = "killUnit";
		//恢复生命值
		public const string LIFE_RESTORE = "lifeRestore";
		//换枪
		public const string CHANGE_GUN = "changeGun";
		//动作事件
		public const string ACTION_EVENT = "actionEvent";
		public const string ADDON_EVENT = "addonEvent";
		public const string CAST_SKILL = "castSkill";
		public const string CAST_SKILL_END = "castSkillEnd";
		//是否超过屏幕范围
		public const string OUT_OF_SCREEN = "outOfScreen";
		//是否超出移动范围
		public const string OUT_OF_MOVE_RECT = "outOfMoveRect";
		//是否过热
		public const string OVER_HEAT = "overHeat";
		//有开始攻击动作
		public const string ATTACK = "attack";
		//开始攻击
		public const string START_SHOOT = "startShoot";
		//攻击动作是否到发射子弹那一帧
		public const string SHOOT = "shoot";
		//武器事件
		public const string WEAPON_EVENT = "weaponEvent";
		//添加特效
		public const string ADD_EFFECT = "addEffect";
		//删除当前角色
		public const string DESTROY = "destroy";
		//添加屏幕特效
		public const string SCREEN_EFFECT = "screenEffect";
		//枪事件
		public const string GUN_EVENT = "gunEvent";

		// 角色复活
		public const string REVIVE = "revive";
		//角色激活状态发生了改变
		public const string CHANGE_ACTIVE = "changeActive";
		//队友可见性发生改变
		public const string VISIBLE_CHANGE = "visibleChange";
		//通过一波怪物
		public const string PASS_MONSTER_WAVE = "passMonsterWave";

		protected string _name;
		protected RoleProxy _role;
		public RoleEvent(string name,RoleProxy role, object data=null){
			_name = name;
			_role = role;
			ObjectData = data;
			// Only an exact boxed int, float or string is copied into the typed properties. A
			// double or long stays only in ObjectData.
			if(data is int)
				Int = (int)data;
			else if(data is float)
				Float = (float)data;
			else if(data is string)
				String = (string)data;
		}
		public string Name{
			get{
				return _name;
			}
		}
		public RoleProxy Role{
			get{
				return _role;
			}
		}
		public int Int{ get; set; }
		public float Float{ get; set; }
		public string String{ get; set; }
		public object ObjectData{ get; set; }
		public override string ToString(){
			return _name;
		}
	};

	public class RoleEventManager{
		public delegate void RoleEventDelegate(RoleEvent e);
		protected RoleProxy _role;
		protected ActionRole action;
		public RoleEventManager(RoleProxy _role){
			this._role = _role;
		}

		public event RoleEventDelegate onRoleEvent;
		public RoleProxy role{
			get{ return _role; }
		}

		/// <summary>
		/// The previous action's Spine handlers are removed first, so switching actions does not
		/// leave this manager listening to the old state. START_ACTION is sent, with the track 0
		/// animation name as data, only when the new state is playing an animation on that track.
		/// </summary>
		public virtual void AddActionEvent(ActionRole act){
			if(action!=null)
			{
				if(action.spineState!=null)
				{
					action.spineState.Event -=  onActionEventFunc;
					action.spineState.Complete -= onActionCompleteFunc;
				} 
			}
			action = act; 
			if(act.spineState ==null)
				return;
			act.spineState.Event+=onActionEventFunc;
			act.spineState.Complete += onActionCompleteFunc;
			
			Spine.Event e = new Spine.Event(new Spine.EventData("actionStart"));
			Spine.TrackEntry entry = act.spineState.GetCurrent (0);
			if (entry == null || entry.animation == null)
				return;
			String name = entry.animation.name;
			DispatchEvent(RoleEvent.START_ACTION,name); 
			
		}

		public virtual void RemoveActionEvent(){
			if(action!=null)
			{
				string name = string.Empty;
				if(action.spineState!=null)
				{
					action.spineState.Event -=  onActionEventFunc;
					action.spineState.Complete -= onActionCompleteFunc;
					TrackEntry entry = action.spineState.GetCurrent(0); 
					if(entry!=null && entry.animation!=null){
						name = entry.animation.name;
					}

				} 
				// The animation name is the event's data, so ObjectData keeps it, while String is
				// then overwritten with the action control's action name.
				RoleEvent e = new RoleEvent(RoleEvent.END_ACTION,_role,name);
				e.String = action.actionControl.actionName;
				DispatchEvent(e);
			}
			action=null;
		}

		protected virtual void onActionEventFunc(Spine.AnimationState state, int trackIndex, Spine.Event e)
		{  
			// The raw Spine event is the ObjectData, and String carries the current action name.
			RoleEvent roleEvent = new RoleEvent(RoleEvent.ACTION_EVENT,_role,e);
			roleEvent.String = action.actionControl.actionName;
			DispatchEvent(roleEvent); 			
		}

		/// <summary>
		/// Animation completion is subscribed but ignored here; subclasses can override this.
		/// </summary>
		protected virtual void onActionCompleteFunc(Spine.AnimationState spineState, int trackIndex, int loopCount){
		}

		public virtual void AddListener(RoleEventDelegate eventHandler)  
		{  
			 onRoleEvent+=eventHandler;
		} 

		public virtual void RemoveListener(RoleEventDelegate eventHandler)  
		{  
			 onRoleEvent-=eventHandler;
		} 

		/// <summary>
		/// When no listeners are registered, or after Destroy, nothing happens.
		/// </summary>
		public virtual void DispatchEvent(RoleEvent e){ 
			if(onRoleEvent!=null){
				onRoleEvent(e);
			} 
		} 
		
		public virtual void DispatchEvent(string name,object data=null){ 
			RoleEvent e = new RoleEvent(name,_role,data);
			DispatchEvent(e); 
		} 

		public void Destroy(){ 
			onRoleEvent = null;
			_role = null;
		} 
	}
}
