/*
 * Preloads the sign-in prefabs, then fills the panel with this month's reward rows sorted by day
 * and the current sign-in count. Pressing sign only sends the request. The new count comes back
 * through the "countlist_notify" listener added in Init, which updates the panel and raises the
 * home badge event. Destroy removes that listener and announces the close.
 */
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// The daily sign-in: this month's Loginaward rows by day against the sign-in count (count 905,
/// the days signed this month). Signing sends "get_signreward"; its reply refreshes the counts,
/// and the view and the home screen's badge ("show_new_sign_in") follow.
/// </summary>
public class SignInModule : BaseModule
{
    private UISignIn _uiSignIn;
    private CountListBusinessObject _countListBusinessObject;

    public SignInModule(CommandChannel c) : base(c)
    {
        _countListBusinessObject = (CountListBusinessObject)channel.PostCommand("getBusiness", "countList");
        StartPreLoad(new string[] { "SignIn", "goodsItem" });
    }

    public override void Init()
    {
        channel.AddDataListener("countlist_notify", OnCountChange);
        AddChild("SignIn", ViewLoadComplete, LayerType.LAYER_UI);
    }

    private void ViewLoadComplete(GameObject obj)
    {
        _uiSignIn = obj.GetComponent<UISignIn>();
        // Rows are matched on month alone, using GameState's corrected current time. For example,
        // in March every row with month 3 is kept and then put in day order.
        int month = GameState.GetNowCorrectDateTime().Month;
        List<LoginawardData> rows = new List<LoginawardData>();
        foreach (LoginawardData data in ((Dictionary<int, LoginawardData>)channel.PostCommand("getSystemDataList", 35)).Values)
        {
            if (data.month == month)
            {
                rows.Add(data);
            }
        }
        rows.Sort(delegate(LoginawardData a, LoginawardData b) { return a.day.CompareTo(b.day); });
        _uiSignIn.InitView(channel, rows);
        _uiSignIn.SetSignCount(GetSignCount());
        _uiSignIn.onSignClick = OnSignEvt;
        _uiSignIn.onCloseClick = OnCloseEvt;
    }

    private int GetSignCount()
    {
        // When there is no record for count 905, 0 is shown, as for a month with nothing signed
        // yet.
        ProtoUserCount count = _countListBusinessObject.GetCountByID(905);
        return count != null ? count.num : 0;
    }

    private object OnCountChange(object[] values)
    {
        // Runs on every countlist_notify, whichever count changed, and reads count 905 again each
        // time.
        _uiSignIn.SetSignCount(GetSignCount());
        channel.Notify("show_new_sign_in");
        return null;
    }

    private void OnSignEvt()
    {
        SoundManager.PlaySound(4132);
        RequestDataPack data = new RequestDataPack();
        data.op = "get_signreward";
        channel.PostCommand("sendMessage", data);
    }

    private void OnCloseEvt()
    {
        SoundManager.PlaySound(4115);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_SIGNIN);
    }

    public override void Destroy()
    {
        channel.RemoveDataListener("countlist_notify", OnCountChange);
        channel.Notify("closeModule");
        if (_uiSignIn != null)
        {
            Object.DestroyObject(_uiSignIn.gameObject);
        }
    }
}
