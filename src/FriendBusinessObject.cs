/*
 * Tracks the player's friend records keyed by friend ID, plus two derived views: accepted friends
 * (status Friend) and pending ones (the enum's default value). Records with any other status
 * appear only in the main dictionary. InitBusinessObject sorts each record into the views as it is
 * added. RefreshBusinessObject applies each update, with a positive ID replacing and a negative ID
 * removing, rebuilds both views after every update, then raises friendsNotify once.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// 好友系统业务逻辑类
/// </summary>
public class FriendBusinessObject : BaseBusinessObject
{
    //指令管道
    private CommandChannel _channel;

    //好友组列
    private Dictionary<int, ProtoUserFriend> _friendsList;

    private Dictionary<int, ProtoUserFriend> _normalFriends;

    private Dictionary<int, ProtoUserFriend> _waitingFriends;

    public List<ProtoPrivateLetter> privateLetters;

    private bool _isRefreshData;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="channel">指令管道</param>
    public FriendBusinessObject(CommandChannel channel)
    {
        this._channel = channel;
        this._friendsList = new Dictionary<int, ProtoUserFriend>();
        this._normalFriends = new Dictionary<int, ProtoUserFriend>();
        this._waitingFriends = new Dictionary<int, ProtoUserFriend>();
    }

    public void AddFriendToList(ProtoUserFriend friendData)
    {
        this._friendsList[friendData.friendID] = friendData;
        ProtoFriendStatus status = friendData.status;
        // The views are filled here only while _isRefreshData is false; the refresh path rebuilds
        // them regardless through DistinguishFriends.
        if (!this._isRefreshData)
        {
            if (status == ProtoFriendStatus.Friend)
            {
                this._normalFriends[friendData.friendID] = friendData;
            }
            else if (status == default(ProtoFriendStatus))
            {
                this._waitingFriends[friendData.friendID] = friendData;
            }
        }
    }

    public ProtoUserFriend GetFriendById(int friendID)
    {
        if (_friendsList.ContainsKey(friendID))
        {
            return this._friendsList[friendID];
        }
        return null;
    }


    public List<int> GetFriendIDs()
    {
        return new List<int>(_friendsList.Keys);
    }

    public void RefreshFriendList(ProtoUserFriend friend)
    {
        int friendID = friend.friendID;
        if (friendID > 0)
        {
            //移除已有的好友
            if (_friendsList.ContainsKey(friendID))
            {
                _friendsList.Remove(friendID);
            }
            this.AddFriendToList(friend);
        }
        else if (friendID < 0)
        {
            //移除已有的好友
            if (_friendsList.ContainsKey(Mathf.Abs(friendID)))
            {
                // For example, -8 removes friend 8 from the main dictionary, and the views lose it
                // in the rebuild below.
                _friendsList.Remove(Mathf.Abs(friendID));
            }
        }
        // Runs for every update, including zero IDs, so afterwards both views match the main
        // dictionary.
        this.DistinguishFriends();
    }

    private void DistinguishFriends()
    {
        // Both views are emptied first so that removed friends, or friends whose status changed,
        // do not linger in the wrong view.
        this._normalFriends.Clear();
        this._waitingFriends.Clear();
        foreach (int i in this._friendsList.Keys)
        {
            ProtoUserFriend lFriend = this._friendsList[i];
            if (lFriend.status == ProtoFriendStatus.Friend)
            {
                this._normalFriends[lFriend.friendID] = lFriend;
            }
            else if (lFriend.status == default(ProtoFriendStatus))
            {
                this._waitingFriends[lFriend.friendID] = lFriend;
            }
        }
    }

    /// <summary>
    /// 初始化业务对象
    /// </summary>
    public void InitBusinessObject(List<ProtoUserFriend> userFriendDatas)
    {
        int friendsCount = userFriendDatas.Count;

        for (int i = 0; i < friendsCount; i++)
        {
            ProtoUserFriend friend = userFriendDatas[i];
            AddFriendToList(friend);
        }
    }

    /// <summary>
    /// 刷新业务对象
    /// </summary>
    public void RefreshBusinessObject(List<ProtoUserFriend> userFriendDatas)
    {
        int lFriendCount = userFriendDatas.Count;

        for (int i = 0; i < lFriendCount; i++)
        {
            ProtoUserFriend lFriend = userFriendDatas[i];
            RefreshFriendList(lFriend);
        }

        _channel.Notify("friendsNotify");
    }

    /// <summary>
    /// 正常好友列表
    /// </summary>
    public Dictionary<int, ProtoUserFriend> normalFriends
    {
        get { return _normalFriends; }
    }

    /// <summary>
    /// 待通过好友列表
    /// </summary>
    public Dictionary<int, ProtoUserFriend> waitingFriends
    {
        get { return _waitingFriends; }
    }

    public override void ClearBusinessObject()
    {
        // All three dictionaries are emptied together, so the views never hold friends missing
        // from the main dictionary.
        this._friendsList.Clear();
        this._normalFriends.Clear();
        this._waitingFriends.Clear();
    }

}
