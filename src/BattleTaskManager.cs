/*
 * Decides which scripted chats and guide prompts to show during a battle, based on the player's
 * main task. Init stores the channel and builds the task entries, and it must run before ShowTask.
 * The entries come only from a main task whose status is Received, whose event data holds a
 * semicolon-separated list of records. When the battle reports a part and section, ShowTask finds
 * the first matching entry, plays its chat and hooks into the active role's events. When the role
 * fires the event that guide entry waits for, RoleEventHandler posts openModuleEnd and calls
 * pauseMonsterAI with false.
 */
using System;
using RalriBex.ArmorGirl.Protocol;
using ItemSku = RalriBex.ArmorGirl.Protocol.ItemSku;
using Role;
using Res;
using BattleModule.Manager;
using UnityEngine;
using CommonWidget;
using ComEvent;
using RolePosition = RalriBex.ArmorGirl.Protocol.RolePosition;

public class BattleTaskManager:MonoBehaviour
{
	/// <summary>
	/// Every query, command and notification in this class goes through this channel.
	/// </summary>
	private CommandChannel _channel;
	private BattleTaskData[] _taskDatas;
	/// <summary>
	/// Set by the last ShowTask match and read by RoleEventHandler to tell which guide is in
	/// progress.
	/// </summary>
	private BattleTaskData _currentTask;
	
	public BattleTaskManager ()
	{
	}
	
	public void Init(CommandChannel channel)
	{
		_channel=channel;
		InitTaskData();
	}
	
	/// <summary>
	/// Returns early and leaves _taskDatas null when there is no main task or it is not Received,
	/// so ShowTask then does nothing.
	/// </summary>
	public void InitTaskData()
	{
		TaskBusinessObject tb=(TaskBusinessObject)_channel.PostCommand("getBusiness",new object[]{"task"});
		ProtoUserTask userTask=tb.GetMainTask();
		if(userTask==null)
		{
			return;
		}
		if(!userTask.status.Equals(ProtoTaskStatus.Received))
		{
			return;
		}
		
		EventData ed=_channel.PostCommand("getSystemData",new object[]{21,userTask.taskID}) as EventData;
		_taskDatas=DecodeBattleTask(ed.battlefieldDrama);
		
		if(_taskDatas==null)
		{
			return;
		}
		
		//是否有助战引导剧情
		for(int i=0;i<_taskDatas.Length;i++)
		{
			if(_taskDatas[i].GuideId==12021)
			{
				FakeSupport();
				break;
			}
		}
		
	}
	
	/// <summary>
	/// For example, "1,2,100,12001;2,1,101,12011" gives two entries. A null or empty string gives
	/// null rather than an empty array.
	/// </summary>
	private BattleTaskData[] DecodeBattleTask(string sourceStr)
	{
		if(sourceStr==null||sourceStr.Equals(string.Empty))
		{
			return null;
		}
		string[] datas=sourceStr.Split(';');
		BattleTaskData[] btds=new BattleTaskData[datas.Length];
		for(int i=0;i<datas.Length;i++)
		{
			btds[i]=new BattleTaskData(datas[i]);
		}
		return btds;
	}
	
	/// <summary>
	/// Only the first entry whose part and section both match is shown. For partIndex 1 and section
	/// 2, "1,2,100,12001" matches.
	/// </summary>
	public void ShowTask(int partIndex,int section)
	{
		if(_taskDatas==null)
		{
			return;
		}
		
		
		for(int i=0;i<_taskDatas.Length;i++)
		{
			BattleTaskData btd=_taskDatas[i];
			bool result=btd.Check(partIndex,section);
			if(result)
			{
				// The handler removes itself on the first chatEndNotify, so it fires once per
				// shown task.
				_channel.AddDataListener("chatEndNotify",WaveStartChatEndHandler);
				object pos=GetGuidPos(btd);
				_channel.Notify("chat_play_notify",new object[]{TaskChatEvent.ing,btd.DramaId,btd.GuideId,pos});
				_currentTask=btd;
				Combatant role=_channel.PostCommand(BattleFieldCommandConst.GET_ACTIVE_ROLE,new object[0]) as Combatant;		
				role.roleProxy.roleEventManager.AddListener(RoleEventHandler);
				
				//助战剧情
				if(_currentTask.GuideId==12021)
				{
					_channel.PostCommand("SetSupportDisplay",new object[]{true});
				}
				
				break;
			}
		}
		
	}
	
