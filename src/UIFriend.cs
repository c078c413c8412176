/*
 * Runs the friend window's MyFriend, AddFriend and CheckFriend tabs and lists friends as
 * UIFriendItem entries. The owner must set channel, friendBusinessObject and
 * gameUserBusinessObject before InitView, which registers the friendInfoBack listener, opens the
 * first tab and calls RefreshList. Tab clicks switch panels and rebuild the visible list. The
 * apply button sends an ID search whose reply opens the friend confirm module, and OnDestroy drops
 * the listener.
 */
using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using Mono;
using UnityEngine;

public class UIFriend : BaseMono
{
	public List<GameObject> ButtonBarBtns;

	public UIPanel MyFriend;

	public UIPanel AddFriend;

	public UIPanel CheckFriend;

	public GameObject MyFriendGridList;

	public GameObject CheckFriendGridList;

	public UIInput InputTxt;

	public UILabel MyID;

	public GameObject BtnApply;

	private GameObject _oldClickBtn;

	private FriendBusinessObject _friendBusinessObject;

	private GameUserBusinessObject _gameUserBusinessObject;

	private Dictionary<int, ProtoUserFriend> _normalFriends;

	private Dictionary<int, ProtoUserFriend> _waitingFriends;

	private UIFriendItem _uiFriendItem;

	private CommandChannel _channel;

	public void Start()
	{
		int i = 0;
		for (int count = ButtonBarBtns.Count; i < count; i++)
		{
			UIEventListener.Get(ButtonBarBtns[i]).onClick = OnClickButtonBar;
		}
		// The first tab button starts as the highlighted one, so the first click on another tab
		// resets its sprite.
		_oldClickBtn = ButtonBarBtns[0];
		UIEventListener.Get(BtnApply).onClick = OnClickButtonApply;
	}

	public void InitView()
	{
        _channel.AddDataListener("friendInfoBack", FriendInfoBack);

		MyFriend.gameObject.SetActive(true);
		AddFriend.gameObject.SetActive(false);
		CheckFriend.gameObject.SetActive(false);
		// Shows the player's own ID.
		MyID.text = this._gameUserBusinessObject.userId + string.Empty;
		RefreshList();
	}

	public void RefreshList()
	{
		List<Transform> list;
        // 强制刷新时候，需要清空列表（好友列表 或者 待确认列表）
		if (MyFriendGridList.transform.parent.parent.gameObject.activeSelf)
		{
			list = MyFriendGridList.GetComponent<UIGrid>().GetChildList();
			for (int i = 0; i < list.Count; i++)
			{
				MyFriendGridList.GetComponent<UIGrid>().RemoveChild(list[i]);
				NGUITools.Destroy(list[i]);
			}
		}
		if (CheckFriendGridList.transform.parent.parent.gameObject.activeSelf)
		{
			list = CheckFriendGridList.GetComponent<UIGrid>().GetChildList();
			for (int i = 0; i < list.Count; i++)
			{
				CheckFriendGridList.GetComponent<UIGrid>().RemoveChild(list[i]);
				NGUITools.Destroy(list[i]);
			}
		}
        // 根据当前激活的列表（好友列表 或者 待确认列表）更新界面
		if (MyFriendGridList.transform.parent.parent.gameObject.activeSelf)
		{
            // Entries are created fresh from the business object's current maps on every refresh.
            _normalFriends = _friendBusinessObject.normalFriends;

			if (_normalFriends.Count >= 0)
			{
                foreach (int i in _normalFriends.Keys)
				{
					GameObject item = AddChild(MyFriendGridList, "FriendItem");
					InitEachNormalFriendItem(_normalFriends[i], item);
				}
				MyFriendGridList.GetComponent<UIGrid>().Reposition();
			}
		}
		if (CheckFriendGridList.transform.parent.parent.gameObject.activeSelf)
		{
            _waitingFriends = _friendBusinessObject.waitingFriends;

			if (_waitingFriends.Count >= 0)
			{
                foreach (int i in _waitingFriends.Keys)
				{
					GameObject item = AddChild(CheckFriendGridList, "FriendItem");
					InitEachCheckFriendItem(_waitingFriends[i], item);
				}
				CheckFriendGridList.GetComponent<UIGrid>().Reposition();
			}
		}
	}
    /// <summary>
    /// 初始化好友列表中每一个item显示的数据
    /// </summary>
    /// <param name="data">数据源</param>
    /// <param name="item">界面项</param>
	private void InitEachNormalFriendItem(ProtoUserFriend data, GameObject item)
	{
		// panelType 0 marks a friend entry and 1 a pending one; the item also gets the channel
		// before Init. _uiFriendItem only keeps the last item configured.
		_uiFriendItem = item.GetComponent<UIFriendItem>();
		_uiFriendItem.protoUserFriend = data;
		_uiFriendItem.panelType = 0;
		_uiFriendItem.channel = _channel;
		_uiFriendItem.Init();
	}
    /// <summary>
    /// 初始化待通过列表中每一个item显示的数据
    /// </summary>
    /// <param name="data">数据源</param>
    /// <param name="item">界面项</param>
	private void InitEachCheckFriendItem(ProtoUserFriend data, GameObject item)
	{
		_uiFriendItem = item.GetComponent<UIFriendItem>();
		_uiFriendItem.protoUserFriend = data;
		_uiFriendItem.panelType = 1;
		_uiFriendItem.channel = _channel;
		_uiFriendItem.Init();
	}

