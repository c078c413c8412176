/*
 * Static entry points around PlatformSdk. Login stores the user and token it gets back in static
 * fields before it hands on the result. Pay runs an optional create step and then passes the SDK's
 * result on. The reporting methods each send one named event and their arguments to
 * PlatformSdk.Report. The static fields hold the client and resource versions, the server list
 * address and sign-in state that the rest of the game reads.
 */
using System;
using UnityEngine;

/// <summary>
/// The one wrapper of the platform SDK: sign-in, billing and reporting, plus the client's versions
/// and the address of the server list.
/// </summary>
public class SDKMono : MonoBehaviour
{
    public static string sdk = string.Empty;
    /// <summary>
    /// Read from the GAME_SERVER_LIST_URL environment variable when it is set; when the lookup
    /// gives null, the built-in local default is used.
    /// </summary>
    public static string serverRspURL = Environment.GetEnvironmentVariable("GAME_SERVER_LIST_URL") ?? "http://127.0.0.1:8080/serverlist";
    public static string localClientVersion = "1.0.0";
    public static long localSourceVersion = 1;

    public static string deviceID;
    public static string retailID = string.Empty;
    public static string appId = string.Empty;
    public static string cId = string.Empty;
    public static string retailUser;
    public static string token;
    public static string tokenExpire = string.Empty;
    public static string sign = string.Empty;

    public static bool otakuLogin = false;
    public static bool loginMask = true;
    public static bool payMask = false;
    public static bool amountx100 = false;
    public static int areaversion = 0;

    public static void Login(Action<bool> callback)
    {
        PlatformSdk.Login((success, user, userToken) =>
        {
            // retailUser and token are overwritten with whatever the SDK returns, whether or not
            // the sign-in succeeded, and they are set before callback runs so the callback can
            // read them.
            retailUser = user;
            token = userToken;
            callback(success);
        });
    }

    public static void Pay(int id, string rechargeID, int cost, int goodsNum, string goodsName, string rechargeName,
        int level, int vipLevel, Action createCallback, Action<bool> payCallback)
    {
        // The create step runs synchronously before the SDK purchase starts. Only rechargeID and
        // cost reach the SDK; the other arguments go no further.
        if (createCallback != null)
        {
            createCallback();
        }
        PlatformSdk.Pay(rechargeID, cost, success =>
        {
            if (payCallback != null)
            {
                payCallback(success);
            }
        });
    }

    public static void Pay3Part(int level, int vipLevel)
    {
        PlatformSdk.Pay(string.Empty, 0, success => { });
    }

    public static void SetServer(int id, string name)
    {
        PlatformSdk.Report("setServer", id, name);
    }

    public static void LoginServer(int uid, int adSwitch)
    {
        PlatformSdk.Report("loginServer", uid, adSwitch);
    }

    public static void QueryInfo(string nickName, int crystal, int level, int vipLevel)
    {
        PlatformSdk.Report("queryInfo", nickName, crystal, level, vipLevel);
    }

    public static void CreateRole(string nickName, int level, int vipLevel)
    {
        PlatformSdk.Report("createRole", nickName, level, vipLevel);
    }

    public static void LevelUp(int level, int vipLevel)
    {
        PlatformSdk.Report("levelUp", level, vipLevel);
    }

    public static void ConfirmUpdateGame()
    {
        PlatformSdk.Report("updateGame");
    }

    public static void ConfirmUpdateResources()
    {
        PlatformSdk.Report("updateResources");
    }
}