	/// <summary>
	/// Reacts only to three pairs: shoot under guide 12001, castSkill from gun slot 2 under 12011,
	/// and castSkill from gun slot 5 under 12021. Every other event is ignored.
	/// </summary>
	private void RoleEventHandler(RoleEvent e)
	{
		if(e.Name.Equals("shoot")&&_currentTask.GuideId==12001)
		{
			_channel.Notify("openModuleEnd",new object[0]);
			_channel.PostCommand("pauseMonsterAI",new object[]{false});
		}
		else if(e.Name.Equals("castSkill"))
		{
			if(e.Role.CurrentSkill.GunSlot==2&&_currentTask.GuideId==12011)
			{
				_channel.Notify("openModuleEnd",new object[0]);
				_channel.PostCommand("pauseMonsterAI",new object[]{false});
			}
			if(e.Role.CurrentSkill.GunSlot==5&&_currentTask.GuideId==12021)
			{
				_channel.Notify("openModuleEnd",new object[0]);
				_channel.PostCommand("pauseMonsterAI",new object[]{false});
				
				BattleFieldBusinessObject bb=(BattleFieldBusinessObject)_channel.PostCommand("getBusiness",new object[]{"battleField"});
				// Clears the flag that FakeSupport set when guide 12021 was found.
				bb.IsFakeSupport=false;
			}
		}
		
	}
	
	private object WaveStartChatEndHandler(params object[] values)
	{
		_channel.RemoveDataListener("chatEndNotify",WaveStartChatEndHandler);
		return null;
	}
	
	/// <summary>
	/// Maps guide ids to button indices 12001→0, 12011→2 and 12021→4. It turns that screen position
	/// into a world point using the camera under "UI Root". Other ids return null.
	/// </summary>
	private object GetGuidPos(BattleTaskData task)
	{
		object pos=null;
		
		Vector3 position=Vector3.zero;
		if(task.GuideId==12001)
		{
			position=(Vector3)_channel.PostCommand("getButtonScreenPosition",new object[]{0});
		}
		else if(task.GuideId==12011)
		{
			position=(Vector3)_channel.PostCommand("getButtonScreenPosition",new object[]{2});	
		}
		else if(task.GuideId==12021)
		{
			position=(Vector3)_channel.PostCommand("getButtonScreenPosition",new object[]{4});	
		}
		else
		{
			return pos;
		}
		
		GameObject ui=GameObject.Find("UI Root");
		Camera c=ui.transform.FindChild("Camera").gameObject.camera;
		position=c.ScreenToWorldPoint(position);
		
		pos=position;
		return pos;
	}
	
	private void FakeSupport()
	{
		BattleFieldBusinessObject bb=(BattleFieldBusinessObject)_channel.PostCommand("getBusiness",new object[]{"battleField"});
		
		bb.SupportId=101;
		bb.IsFakeSupport=true;
	}
	
	void OnDestroy()
	{
	}
}

public class BattleTaskData
{
	public const int PART_START=1;
	public const int PART_END=2;
	
	private string _sourceString;
	private int _enemyPart;
	private int _section;
	private int _dramaId;
	private int _guideId;
	
	/// <summary>
	/// Expects four comma-separated integers in the order enemy part, section, drama id, guide id.
	/// </summary>
	public BattleTaskData (string sourceStr)
	{
		_sourceString=sourceStr;
		string[] datas=sourceStr.Split(',');
		_enemyPart=Convert.ToInt32(datas[0]);
		_section=Convert.ToInt32(datas[1]);
		_dramaId=Convert.ToInt32(datas[2]);
		_guideId=Convert.ToInt32(datas[3]);
	}
	
	public int EnemyPart{
		get{
			return _enemyPart;
		}
	}
	
	public int Section{
		get{
			return _section;
		}
	}
	
	
	public int DramaId{
		get{
			return _dramaId;
		}
	}
	
	public int GuideId{
		get{
			return _guideId;
		}
	}
	
	/// <summary>
	/// True only when both the part and the section equal this entry's values.
	/// </summary>
	public bool Check(int partIndex,int sectionIndex)
	{
		if(partIndex==_enemyPart&&sectionIndex==_section)
		{
			return true;
		}
		return false;
	}
	
}
