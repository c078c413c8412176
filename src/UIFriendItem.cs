using System;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// One row of the friend lists (FriendItem): the player's head, name and rank. panelType 0 is a
/// friend, whose room (ShowFriendView) the row opens; 1 a request waiting for an answer, which the
/// row accepts (apply_newfriend); 2 a friend offered for battle, whose id the row passes to
/// notifySelectBattleFriend.
/// </summary>
public class UIFriendItem : BaseMono
{
    public CommandChannel channel;

    public int panelType;

    public ProtoUserFriend protoUserFriend;

    public Action<int> notifySelectBattleFriend;

    public void Init()
    {
        channel.PostCommand("setUITexture", GetChildComponent<UITexture>(self, "tex_head"), "Icon_Head_AG0" + protoUserFriend.headiconId);
        GetChildComponent<UILabel>(self, "lbl_name").text = protoUserFriend.nickName;
        GetChildComponent<UILabel>(self, "lbl_rank").text = "Rank." + protoUserFriend.level;
        GetChildComponent<UILabel>(self, "lbl_vip").text = "VIP." + protoUserFriend.VIPLevel;
        UIEventListener.Get(gameObject).onClick = OnClickItem;
    }

    private void OnClickItem(GameObject btn)
    {
        SoundManager.PlaySound(4132);
        if (panelType == 0)
        {
            // The friend view reads the friend from FriendInfo and hides the friend panel while it
            // is open.
            FriendInfo.RRIENDINFO = protoUserFriend;
            GameObject showfriendpanel = AddChild(GameObject.Find("UI Root/Camera/uiLayer"), "ShowFriendView");
            ShowFriendViewMono mono = showfriendpanel.AddComponent<ShowFriendViewMono>();
            // The friend panel is the parent that holds the UIFriend view.
            Transform friendPanel = transform;
            while (friendPanel.GetComponents<UIFriend>().Length == 0)
            {
                friendPanel = friendPanel.parent;
            }
            mono.SetChannel(channel, friendPanel.gameObject);
        }
        else if (panelType == 1)
        {
            channel.Net.HTTP_APPLY_NEWFRIEND(protoUserFriend.friendID);
        }
        else if (panelType == 2)
        {
            notifySelectBattleFriend(protoUserFriend.friendID);
        }
    }
}
