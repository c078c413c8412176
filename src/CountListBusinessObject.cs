/*
 * Keeps counter records in a dictionary keyed by ID. InitBusinessObject inserts records directly
 * and overwrites any with the same ID. RefreshBusinessObject applies each update: a positive ID
 * replaces the entry, a negative ID removes the entry for its absolute value, and zero is ignored.
 * It then raises countlist_notify once.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// 计数系统业务逻辑类
/// </summary>
public class CountListBusinessObject : BaseBusinessObject
{
    //指令管道
    private CommandChannel _channel;

    private Dictionary<int, ProtoUserCount> _countList;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="channel">指令管道</param>
    public CountListBusinessObject(CommandChannel channel)
    {
        this._channel = channel;
        this._countList = new Dictionary<int, ProtoUserCount>();
    }

    public void AddCountToList(ProtoUserCount countData)
    {
        // Uses indexer assignment, so a duplicate ID overwrites the earlier record instead of
        // throwing.
        this._countList[countData.id] = countData;
    }
    public ProtoUserCount GetCountByID(int countID)
    {
        if (this._countList.ContainsKey(countID))
        {
            return this._countList[countID];
        }
        return null;
    }

    /// <summary>
    /// 数量(计数)
    /// </summary>
    public int countCount
    {
        get { return _countList.Count; }
    }
    public void ClearList()
    {
        _countList.Clear();
    }

    public void RefreshCountList(ProtoUserCount count)
    {
        int counttID = count.id; 
        if (counttID > 0)
        {
            //移除已有的计数
            if (_countList.ContainsKey(counttID))
            {
                _countList.Remove(counttID);
            }
            this.AddCountToList(count);

        }
        else if (counttID < 0)
        {
            //移除已有的计数
            if (_countList.ContainsKey(Mathf.Abs(counttID)))
            {
                // For example, an update carrying ID -5 removes counter 5; an absent counter
                // leaves the dictionary unchanged.
                _countList.Remove(Mathf.Abs(counttID));
            }
        }
    }

    /// <summary>
    /// 初始化业务对象
    /// </summary>
    public void InitBusinessObject(List<ProtoUserCount> counts)
    {
        int countsCount = counts.Count;

        for (int i = 0; i < countsCount; i++)
        {
            ProtoUserCount count = counts[i];
            AddCountToList(count);
        }
    }

    /// <summary>
    /// 刷新业务对象
    /// </summary>
    public void RefreshBusinessObject(List<ProtoUserCount> counts)
    {
        int lCountCount = counts.Count;

        for (int i = 0; i < lCountCount; i++)
        {
            ProtoUserCount lCount = counts[i];
            RefreshCountList(lCount);
        }

        // Sent once after all updates in the batch have been applied.
        _channel.Notify("countlist_notify");
    }

    public override void ClearBusinessObject()
    {
        _countList.Clear();
    }
}
