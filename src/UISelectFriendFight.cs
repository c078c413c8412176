/*
 * Fills a grid with one FriendItem per entry in the given friend dictionary and sets each with the
 * channel, the selection callback and panelType 2. It then lays out the grid, binds the close
 * button and notifies "openModuleEnd". Closing calls the closeSelectFriendFight callback.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class UISelectFriendFight : BaseMono
{
    public GameObject SelectFriendGridList;
    public GameObject CloseBtn;
    private CommandChannel _channel;
    /// <summary>
    /// Reassigned for every item, so after Init it refers to the last one configured.
    /// </summary>
    private UIFriendItem _uiFriendItem;
    private System.Action<int>  _notifySelectBattleFriend;
    /// <summary>
    /// Must be assigned through closeSelectFriendFight before the close button is clicked, since
    /// OnClickCloseBtn calls it directly.
    /// </summary>
    private Action _closeSelectFriendFight;
    public void Init(Dictionary<int, ProtoUserFriend> employsList, CommandChannel channel,System.Action<int>  notifySelectBattleFriend)
    {
        _channel = channel;
        _notifySelectBattleFriend = notifySelectBattleFriend;
        GameObject childobj;
        foreach (int i in employsList.Keys)
        {
            childobj = this.AddChild(SelectFriendGridList, "FriendItem");
            this.InitEachEmployItem(employsList[i], childobj);
        }
        SelectFriendGridList.GetComponent<UIGrid>().Reposition();
        UIEventListener.Get(CloseBtn).onClick = OnClickCloseBtn;
       
        // Sent only after all items are built and the grid is laid out.
        _channel.Notify("openModuleEnd");
    }
	//关闭预览面板
    void OnClickCloseBtn(GameObject obj)
    {
        SoundManager.PlaySound(4115);
         
        _closeSelectFriendFight();
    }
	//初始化伙伴列表单个项
    void InitEachEmployItem(ProtoUserFriend data, GameObject item)
    {
        _uiFriendItem = item.GetComponent<UIFriendItem>();
        _uiFriendItem.protoUserFriend = data;
        _uiFriendItem.panelType = 2;
        _uiFriendItem.channel = _channel;
        _uiFriendItem.notifySelectBattleFriend = _notifySelectBattleFriend;
        // Fields are assigned before Init so the item starts with its data and callback in place.
        _uiFriendItem.Init();

    }
    public Action closeSelectFriendFight
    {
        get { return _closeSelectFriendFight; }
        set { _closeSelectFriendFight = value; }
    }
}
