/*
 * Shows a union's join-request screen: the left side shows the notice, minimum level, minimum
 * battle power and auto-accept switch from the union business object, and the right side lists
 * pending applicants with accept and reject buttons. SetChannel must be called before Start, which
 * looks up the business object, wires the buttons and subscribes each half to a data event
 * ('union_apply_left' or 'union_apply_right') so it redraws when the channel pushes one. The
 * auto-accept switch is flipped only in the button's stored data until the save button sends it
 * together with the limits. Accept and reject send the applicant id stored on each row's buttons,
 * and OnDestroy drops both subscriptions.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// 联盟入会申请UI
/// </summary>
public class UnionApplyMono : BaseMono
{
    /// <summary>
    /// Command hub for business lookups, network calls and data events; assigned by SetChannel and
    /// used from Start on, so it must be set before Start runs.
    /// </summary>
    private CommandChannel channel;
    /// <summary>
    /// Union state read on every redraw: unioninfo feeds the left side and unionquestdic the
    /// request rows.
    /// </summary>
    private UnionBusinessObject unionbusin;

    private GameObject btn_closeunionapply;//关闭button
    private GameObject requestgrid;
    private GameObject btn_able;
    private GameObject btn_savelimit;

    private UILabel lbl_uappnotice;
    private UILabel lbl_apllv;
    private UILabel lbl_aplfight;
    private UILabel lbl_able;

    // Use this for initialization
    void Start()
    {
        unionbusin = channel.PostCommand("getBusiness", "union") as UnionBusinessObject;

        lbl_uappnotice = this.GetChildComponent<UILabel>(self, "lbl_uappnotice");
        lbl_apllv = this.GetChildComponent<UILabel>(self, "lbl_apllv");
        lbl_aplfight = this.GetChildComponent<UILabel>(self, "lbl_aplfight");
        lbl_able = this.GetChildComponent<UILabel>(self, "lbl_able");

        btn_closeunionapply = GetChild(self, "btn_closeunionapply");
        requestgrid = GetChild(self, "requestgrid");
        btn_able = GetChild(self, "btn_able");
        btn_savelimit = GetChild(self, "btn_savelimit");

        UIEventListener.Get(btn_savelimit).onClick = SaveAutoLimit;
        UIEventListener.Get(btn_able).onClick = ClickSwitchAuto;
        UIEventListener.Get(btn_closeunionapply).onClick = ClickCloseApply;

        // Subscribing before the first manual draw lets later pushes redraw the same widgets;
        // passing null is fine because neither handler reads its argument.
        channel.AddDataListener("union_apply_left", InitApplyLeft);
        channel.AddDataListener("union_apply_right", InitApplyRight);
        InitApplyLeft(null);
        InitApplyRight(null);
    }

    private object InitApplyLeft(object[] value)
    {
        lbl_uappnotice.text = unionbusin.unioninfo.Notice;
        lbl_apllv.text = unionbusin.unioninfo.LevelLimit.ToString();
        lbl_aplfight.text = unionbusin.unioninfo.BattlePowerLImit.ToString();
        // Both branches store IsAutoAgree in btn_able's UI data, which ClickSwitchAuto and
        // SaveAutoLimit read instead of unioninfo, so each redraw resets any unsaved toggle.
        if(unionbusin.unioninfo.IsAutoAgree)
        {
            GetUIData(btn_able).data = unionbusin.unioninfo.IsAutoAgree;
            btn_able.GetComponent<UISprite>().spriteName = "friend_bgd_greenwig";
            lbl_able.text = GameTools.ToLanguage("已开启");
        }
        else
        {
            GetUIData(btn_able).data = unionbusin.unioninfo.IsAutoAgree;
            btn_able.GetComponent<UISprite>().spriteName = "friend_btn_red";
            lbl_able.text = GameTools.ToLanguage("已关闭");
        }
        return null;
    }

    private object InitApplyRight(object[] value)
    {
        // Rows are rebuilt from scratch on each call: existing grid children are destroyed, then
        // one row is added per entry in unionquestdic.
        while (requestgrid.transform.childCount > 0)
        {
            NGUITools.Destroy(requestgrid.transform.GetChild(0));
        }

        foreach (ProtoUnionMemberInfo info in unionbusin.unionquestdic.Values)
        {
            // Reuses the member row prefab; here the contribution labels are blanked and the job
            // icon hidden, leaving name, last login, id and level.
            GameObject tmp = AddChild(requestgrid, "UnionMemberItem");
            // Example: HeadId 5 gives the texture name 'Icon_Head_AG05'.
            string headicon = "Icon_Head_AG0" + info.HeadId;
            channel.PostCommand("setUITexture", this.GetChildComponent<UITexture>(tmp, "tex_mainheadicon"), headicon);

            this.GetChildComponent<UILabel>(tmp, "lbl_membername").text = info.Name;
            this.GetChildComponent<UILabel>(tmp, "lbl_todaycontri").text = "";
            this.GetChildComponent<UILabel>(tmp, "lbl_allcontri").text = "";
            this.GetChildComponent<UILabel>(tmp, "lbl_lastlogin").text = GameTools.ToLanguage("上次登陆：") + info.LoginTime.Year + "-" + info.LoginTime.Month + "-" + info.LoginTime.Day;
            this.GetChildComponent<UILabel>(tmp, "lbl_memberid").text = GameTools.ToLanguage("ID：") + info.UserId;
            this.GetChildComponent<UILabel>(tmp, "lbl_memberrank").text = GameTools.ToLanguage("RANK：") + info.Level;

            GameObject spr_job = GetChild(tmp, "spr_job");
            spr_job.SetActive(false);

            GameObject topbtn = GetChild(tmp, "spr_topbtn");
            GameObject botbtn = GetChild(tmp, "spr_botbtn");

            UISprite topbtnspr = this.GetChildComponent<UISprite>(tmp, "spr_topbtn");
            UISprite botbtnspr = this.GetChildComponent<UISprite>(tmp, "spr_botbtn");
            UILabel lbl_top = this.GetChildComponent<UILabel>(tmp, "lbl_topbtn");
            UILabel lbl_bot = this.GetChildComponent<UILabel>(tmp, "lbl_botbtn");

            topbtnspr.spriteName = "friend_bgd_greenwig";
            botbtnspr.spriteName = "friend_btn_red";
            lbl_top.text = GameTools.ToLanguage("同意");
            lbl_bot.text = GameTools.ToLanguage("拒绝");

            // Both buttons carry the applicant's UserId so AgreeJoin and RejectJoin can read it
            // back from whichever one was clicked.
            GetUIData(topbtn).data = info.UserId;
            GetUIData(botbtn).data = info.UserId;

            UIEventListener.Get(topbtn).onClick = AgreeJoin;
            UIEventListener.Get(botbtn).onClick = RejectJoin;

        }

        // Lays out the freshly added rows in the grid.
        requestgrid.GetComponent<UIGrid>().Reposition();
        return null;
    }

    private void SaveAutoLimit(GameObject btn)
    {
        // The cast relies on InitApplyLeft having stored a bool on btn_able, which Start does
        // before any click can happen.
        bool isenable = (bool)GetUIData(btn_able).data;

        int apllv = 0;
        int aplfight = 0;

        // The limits are read back from the label text. && short-circuits, so an unparsable level
        // skips parsing the power. Example: level '0' parses but fails the 1..100 range and power
        // 'abc' fails parsing; both show alert 60088 and send nothing.
        if (int.TryParse(lbl_apllv.text, out apllv) && int.TryParse(lbl_aplfight.text, out aplfight))
        {
            if (apllv < 1 || apllv > 100)
            {
                Alert.Show(60088, 1);
                return;
            }
            if (aplfight < 1 || aplfight > 100000000)
            {
                Alert.Show(60088, 1);
                return;
            }
            channel.Net.HTTP_OC_AUTO_AGREE(isenable, apllv, aplfight);
        }
        else
        {
            Alert.Show(60088, 1);
        }
    }

    private void AgreeJoin(GameObject btn)
    {
        // The id was boxed onto this button in InitApplyRight; unioninfo supplies the union id
        // sent with it.
        int userId = (int)GetUIData(btn).data;
        channel.Net.HTTP_AGREE_JOIN(unionbusin.unioninfo.UnionId, userId);
    }

    private void RejectJoin(GameObject btn)
    {
        int userId = (int)GetUIData(btn).data;
        channel.Net.HTTP_REFUSE_JOIN(unionbusin.unioninfo.UnionId, userId);
    }

    private void ClickSwitchAuto(GameObject btn)
    {
        // Only local state changes here, and nothing is sent until SaveAutoLimit. Example: stored
        // true becomes false with the red sprite and the localized 'off' text.
        bool isenable = (bool)GetUIData(btn).data;
        if (!isenable)
        {
            GetUIData(btn_able).data = !isenable;
            btn_able.GetComponent<UISprite>().spriteName = "friend_bgd_greenwig";
            lbl_able.text = GameTools.ToLanguage("已开启");
        }
        else
        {
            GetUIData(btn_able).data = !isenable;
            btn_able.GetComponent<UISprite>().spriteName = "friend_btn_red";
            lbl_able.text = GameTools.ToLanguage("已关闭");
        }
    }

    private void ClickCloseApply(GameObject btn)
    {
        // Destroying the panel runs OnDestroy, which unsubscribes from the channel.
        NGUITools.Destroy(gameObject);
    }

    /// <summary>
    /// 指令链接
    /// </summary>
    public void SetChannel(CommandChannel _channel)
    {
        // Called right after AddComponent; Unity runs Start later, so the channel is in place by
        // then.
        this.channel = _channel;
    }

    private void OnDestroy()
    {
        channel.RemoveDataListener("union_apply_left", InitApplyLeft);
        channel.RemoveDataListener("union_apply_right", InitApplyRight);
    }
}
