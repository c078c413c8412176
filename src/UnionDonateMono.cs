/*
 * Builds the union donation panel: each existing child of the donation grid becomes one option
 * whose cost and contribution gain come from a pair of system config entries, and clicking it
 * sends a donate request with the option's 1-based index. The remaining-donation counter and union
 * coin label are redrawn on the 'refresh_union_donate_count' event. That redraw also floats the
 * contribution gain remembered from the last clicked option.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// 联盟捐赠UI
/// </summary>
public class UnionDonateMono : BaseMono
{
    private CommandChannel channel;
    private GameUserBusinessObject gameuser;
    private CountListBusinessObject countbusin;
    private VipData vpdata;

    private GameObject btn_closeuniondonate;//关闭button
    private GameObject donategrid;

    private UILabel lbl_playercoin;
    private UILabel lbl_doantechange;

    /// <summary>
    /// Config entry for the most recently clicked option's contribution gain; it is null until the
    /// first click, so the initial refresh shows no floating text.
    /// </summary>
    private SysconfData cfdata;

    // Use this for initialization
    void Start()
    {
        gameuser = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        // VIP data is looked up at vipLevel + 1; example: level 0 reads entry 1. Its donateTime
        // caps the donation counter.
        vpdata = channel.PostCommand("getSystemData", 73, gameuser.gameUserProto.vipLevel + 1) as VipData;
        countbusin = channel.PostCommand("getBusiness", "countList") as CountListBusinessObject;

        btn_closeuniondonate = GetChild(self, "btn_closeuniondonate");
        UIEventListener.Get(btn_closeuniondonate).onClick = CloseUnionDonatePanel;

        donategrid = GetChild(self, "donategrid");
        lbl_playercoin = this.GetChildComponent<UILabel>(self, "lbl_playercoin");
        lbl_doantechange = this.GetChildComponent<UILabel>(self, "lbl_doantechange");

        for (int i = 0; i < donategrid.transform.childCount; i++)
        {
            GameObject tmp = donategrid.transform.GetChild(i).gameObject;
            // Option ids are 1-based in child order: the first child gets 1.
            GetUIData(tmp).data = i + 1;
            // Each option uses two consecutive config keys: i = 0 reads 40 (cost) and 41 (gain), i
            // = 1 reads 42 and 43.
            SysconfData paydatasys = channel.PostCommand("getSystemData", 70, 40 + i * 2) as SysconfData;
            SysconfData contridatasys = channel.PostCommand("getSystemData", 70, 41 + i * 2) as SysconfData;
            string contritex = "union_donate0" + (i + 1);
            channel.PostCommand("setUITexture", this.GetChildComponent<UITexture>(tmp, "tex_donatetype"), contritex);
            this.GetChildComponent<UILabel>(tmp, "lbl_paydonum").text = paydatasys.value;
            this.GetChildComponent<UILabel>(tmp, "lbl_contriget").text = "+" + contridatasys.value;

            UIEventListener.Get(tmp).onClick = DoDonate;
        }

        channel.AddDataListener("refresh_union_donate_count", RefreshChance);
        RefreshChance(null);
    }

    private object RefreshChance(object[] value)
    {
        if (cfdata != null)
        {
            FloatPanelManager.Instance.Show(GameTools.ToLanguage("贡献") + "+" + cfdata.value);
        }
        // Example: donateTime 5 with a recorded count of 2 shows '3/5'.
        int currentchance = vpdata.donateTime - countbusin.GetCountByID(981).num;
        lbl_doantechange.text = currentchance + "/" + vpdata.donateTime;

        lbl_playercoin.text = gameuser.gameUserProto.UnionCoin.ToString();

        return null;
    }

    private void DoDonate(GameObject btn)
    {
        int doid = (int)GetUIData(btn).data;
        // Recomputes the gain key from the 1-based id: doid 2 gives 41 + 2 = 43, the same key
        // Start showed for that option.
        cfdata = channel.PostCommand("getSystemData", 70, 41 + (doid - 1) * 2) as SysconfData;
        channel.Net.HTTP_DONATE(doid);
    }

    private void CloseUnionDonatePanel(GameObject btn)
    {
        NGUITools.Destroy(gameObject);
    }

    /// <summary>
    /// 指令链接
    /// </summary>
    public void SetChannel(CommandChannel _channel)
    {
        this.channel = _channel;
    }

    private void OnDestroy()
    {
        channel.RemoveDataListener("refresh_union_donate_count", RefreshChance);
    }
}
