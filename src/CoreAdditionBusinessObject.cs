/*
 * Holds the player's core bonus record, replacing it wholesale when a new one arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// 核心加成系统业务逻辑类
/// </summary>
public class CoreAdditionBusinessObject : BaseBusinessObject
{
    //指令管道
    private CommandChannel _channel;

    //玩家核心加成
    private ProtoUserCore _coreAddition;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="channnel">指令管道</param>
    public CoreAdditionBusinessObject(CommandChannel channnel)
    {
        this._channel = channnel;
        this._coreAddition = new ProtoUserCore();
    }

    /// <summary>
    /// 玩家核心加成
    /// </summary>
    public ProtoUserCore coreAddition
    {
        get { return this._coreAddition; }
        set { this._coreAddition = value; }
    }

    public List<int> GetAttackDefenseHPCount()
    {
        List<int> list = null;
        return list;
    }

    public void ChangeBusinessObject(ProtoUserCore coreAddition)
    {
        // Replaces the stored reference first, so listeners handling coreaddition_notify read the
        // new record.
        _coreAddition = coreAddition;

        //添加"核心加成信息更新"消息
        this._channel.Notify("coreaddition_notify");
    }

    public override void ClearBusinessObject()
    {
    }
}
