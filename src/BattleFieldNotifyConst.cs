/*
 * Holds the notification key strings that BattleFieldController registers as data points.
 */
using UnityEngine;

public class BattleFieldNotifyConst
{
    public const string TEST_NOTIFY = "testNotify";//测试消息
}