    /// <summary>
    /// 好友tab切换
    /// </summary>
    /// <param name="obj"></param>
	private void OnClickButtonBar(GameObject obj)
	{
        SoundManager.PlaySound(4132);
		obj.GetComponent<UISprite>().spriteName = "btn_label_friends2";
		// Only the previous button loses its highlight, so clicking the current tab again keeps it
		// lit.
		if ((bool)_oldClickBtn && _oldClickBtn != obj)
		{
			_oldClickBtn.GetComponent<UISprite>().spriteName = "btn_label_friends1";
		}
		_oldClickBtn = obj;
		// The index follows ButtonBarBtns order: 0 shows MyFriend, 1 AddFriend and 2 CheckFriend.
		// Any other index leaves the panels as they are but still refreshes.
		int num = ButtonBarBtns.IndexOf(obj);
		switch (num)
		{
		case 0:
			MyFriend.gameObject.SetActive(true);
			AddFriend.gameObject.SetActive(false);
			CheckFriend.gameObject.SetActive(false);
			break;
		case 1:
			MyFriend.gameObject.SetActive(false);
			AddFriend.gameObject.SetActive(true);
			CheckFriend.gameObject.SetActive(false);
			break;
		case 2:
			MyFriend.gameObject.SetActive(false);
			AddFriend.gameObject.SetActive(false);
			CheckFriend.gameObject.SetActive(true);
			break;
		}
		RefreshList();
	}

    /// <summary>
    /// 输入ID搜索好友
    /// </summary>
    /// <param name="obj"></param>
	private void OnClickButtonApply(GameObject obj)
	{
        SoundManager.PlaySound(4132);
		// An empty or non-numeric input and the player's own ID are refused before any request is made.
		int inputId;
		if (InputTxt.value == string.Empty || InputTxt.value == null || !int.TryParse(InputTxt.value, out inputId))
		{
			Alert.Show(60037, 1, null, null, null, true, "确定", "取消");
		}
		else if (inputId == _gameUserBusinessObject.userId)
		{
			Alert.Show(60038, 1, null, null, null, true, "确定", "取消");
		}
		else
		{
			// The raw input text is sent, not the parsed number.
			_channel.Net.HTTP_GET_FRIENDINFO(InputTxt.value);
		}
	}

	private object FriendInfoBack(object[] values)
	{
        // Sets the confirm module's static mode to a search result before asking for that module
        // to be added.
        FriendConfirmModule.MODULETYPE = ShowFriendConfirmModuleType.SEARCHFRIEND;
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_FRIENDCONFIRM);
		return null;
	}

	public FriendBusinessObject friendBusinessObject
	{
		get
		{
			return _friendBusinessObject;
		}
		set
		{
			_friendBusinessObject = value;
		}
	}

	public GameUserBusinessObject gameUserBusinessObject
	{
		get
		{
			return _gameUserBusinessObject;
		}
		set
		{
			_gameUserBusinessObject = value;
		}
	}

	public CommandChannel channel
	{
		get
		{
			return _channel;
		}
		set
		{
			_channel = value;
		}
	}

	private void OnDestroy()
	{
		// Removes the listener added in InitView.
		_channel.RemoveDataListener("friendInfoBack", FriendInfoBack);
	}
}
