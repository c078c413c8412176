/*
 * Shows a popup with four speed-up options for a duty, each priced from a system-data entry, plus
 * the number of speed-ups left today. A click compares the price with the player's crystals, then
 * either shows an alert or sends a finish request. The "finish_duty" notice runs the callback
 * given to SetChannel and closes the popup. SetChannel must run before Start, because Start uses
 * the channel at once.
 */
using System;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class FastDutyMono : BaseMono
{

    CommandChannel channel;
   
    private GameObject btn_fast1;
    private UILabel lbl_fastCost1;
    private GameObject btn_fast2;
    private UILabel lbl_fastCost2;
    private GameObject btn_fast3;
    private UILabel lbl_fastCost3;
    private GameObject btn_fast4;
    private UILabel lbl_fastCost4;

    private UILabel lbl_viplast;

    private GameObject btn_close;

    Action act;

    GameUserBusinessObject gameUserBusiness;


    void Start()
    {
        btn_fast1 = GetChild(self, "btn_fast1");
        lbl_fastCost1 = GetChildComponent<UILabel>(self, "lbl_fastCost1");
        btn_fast2 = GetChild(self, "btn_fast2");
        lbl_fastCost2 = GetChildComponent<UILabel>(self, "lbl_fastCost2");
        btn_fast3 = GetChild(self, "btn_fast3");
        lbl_fastCost3 = GetChildComponent<UILabel>(self, "lbl_fastCost3");
        btn_fast4 = GetChild(self, "btn_fast4");
        lbl_fastCost4 = GetChildComponent<UILabel>(self, "lbl_fastCost4");

        lbl_viplast = GetChildComponent<UILabel>(self, "lbl_viplast");

        btn_close = GetChild(self, "btn_close");

        // Prices come from entries 11 to 14 of one table. OnClickFastBtn sends the same IDs, so
        // each label matches its charge.
        lbl_fastCost1.text = (channel.PostCommand("getSystemData", 70, 11) as SysconfData).value;
        lbl_fastCost2.text = (channel.PostCommand("getSystemData", 70, 12) as SysconfData).value;
        lbl_fastCost3.text = (channel.PostCommand("getSystemData", 70, 13) as SysconfData).value;
        lbl_fastCost4.text = (channel.PostCommand("getSystemData", 70, 14) as SysconfData).value;

        gameUserBusiness = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;

        CountListBusinessObject countListBO = (CountListBusinessObject)channel.PostCommand("getBusiness", "countList");
        int nowLast = countListBO.GetCountByID(980).num;
        VipData nowVipData = (VipData)channel.PostCommand("getSystemData", 73, gameUserBusiness.gameUserProto.vipLevel + 1);

        // Shows count entry 980 over the limit taken from the VIP table at vipLevel + 1.
        lbl_viplast.text = GameTools.ToLanguage("今日剩余加速次数：")+ nowLast+ "/"+nowVipData.fastDuty;
        channel.AddDataListener("finish_duty", FinishDutyBack);

        UIEventListener.Get(btn_fast1).onClick = OnClickFastBtn;
        UIEventListener.Get(btn_fast2).onClick = OnClickFastBtn;
        UIEventListener.Get(btn_fast3).onClick = OnClickFastBtn;
        UIEventListener.Get(btn_fast4).onClick = OnClickFastBtn;
        UIEventListener.Get(btn_close).onClick = OnClickClose;
    }


    void OnClickFastBtn(GameObject btn)
    {
        // The button name picks the entry; any name other than the first three falls through to
        // 14.
        switch (btn.name)
        {
            case "btn_fast1":
                sysconfID = 11;
                break;
            case "btn_fast2":
                sysconfID = 12;
                break;
            case "btn_fast3":
                sysconfID = 13;
                break;
            default:
                sysconfID = 14;
                break;
        }
        // The price string is parsed as an int, so a non-numeric value throws. A price above the
        // crystal balance shows alert 30007 and sends nothing.
        if(int.Parse((channel.PostCommand("getSystemData", 70,sysconfID) as SysconfData).value)>gameUserBusiness.gameUserProto.crystal)
        {
            Alert.Show(30007, 1, null, null, null, true, "确定", "取消");
            return;
        }
        channel.Net.HTTP_FINISH_DUTY(sysconfID);
    }

    object FinishDutyBack(object[] values)
    {
        // The callback is optional and runs before the popup is destroyed.
        if (act != null)
            act();
        OnClickClose(null);
        return null;
    }

    void OnClickClose(GameObject btn)
    {
        NGUITools.Destroy(gameObject);
    }

    public void SetChannel(CommandChannel _channel,Action _act)
    {
        channel = _channel;
        act = _act;
    }
   
    void OnDestroy()
    {
        // Runs however the popup closes, by button or after a finished duty.
        channel.RemoveDataListener("finish_duty", FinishDutyBack);
    }

    /// <summary>
    /// Last chosen entry, starting at 11; only OnClickFastBtn sets and reads it.
    /// </summary>
    int sysconfID = 11;
}
