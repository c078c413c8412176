/*
 * Keeps the friends available as battle helpers, keyed by friend ID, along with the currently
 * chosen one. ChangeBusinessObject replaces the whole set, resets the choice to 0 and raises
 * employNotify, and ClearBusinessObject resets the choice to -1. The battle setup treats any value
 * of 0 or below as no helper.
 */
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

/// <summary>
/// 助战系统业务逻辑类
/// </summary>
public class EmployBusinessObject : BaseBusinessObject
{
    //指令管道
    private CommandChannel _channel;

    //可使用的助战好友组列
    private Dictionary<int, ProtoUserFriend> _employsList;

    //当前助战好友组
    int _currentEmployID = -1;


    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="channel">指令管道</param>
    public EmployBusinessObject(CommandChannel channel)
    {
        this._channel = channel;
        this._employsList = new Dictionary<int, ProtoUserFriend>();
    }

    public void AddEmployToList(ProtoUserFriend employData)
    {
        // A duplicate friend ID overwrites the earlier entry.
        this._employsList[employData.friendID] = employData;

    }

    public ProtoUserFriend GetEmployById(int employID)
    {
        if (_employsList.ContainsKey(employID))
        {
            return this._employsList[employID];
        }
        return null;
    }


    public List<int> GetEmployIDs()
    {
        // Returns a new list, so changes to it do not affect the dictionary.
        return new List<int>(_employsList.Keys);
    }

    public Dictionary<int, ProtoUserFriend> employsList
    {
        // Exposes the live dictionary itself, not a copy.
        get { return _employsList; }
    }

    public void ChangeBusinessObject(List<ProtoUserFriend> userEmployDatas)
    {
        this._employsList.Clear();


        this._currentEmployID = 0;
        int employsCount = userEmployDatas.Count;

        for (int i = 0; i < employsCount; i++)
        {
            ProtoUserFriend employ = userEmployDatas[i];
            AddEmployToList(employ);
        }

        //添加"组列信息更新"消息
        _channel.Notify("employNotify");
    }

    /// <summary>
    /// 当前助战好友ID
    /// </summary>
    public int currentEmployID
    {
        get { return _currentEmployID; }
        set { this._currentEmployID = value; }
    }

    public override void ClearBusinessObject()
    {
        this._currentEmployID = -1;
        this._employsList.Clear();
    }

}
