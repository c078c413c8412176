/*
 * Drives the main union screen: it shows the union's level, experience, notice and coins, lists
 * every member with per-row actions, and opens child panels for donating, the shop, join requests,
 * member visits and private messages. A single status field switches the three command buttons and
 * all row actions between a normal view and a management view, and DeployUnionPanel redraws both
 * from the player's position and that status. Most actions only send a network request; the screen
 * changes when the channel pushes data events such as 'refresh_union_main_panel' or
 * 'to_allow_panel', which Start subscribes to and OnDestroy removes. Confirmations pass a target
 * id through a field from the first click to the alert callback.
 */
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class UnionMainMono : BaseMono
{
    private CommandChannel channel;

    private GameObject btn_closeunionmain;//关闭button
    private GameObject btn_quitorconfig;
    private GameObject btn_noteorshop;
    private GameObject btn_donateorallow;
    private GameObject membergrid;

    private UILabel lbl_quitorconfig;
    private UILabel lbl_noteorshop;
    private UILabel lbl_donateorallow;

    private UILabel lbl_unionlv;
    private UILabel lbl_unionexp;
    private UILabel lbl_leadername;
    private UILabel lbl_todayblisk;
    private UILabel lbl_unionlab;
    private UILabel lbl_uniontitle;
    private UILabel lbl_personunicoin;

    private GameObject btn_editnoticebtn;

    private UnionBusinessObject unionbusin;
    private GameUserBusinessObject gameuser;
    /// <summary>
    /// The player's own entry from unionmemberdic, refreshed in InitUnion; its position picks the
    /// buttons, and it is compared with each row to find the player's own.
    /// </summary>
    private ProtoUnionMemberInfo mineinfo;

    /// <summary>
    /// Union level table keyed by level; InitUnion reads needexp for the current level.
    /// </summary>
    private Dictionary<int, LeagueData> uniondatas;

    private int currentstatus;//1为正常状态，2为管理状态

    /// <summary>
    /// Only the most recently opened message panel is tracked; the close button or a
    /// 'union_message_back' event destroys that one.
    /// </summary>
    private GameObject messageWritePanel;

    /// <summary>
    /// Member id carried from a promote, demote or kick click to its confirmation callback; a
    /// second click before confirming overwrites it.
    /// </summary>
    private int targetid;

    // Use this for initialization
    void Start()
    {
        btn_closeunionmain = GetChild(self, "btn_closeunionmain");
        btn_quitorconfig = GetChild(self, "btn_quitorconfig");
        btn_noteorshop = GetChild(self, "btn_noteorshop");
        btn_donateorallow = GetChild(self, "btn_donateorallow");
        membergrid = GetChild(self, "membergrid");

        lbl_quitorconfig = this.GetChildComponent<UILabel>(self, "lbl_quitorconfig");
        lbl_noteorshop = this.GetChildComponent<UILabel>(self, "lbl_noteorshop");
        lbl_donateorallow = this.GetChildComponent<UILabel>(self, "lbl_donateorallow");

        lbl_unionlv = this.GetChildComponent<UILabel>(self, "lbl_unionlv");
        lbl_unionexp = this.GetChildComponent<UILabel>(self, "lbl_unionexp");
        lbl_leadername = this.GetChildComponent<UILabel>(self, "lbl_leadername");
        lbl_todayblisk = this.GetChildComponent<UILabel>(self, "lbl_todayblisk");
        lbl_unionlab = this.GetChildComponent<UILabel>(self, "lbl_unionlab");
        lbl_uniontitle = this.GetChildComponent<UILabel>(self, "lbl_uniontitle");
        lbl_personunicoin = this.GetChildComponent<UILabel>(self, "lbl_personunicoin");

        btn_editnoticebtn = GetChild(self, "btn_editnoticebtn");

        unionbusin = channel.PostCommand("getBusiness", "union") as UnionBusinessObject;
        gameuser = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;

        uniondatas = channel.PostCommand("getSystemDataList", 31) as Dictionary<int, LeagueData>;

        // Every opening starts in the normal view.
        currentstatus = 1;

        UIEventListener.Get(btn_closeunionmain).onClick = CloseMainUnion;

        channel.AddDataListener("union_message_back", SendMessageBack);
        channel.AddDataListener("union_hide_manu", UnionHideManuleft);
        channel.AddDataListener("refresh_union_main_panel", InitUnion);
        channel.AddDataListener("visit_member_back", VisitMemberBack);
        channel.AddDataListener("to_allow_panel", ToAllowPanel);
        channel.AddDataListener("to_unishop_panel", ToUniShopPanel);

        // Live2D models are removed while the union screen is open; CloseMainUnion creates one
        // again.
        channel.PostCommand("removeAllLive2D");
        // Initial draw; later redraws come from the 'refresh_union_main_panel' event.
        InitUnion(null);
    }

    private object InitUnion(object[] value)
    {
        lbl_unionlv.text = unionbusin.unioninfo.Level.ToString();
        // uniondatas is indexed by the union level, so that level must exist in the table or the
        // indexer throws. Example: level 3, Exp 120 and needexp 500 show '120/500'.
        lbl_unionexp.text = unionbusin.unioninfo.Exp + "/" + uniondatas[unionbusin.unioninfo.Level].needexp;
        lbl_leadername.text = unionbusin.unioninfo.ChairManName;
        lbl_todayblisk.text = unionbusin.unioninfo.DailyContribution.ToString();
        lbl_unionlab.text = unionbusin.unioninfo.Notice;
        lbl_uniontitle.text = unionbusin.unioninfo.Name;
        lbl_personunicoin.text = gameuser.gameUserProto.UnionCoin.ToString() + "/50000";

        // The player must be in unionmemberdic under their user id, or the dictionary indexer
        // throws before anything is deployed.
        mineinfo = unionbusin.unionmemberdic[gameuser.userId];

        DeployUnionPanel();
        return null;
    }

    private void DeployUnionPanel()
    {
        // Officers (chairman or manager) switch between a normal and a management view. Plain
        // members get quit, shop and donate whatever the status; ConfigUnion, the only setter of
        // status 2, is bound only in the officer branch.
        if (mineinfo.Position != UnionPosition.Member)//会长或管理员
        {
            if (currentstatus == 1)//正常状态
            {
                btn_editnoticebtn.GetComponent<BoxCollider>().enabled = false;
                lbl_quitorconfig.text = GameTools.ToLanguage("管理联盟");
                lbl_noteorshop.text = GameTools.ToLanguage("联盟商店");
                lbl_donateorallow.text = GameTools.ToLanguage("联盟捐赠");
                UIEventListener.Get(btn_quitorconfig).onClick = ConfigUnion;
                UIEventListener.Get(btn_noteorshop).onClick = GoToUnionShop;
                UIEventListener.Get(btn_donateorallow).onClick = GoToUnionDonate;

            }
            else//管理状态
            {
                // The notice edit button's collider is enabled only in the management view.
                btn_editnoticebtn.GetComponent<BoxCollider>().enabled = true;
                lbl_quitorconfig.text = GameTools.ToLanguage("返回联盟");
                lbl_noteorshop.text = GameTools.ToLanguage("修改公告");
                lbl_donateorallow.text = GameTools.ToLanguage("入会批准");
                UIEventListener.Get(btn_quitorconfig).onClick = BackToUnion;
                UIEventListener.Get(btn_noteorshop).onClick = EditUnionLabel;
                UIEventListener.Get(btn_donateorallow).onClick = OpenAllowMember;
            }

        }
        else//普通成员
        {
            btn_editnoticebtn.GetComponent<BoxCollider>().enabled = false;
            lbl_quitorconfig.text = GameTools.ToLanguage("退出联盟");
            lbl_noteorshop.text = GameTools.ToLanguage("联盟商店");
            lbl_donateorallow.text = GameTools.ToLanguage("联盟捐赠");
            UIEventListener.Get(btn_quitorconfig).onClick = QuitUnion;
            UIEventListener.Get(btn_noteorshop).onClick = GoToUnionShop;
            UIEventListener.Get(btn_donateorallow).onClick = GoToUnionDonate;
        }

        // The member list is rebuilt on every deploy, so switching view redraws every row's
        // buttons too.
        while (membergrid.transform.childCount > 0)
        {
            NGUITools.Destroy(membergrid.transform.GetChild(0));
        }
        foreach (ProtoUnionMemberInfo info in unionbusin.unionmemberdic.Values)
        {
            GameObject tmp = AddChild(membergrid, "UnionMemberItem");
            string headicon = "Icon_Head_AG0" + info.HeadId;

            channel.PostCommand("setUITexture", this.GetChildComponent<UITexture>(tmp, "tex_mainheadicon"), headicon);

            this.GetChildComponent<UILabel>(tmp, "lbl_membername").text = info.Name;
            this.GetChildComponent<UILabel>(tmp, "lbl_todaycontri").text = GameTools.ToLanguage("当日贡献：") + info.DailyUnionContribution;
            this.GetChildComponent<UILabel>(tmp, "lbl_allcontri").text = GameTools.ToLanguage("总贡献：") + info.UnionContribution;
            this.GetChildComponent<UILabel>(tmp, "lbl_lastlogin").text = GameTools.ToLanguage("上次登录：") + info.LoginTime.Year + "-" + info.LoginTime.Month + "-" + info.LoginTime.Day;
            this.GetChildComponent<UILabel>(tmp, "lbl_memberid").text = GameTools.ToLanguage("ID：") + info.UserId;
            this.GetChildComponent<UILabel>(tmp, "lbl_memberrank").text = GameTools.ToLanguage("RANK：") + info.Level;

            UISprite spr_job = this.GetChildComponent<UISprite>(tmp, "spr_job");
            // Only chairman and manager rows keep a job icon; the rest hide it.
            if (info.Position == UnionPosition.ChairMan)
            {
                spr_job.spriteName = "union_img_president";
            }
            else if (info.Position == UnionPosition.Management)
            {
                spr_job.spriteName = "union_img_manager";
            }
            else
            {
                spr_job.gameObject.SetActive(false);
            }

            GameObject topbtn = GetChild(tmp, "spr_topbtn");
            GameObject botbtn = GetChild(tmp, "spr_botbtn");

            UISprite topbtnspr = this.GetChildComponent<UISprite>(tmp, "spr_topbtn");
            UISprite botbtnspr = this.GetChildComponent<UISprite>(tmp, "spr_botbtn");
            UILabel lbl_top = this.GetChildComponent<UILabel>(tmp, "lbl_topbtn");
            UILabel lbl_bot = this.GetChildComponent<UILabel>(tmp, "lbl_botbtn");

            // Normal view offers visit and message on every row but the player's own; management
            // view offers position actions only when the player is an officer.
            if (currentstatus == 1)
            {
                // mineinfo came from this same dictionary, so this matches the player's own row,
                // which gets no buttons.
                if (mineinfo == info)
                {
                    topbtn.SetActive(false);
                    botbtn.SetActive(false);
                }
                else
                {
                    GetUIData(topbtn).data = info.UserId;
                    GetUIData(botbtn).data = info.UserId;

                    topbtnspr.spriteName = "friend_bgd_bluewig";
                    botbtnspr.spriteName = "friend_bgd_greenwig";

                    lbl_top.text = GameTools.ToLanguage("拜访");
                    lbl_bot.text = GameTools.ToLanguage("私信");

                    UIEventListener.Get(topbtn).onClick = VisitMember;
                    UIEventListener.Get(botbtn).onClick = MessageMember;
                }
            }
            else if (currentstatus == 2)
            {
                // Chairman view: a manager row can be handed the chair (PromoteMember) or
                // dismissed (DemoteMember), and any other row can be promoted (PromoteMember) or
                // kicked.
                if (mineinfo.Position == UnionPosition.ChairMan)//有踢出按钮,升级降级按钮
                {
                    if (mineinfo == info)
                    {
                        topbtn.SetActive(false);
                        botbtn.SetActive(false);

                    }
                    else
                    {
                        if (info.Position == UnionPosition.Management)
                        {
                            GetUIData(topbtn).data = info.UserId;
                            GetUIData(botbtn).data = info.UserId;

                            topbtnspr.spriteName = "friend_bgd_greenwig";
                            botbtnspr.spriteName = "friend_btn_red";

                            lbl_top.text = GameTools.ToLanguage("禅让");
                            lbl_bot.text = GameTools.ToLanguage("解职");

                            UIEventListener.Get(topbtn).onClick = PromoteMember;
                            UIEventListener.Get(botbtn).onClick = DemoteMember;
                        }
                        else
                        {
                            GetUIData(topbtn).data = info.UserId;
                            GetUIData(botbtn).data = info.UserId;

                            topbtnspr.spriteName = "friend_bgd_greenwig";
                            botbtnspr.spriteName = "friend_btn_red";

                            lbl_top.text = GameTools.ToLanguage("升职");
                            lbl_bot.text = GameTools.ToLanguage("踢出");

                            UIEventListener.Get(topbtn).onClick = PromoteMember;
                            UIEventListener.Get(botbtn).onClick = KickMember;
                        }
                    }
                }
                else if (mineinfo.Position == UnionPosition.Management)//有踢出按钮
                {
                    // Manager view: their own row keeps only a resign button, other officers get
                    // no buttons, and members get promote and kick.
                    if (mineinfo == info)
                    {
                        topbtn.SetActive(false);
                        GetUIData(botbtn).data = info.UserId;
                        botbtnspr.spriteName = "friend_btn_red";
                        lbl_bot.text = GameTools.ToLanguage("解职");
                        UIEventListener.Get(botbtn).onClick = DemoteMember;
                    }
                    else if (info.Position != UnionPosition.Member)
                    {
                        topbtn.SetActive(false);
                        botbtn.SetActive(false);
                    }
                    else
                    {
                        GetUIData(topbtn).data = info.UserId;
                        GetUIData(botbtn).data = info.UserId;

                        topbtnspr.spriteName = "friend_bgd_greenwig";
                        botbtnspr.spriteName = "friend_btn_red";

                        lbl_top.text = GameTools.ToLanguage("升职");
                        lbl_bot.text = GameTools.ToLanguage("踢出");

                        UIEventListener.Get(topbtn).onClick = PromoteMember;
                        UIEventListener.Get(botbtn).onClick = KickMember;
                    }
                }
            }
        }

        // Lays out the rebuilt rows.
        membergrid.GetComponent<UIGrid>().Reposition();

    }

    private object VisitMemberBack(object[] value)
    {
        // Opens the friend view on the shared UI layer rather than under this panel, and hands it
        // this panel's object.
        GameObject showfriendpanel = AddChild(GameObject.Find("UI Root/Camera/uiLayer"), "ShowFriendView");
        ShowFriendViewMono mono = showfriendpanel.AddComponent<ShowFriendViewMono>();
        mono.SetChannel(channel, gameObject);
        return null;
    }

    private void OnClickSendMessage(GameObject btn)
    {
        int sendid = (int)GetUIData(btn).data;
        // Reads the message panel's label, which starts as the placeholder set in MessageMember.
        string message = this.GetChildComponent<UILabel>(messageWritePanel, "lbl_inputInfo").text;
        message = message.Trim();

        // After trimming, empty text or the untouched placeholder shows alert 60033 and nothing is
        // sent. Example: '   ' trims to empty and is rejected.
        if (string.IsNullOrEmpty(message) || message.Length == 0 || message == GameTools.ToLanguage("输入要发送的文字信息(限50字以内)"))
        {
            Alert.Show(60033, 1);
            return;
        }

        // The panel stays open here; SendMessageBack destroys it when 'union_message_back'
        // arrives.
        channel.Net.HTTP_SEND_LETTERS(sendid, message);
    }

    private void OnClickCloseMessageWrite(GameObject btn)
    {
        if (messageWritePanel != null)
        {
            NGUITools.Destroy(messageWritePanel);
        }
    }

    private object ToAllowPanel(object[] value)
    {
        // Child panels are added under this panel and receive the same channel before their Start
        // runs.
        GameObject panel = AddChild(self, "UnionApplyPanel");
        UnionApplyMono mono = panel.AddComponent<UnionApplyMono>();
        mono.SetChannel(channel);
        return null;
    }

    private object ToUniShopPanel(object[] value)
    {
        GameObject panel = AddChild(self, "UnionShopPanel");
        UnionShopMono mono = panel.AddComponent<UnionShopMono>();
        mono.SetChannel(channel);
        return null;
    }

    private object SendMessageBack(object[] value)
    {
        if (messageWritePanel != null)
        {
            NGUITools.Destroy(messageWritePanel);
        }
        return null;
    }

    private object UnionHideManuleft(object[] value)
    {
        // The event must pass a bool as its first element; true shows the main left menu and false
        // hides it.
        bool _value = (bool)value[0];
        GetChild(GameObject.Find("UI Root/Camera/uiLayer"), "MainMenuLeft").SetActive(_value);
        return null;
    }

    private void QuitUnion(GameObject btn)
    {
        // Quitting needs confirmation; the request goes out from SecondQuitUinon only when the
        // alert calls it back.
        Alert.Show(60200, Alert.YES | Alert.CANCEL, null, SecondQuitUinon);
    }

    private void SecondQuitUinon()
    {
        channel.Net.HTTP_QUIT_UNION();
    }

    private void ConfigUnion(GameObject btn)
    {
        // Entering the management view only redraws locally; no request is sent.
        currentstatus = 2;
        DeployUnionPanel();
    }

    private void BackToUnion(GameObject btn)
    {
        currentstatus = 1;
        DeployUnionPanel();
    }

    private void GoToUnionShop(GameObject btn)
    {
        // Only sends the request; the shop panel is created in ToUniShopPanel on the
        // 'to_unishop_panel' event.
        channel.Net.HTTP_ENTER_UNIONSHOP();
    }

    private void GoToUnionDonate(GameObject btn)
    {
        // Unlike the shop, the donate panel opens at once without a request.
        GameObject donatepanel = AddChild(self, "UnionDonatePanel");
        UnionDonateMono mono = donatepanel.AddComponent<UnionDonateMono>();
        mono.SetChannel(channel);
    }

    private void EditUnionLabel(GameObject btn)
    {
        // The new notice is whatever text lbl_unionlab currently holds.
        string newstr = lbl_unionlab.text;
        // The limit counts bytes in the platform default encoding, not characters. Example: with a
        // UTF-8 default a Chinese character takes 3 bytes, so 34 of them make 102 bytes and show
        // alert 60080.
        if(System.Text.Encoding.Default.GetByteCount(newstr) > 100)
        {
            Alert.Show(60080, 1);
        }
        else
        {
            channel.Net.HTTP_EDIT_NOTICE(newstr);
        }
    }

    private void OpenAllowMember(GameObject btn)
    {
        // Only sends the request; the apply panel is created in ToAllowPanel on the
        // 'to_allow_panel' event.
        channel.Net.HTTP_GET_UNIONREQUESTS(unionbusin.unioninfo.UnionId);
    }

    private void VisitMember(GameObject btn)
    {
        int visitid = (int)GetUIData(btn).data;
        // The friend info request takes the id as a string; the view itself opens in
        // VisitMemberBack.
        channel.Net.HTTP_GET_FRIENDINFO(visitid.ToString());
    }

    private void MessageMember(GameObject btn)
    {
        // Each click adds a new panel and replaces the tracked reference.
        messageWritePanel = AddChild(gameObject, "friendWritePanel");
        int messageid = (int)GetUIData(btn).data;
        // The id stored on the row button is looked up again in unionmemberdic for the title name,
        // then copied onto the send button for OnClickSendMessage.
        this.GetChildComponent<UILabel>(messageWritePanel, "lbl_title").text = "to:" + unionbusin.unionmemberdic[messageid].Name;
        GetUIData(GetChild(messageWritePanel, "btn_send")).data = messageid;
        UIEventListener.Get(GetChild(messageWritePanel, "btn_send")).onClick = OnClickSendMessage;
        UIEventListener.Get(GetChild(messageWritePanel, "btn_close")).onClick = OnClickCloseMessageWrite;
        this.GetChildComponent<UILabel>(messageWritePanel, "lbl_inputInfo").text = GameTools.ToLanguage("输入要发送的文字信息(限50字以内)");
    }

    private void PromoteMember(GameObject btn)
    {
        // Serves both raising a member and handing the chair to a manager; either way the
        // confirmation sends code 1.
        targetid = (int)GetUIData(btn).data;
        Alert.Show(60202, Alert.YES | Alert.CANCEL, null, SecondPromoteMember);
    }

    private void SecondPromoteMember()
    {
        // Position change code 1 is sent from the promote path, 2 from demote and 3 from kick.
        channel.Net.HTTP_CHANGE_POSITION(1, targetid);
    }

    private void DemoteMember(GameObject btn)
    {
        targetid = (int)GetUIData(btn).data;
        // A manager demoting themselves drops back to the normal view; the status is changed
        // before confirmation and shows on the next DeployUnionPanel.
        if (gameuser.userId == targetid)
        {
            currentstatus = 1;
        }
        Alert.Show(60203, Alert.YES | Alert.CANCEL, null, SecondDemoteMember);
    }

    private void SecondDemoteMember()
    {
        channel.Net.HTTP_CHANGE_POSITION(2, targetid);
    }

    private void KickMember(GameObject btn)
    {
        targetid = (int)GetUIData(btn).data;
        Alert.Show(60201, Alert.YES | Alert.CANCEL, null, SecondKickMember);
    }

    private void SecondKickMember()
    {
        channel.Net.HTTP_CHANGE_POSITION(3, targetid);
    }

    private void CloseMainUnion(GameObject btn)
    {
        // Removes the union module, then recreates a Live2D model: the first girl found on duty,
        // in her current cloth, or -1 with no cloth if none is. Example: keys 3 and 7 with only 7
        // on duty create model 7.
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_UNION);
        GirlBusinessObject gbo = channel.PostCommand("getBusiness", "girl") as GirlBusinessObject;
        string cloth;
        // Keys are copied into a list so they can be indexed; the local targetid hides the field
        // of the same name.
        List<int> keys = new List<int>(gbo.girlsDutyStatue.Keys);
        int targetid = -1;
        for (int i = 0; i < keys.Count; i++)
        {
            if (gbo.girlsDutyStatue[keys[i]] == ProtoDutyStatus.OnDuty)
            {
                targetid = keys[i];
                break;
            }
        }
        if (targetid == -1)
        {
            channel.PostCommand("createLive2D", -1, 1, 0.11f);
        }
        else
        {
            cloth = gbo.GetCurrentClothById(targetid);
            channel.PostCommand("createLive2D", targetid, 1, 0.11f, cloth);
        }
    }

    /// <summary>
    /// 指令链接
    /// </summary>
    public void SetChannel(CommandChannel _channel)
    {
        // Must be set before Start, which uses the channel at once.
        this.channel = _channel;
    }

    private void OnDestroy()
    {
        // Removes all six subscriptions made in Start.
        channel.RemoveDataListener("union_message_back", SendMessageBack);

        channel.RemoveDataListener("union_hide_manu", UnionHideManuleft);
        channel.RemoveDataListener("refresh_union_main_panel", InitUnion);
        channel.RemoveDataListener("visit_member_back", VisitMemberBack);

        channel.RemoveDataListener("to_allow_panel", ToAllowPanel);
        channel.RemoveDataListener("to_unishop_panel", ToUniShopPanel);
    }
}
