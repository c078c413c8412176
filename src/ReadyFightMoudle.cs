/*
 * Controls the screen shown before a battle and an optional friend-support picker over it. The
 * constructor fetches the employ business object and preloads four prefabs. Init switches the
 * background and creates readyPanel, whose completion handler attaches ReadyFightMono bound to
 * this module. OpenSelectFriendFight and CloseSelectFriendFight form a pair guarded by
 * isShowFriend, and Destroy removes both panels.
 */
using UnityEngine;
using System;
using RalriBex.ArmorGirl.Protocol;
/// <summary>
/// 创建出征选择页面
/// 创建出征使用女友选择
/// </summary>
public class ReadyFightMoudle:BaseModule
{
	private GameObject readyFightPanel;
	private EmployBusinessObject _employBusinessObject ;
	public ReadyFightMoudle(CommandChannel c):base(c) {
		
		_employBusinessObject = (EmployBusinessObject) (channel.PostCommand ("getBusiness", new object[] {"employ"}));
		
		StartPreLoad (new string[] {
			"readyPanel",
			"SelectFriendFight",
			"showSupportItem",
			"FriendItem"
		});
		
	}
	
	public override void Destroy ()
	{
		NGUITools.Destroy(readyFightPanel);
		readyFightPanel = null;

		CloseSelectFriendFight();
	}
	
	public override void Init() 
	{
		channel.Notify("backGroundChanger",new object[1]{"bg_battle"});
		AddChild("readyPanel",UIInstComplete,LayerType.LAYER_UI);
	}
	
	
	
	private void UIInstComplete(GameObject obj)
	{
		//关闭向导
		GuideModule.EnableGuideModule = false;
		readyFightPanel = obj;
		ReadyFightMono readyfightMono = readyFightPanel.AddComponent<ReadyFightMono>();
		readyfightMono.SetChannel(channel,this);
		
	}

	/// <summary>
	/// Stays false from an open request until CloseSelectFriendFight runs, so repeated opens while
	/// the prefab loads or is shown create no second picker.
	/// </summary>
	bool isShowFriend = true;
	Action<int> notifySelectBattleFriend;
	private GameObject selectFriendFight;//选择好友出战版面

	public void OpenSelectFriendFight(Action<int> _notifySelectBattleFriend)
	{
		if(isShowFriend)
		{
			isShowFriend = false;
			notifySelectBattleFriend = _notifySelectBattleFriend;
			AddChild("SelectFriendFight",SelectInstComplete,LayerType.LAYER_UI);
		}

	}

	private void SelectInstComplete(GameObject obj)
	{
		selectFriendFight = obj;
		UISelectFriendFight selectFriend = selectFriendFight.GetComponent<UISelectFriendFight>();
		// The picker calls back into this module to close, which also resets isShowFriend.
		selectFriend.closeSelectFriendFight = CloseSelectFriendFight;
		selectFriend.Init(_employBusinessObject.employsList,channel,notifySelectBattleFriend);
	}

	public void CloseSelectFriendFight()
	{
		if(selectFriendFight != null)
		{
			_channel.Notify("openModuleEnd");
			NGUITools.Destroy(selectFriendFight);
			selectFriendFight = null;
		}
		isShowFriend = true;
	}
}
