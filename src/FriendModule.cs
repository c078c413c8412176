using UnityEngine;

/// <summary>
/// The friend tab: the friend panel (UIFriend) with the friends and the requests of the friend
/// business object, redrawn when a reply changes the friends (friendsNotify).
/// </summary>
public class FriendModule : BaseModule
{
    private UIFriend _uiFriend;

    public FriendModule(CommandChannel c) : base(c)
    {
        StartPreLoad(new string[] { "FriendPanel", "FriendItem", "ShowFriendView" });
    }

    public override void Init()
    {
        // Like the other tabs, it clears the last tab's Live2D models and sets its background.
        channel.PostCommand("removeAllLive2D");
        channel.Notify("backGroundChanger", "bg_main");
        AddChild("FriendPanel", ViewLoadComplete, LayerType.LAYER_UI);
    }

    private void ViewLoadComplete(GameObject obj)
    {
        _uiFriend = obj.GetComponent<UIFriend>();
        _uiFriend.friendBusinessObject = channel.PostCommand("getBusiness", "friend") as FriendBusinessObject;
        _uiFriend.gameUserBusinessObject = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        _uiFriend.channel = channel;
        _uiFriend.InitView();
        channel.AddDataListener("friendsNotify", OnFriendsChange);
    }

    private object OnFriendsChange(object[] values)
    {
        _uiFriend.RefreshList();
        return null;
    }

    public override void Destroy()
    {
        channel.RemoveDataListener("friendsNotify", OnFriendsChange);
        if (_uiFriend != null)
        {
            NGUITools.Destroy(_uiFriend.gameObject);
            _uiFriend = null;
        }
    }
}
