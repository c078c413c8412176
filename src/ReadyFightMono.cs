/*
 * Runs the pre-battle screen for one level. `Start` collects the NGUI nodes and business objects
 * through `channel`, so `SetChannel` must run first. It then shows the fighting girl's stats, the
 * scene goals and first reward, and, depending on the level data, a repeat-fight slider, a support
 * unit, and either a second girl or a hired friend. Pressing attack starts a chain of server
 * requests, each sent from the previous reply's listener: supporter, girl status, friend (skipped
 * for two-girl levels), then battle start. The last reply tears this screen down and enters the
 * battle scene, while the `isClickAttack` flags stop a step from being sent twice per press.
 */
using UnityEngine;
using Live2D.Animation;
using System.Collections;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using System;

/// <summary>
/// `channel` and `readyFightMoudle` are assigned only by `SetChannel`. Every other reference is
/// filled in `Start` or later.
/// </summary>
public class ReadyFightMono : BaseMono
{
    /// <summary>
    /// Used by almost every method, so it must be set before `Start` runs or the first `Notify`
    /// throws.
    /// </summary>
    private CommandChannel channel;
    private GameObject spr_leftDown;
    private GameObject spr_leftDown2;
    private UILabel lbl_defence;
    private UILabel lbl_hp;
    private UILabel lbl_attack;
    private UILabel lbl_grilName;
    private UILabel lbl_defence2;
    private UILabel lbl_hp2;
    private UILabel lbl_attack2;
    private UILabel lbl_grilName2;
    private GameObject btn_goAttack;
    private GameObject btn_rePress;
    private GirlBusinessObject girlBusiness;
    private RoleInfoBusinessObject roleBusiness;
    private SupporterBusinessObject supporterBusiness;
    private GameUserBusinessObject gameUserBusiness;
    /// <summary>
    /// Taken from `currentBattleGirlsID[Fighting]` in `Start` and replaced by `OnClickRole`. Both
    /// model slot 1 and `HTTP_SET_GIRLSTATUES` use it.
    /// </summary>
    private int girlID = 0;
    /// <summary>
    /// Stays 0 unless `InitDoubleGirl` finds a second girl. It is sent as the second argument of
    /// `HTTP_SET_GIRLSTATUES` either way.
    /// </summary>
    private int secondGirlID = 0;

    private UILabel lbl_friendPower;
    private UILabel lbl_friendRank;
    private UILabel lbl_friendName;
    private UILabel lbl_friendAdd;

    private GameObject taskInfo;

    private UILabel lbl_task1;
    private UILabel lbl_task2;
    private UILabel lbl_task3;
    private UILabel lbl_task4;

    private EmployBusinessObject employBusiness;
    /// <summary>
    /// 0 means no friend is shown. `ShowGirl` uses that case to decide whether it must hide the
    /// loading screen and start the guide itself.
    /// </summary>
    private int employID;

    /// <summary>
    /// The whole level table keyed by row ID. `GetAttackDefenseHPCount` scans all its values for
    /// the friend's role and level, because the key is not the role.
    /// </summary>
    private Dictionary<int, RolelevelData> _rolelevelDatas;

    /// <summary>
    /// Overwritten on each `GetAttackDefenseHPCount` call whose friend has a nonzero outfit. It
    /// keeps the previous value otherwise.
    /// </summary>
    private OutfitData friendOutfitData;

    private GameObject spr_middleDown;

    private ReadyFightMoudle readyFightMoudle;

    private GameObject girl1, girl2;

    private SceneDropBusinessObject dropBusiness;
    //支援机神
    private GameObject callSupportGirls;
    private GameObject supportGirl;
    private GameObject btn_callGirls;

    private GameObject showSupportItem;

    private GameObject Sprite_Support_bg; UITexture Texture_supportHead;
    private UILabel lbl_supportName, lbl_supportNum, lbl_supportTip;
    private GameObject Texture_skill1, Texture_skill2;
    private UIScrollView ScrollView;
    private GameObject supportGrid;


    private GameObject BuySupportPanel;
    private UITexture Texture_supportIcon;
    private GameObject btn_buyCanel, btn_buyOk;

    private GameObject btn_supportClose,Mask;
    /// <summary>
    /// The supporter picked in the list or being bought. `SupportUpdateSucc` copies it into
    /// `currentBattleGirlID` once a purchase reply arrives.
    /// </summary>
    private int readyBuySupportID;

    //奖励道具
    private UITable taskTable;
    private GameObject goodsItem;
    private GameObject spr_get;
    private BattlesceneData battleData;

    /// <summary>
    /// While true, `ShowGirl` creates a new sprite in slot 1. Otherwise it swaps the three parts on
    /// the existing model.
    /// </summary>
    private bool isFirstShowRole = true;
    /// <summary>
    /// Shared by `ShowFriendGirl` and `ShowSecondGirl`, which both draw in model slot 2, so either
    /// one decides creation versus part swapping for the other.
    /// </summary>
    private bool isFirstShowFriendRole = true;
    //复刷设置
    private GameObject Panel_repress;
    private GameObject btn_close_repress;
    private GameObject btn_repress_window;
    private UILabel lbl_repressNum, lbl_repressExpend;
    private UISlider Sprite_back;
    /// <summary>
    /// `OnClickRole` indexes this by girl ID, so both the current and the clicked girl must be keys
    /// or a `KeyNotFoundException` is thrown.
    /// </summary>
    private Dictionary<int,GameObject> roleChoose = new Dictionary<int, GameObject>();

    private UITexture tex_buffIcon;
    /// <summary>
    /// Gates `OnGoAttack`, and also `SupportUpdateSucc` so a purchase reply during an attack does
    /// not redraw the support panel. `ChangeCanClick` restores it.
    /// </summary>
    bool isClickAttack = true;
    /// <summary>
    /// Gates the girl-status reply so a repeated `setGirlNotify` sends the friend request only once
    /// per press.
    /// </summary>
    bool isClickAttack1 = true;
    /// <summary>
    /// Gates the battle-start request so `HTTP_START_BATTLE` goes out once per press even if
    /// `setEmployNotify` arrives again.
    /// </summary>
    bool isClickAttack2 = true;

    /// <summary>
    /// The attack button moves here and is halved in scale when the repeat button is shown beside
    /// it.
    /// </summary>
    private Vector3 smallAttackPos = new Vector3(390, -160, 0);
    private ProtoUserScene userScence;
    /// <summary>
    /// VIP limit on fights per repeat. It is also the slider's step count and the divisor when
    /// mapping a fight count to a slider value.
    /// </summary>
    private int maxMulti;
    /// <summary>
    /// Upper bound the slider may reach, computed in `OnClickRepress`. It is never below 1.
    /// </summary>
    private int currentMaxFightCount = 1;

    private void Start()
    {
        // Both loading screens stay up until `HideLoading` runs after the models are drawn.
        channel.Notify("showTransLoading");
        channel.Notify("showResLoading");

        tex_buffIcon = this.GetChildComponent<UITexture>(self, "tex_buffIcon");

        Panel_repress = GetChild(self, "Panel_repress");
        btn_close_repress = GetChild(Panel_repress, "btn_close_repress");
        btn_repress_window = GetChild(Panel_repress, "btn_repress_window");
        Sprite_back = this.GetChildComponent<UISlider>(Panel_repress, "Sprite_back");
        lbl_repressNum = this.GetChildComponent<UILabel>(Panel_repress, "lbl_repressNum");
        lbl_repressExpend = this.GetChildComponent<UILabel>(Panel_repress, "lbl_repressExpend");

        Mask = GetChild(self, "Mask");
        BuySupportPanel = GetChild(self, "BuySupportPanel");
        Texture_supportIcon = this.GetChildComponent<UITexture>(self, "Texture_supportIcon");
        btn_buyCanel = GetChild(self, "btn_buyCanel");
        btn_buyOk = GetChild(self, "btn_buyOk");
        btn_supportClose = GetChild(self, "btn_supportClose");
        ScrollView = this.GetChildComponent<UIScrollView>(self, "ScrollView");
        taskInfo = GetChild(self, "taskInfo");
        callSupportGirls = GetChild(self, "callSupportGirls");
        supportGirl = GetChild(self, "supportGirl");
        btn_callGirls = GetChild(self, "btn_callGirls");
        showSupportItem = GetChild(self, "showSupportItem");
        supportGrid = GetChild(self, "supportGrid");
        Sprite_Support_bg = GetChild(self, "Sprite_Support_bg");
        lbl_supportName = this.GetChildComponent<UILabel>(self, "lbl_supportName");
        lbl_supportNum = this.GetChildComponent<UILabel>(self, "lbl_supportNum");
        lbl_supportTip = this.GetChildComponent<UILabel>(self, "lbl_supportTip");
        Texture_supportHead = this.GetChildComponent<UITexture>(self, "Texture_supportHead");
        Texture_skill1 = GetChild(self, "Texture_skill1");
        Texture_skill2 = GetChild(self, "Texture_skill2");

        //奖励道具
        goodsItem = GetChild(self, "goodsItem");
        spr_get = GetChild(self, "spr_get");

        lbl_task1 = this.GetChildComponent<UILabel>(self, "lbl_task1");
        lbl_task2 = this.GetChildComponent<UILabel>(self, "lbl_task2");
        lbl_task3 = this.GetChildComponent<UILabel>(self, "lbl_task3");
        lbl_task4 = this.GetChildComponent<UILabel>(self, "lbl_task4");
        taskTable = this.GetChildComponent<UITable>(self, "taskTable");


        spr_leftDown = GetChild(self, "spr_leftDown");
        spr_leftDown2 = GetChild(self, "spr_leftDown2");
        spr_middleDown = GetChild(self, "spr_middleDown");
        lbl_defence = this.GetChildComponent<UILabel>(self, "lbl_defence");
        lbl_hp = this.GetChildComponent<UILabel>(self, "lbl_hp");
        lbl_attack = this.GetChildComponent<UILabel>(self, "lbl_attack");
        lbl_grilName = this.GetChildComponent<UILabel>(self, "lbl_grilName");

        lbl_defence2 = this.GetChildComponent<UILabel>(self, "lbl_defence2");
        lbl_hp2 = this.GetChildComponent<UILabel>(self, "lbl_hp2");
        lbl_attack2 = this.GetChildComponent<UILabel>(self, "lbl_attack2");
        lbl_grilName2 = this.GetChildComponent<UILabel>(self, "lbl_grilName2");

        btn_goAttack = GetChild(self, "btn_goAttack");
        btn_rePress = GetChild(self, "btn_rePress");

        lbl_friendPower = this.GetChildComponent<UILabel>(self, "lbl_friendPower");
        lbl_friendRank = this.GetChildComponent<UILabel>(self, "lbl_friendRank");
        lbl_friendName = this.GetChildComponent<UILabel>(self, "lbl_friendName");
        lbl_friendAdd = this.GetChildComponent<UILabel>(self, "lbl_friendAdd");

        // Business objects are fetched once here and kept for the life of the screen.
        girlBusiness = channel.PostCommand("getBusiness", "girl") as GirlBusinessObject;
        roleBusiness = channel.PostCommand("getBusiness", "roleInfo") as RoleInfoBusinessObject;
        employBusiness = channel.PostCommand("getBusiness", "employ") as EmployBusinessObject;
        supporterBusiness = channel.PostCommand("getBusiness", "supporter") as SupporterBusinessObject;
        gameUserBusiness = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        dropBusiness = channel.PostCommand("getBusiness", "sceneDrop") as SceneDropBusinessObject;

        // A fresh screen always starts as a single fight. Only the repeat slider raises it.
        dropBusiness.fightCount = 1;

        // Clearing these makes `OnDestroy` go to the equip-setting module only when a choose-girl
        // button set the flag.
        girlBusiness.isEquipSettingFightView = false;
        girlBusiness.isSecondGirl = false;

        _rolelevelDatas = (Dictionary<int, RolelevelData>)channel.PostCommand("getSystemDataList", 60);

        // The dictionary indexer throws if no girl is marked as fighting, so that entry must exist
        // before this screen opens.
        girlID = girlBusiness.currentBattleGirlsID[ProtoGirlStatus.Fighting];

        UIEventListener.Get(spr_leftDown).onClick = this.OnShowChooseRole;
        UIEventListener.Get(btn_goAttack).onClick = this.OnGoAttack;
        UIEventListener.Get(spr_middleDown).onClick = this.OnClickChooseFriend;

        UIEventListener.Get(btn_buyCanel).onClick = this.CloseBuySupport;
        UIEventListener.Get(btn_buyOk).onClick = this.OkBuySupport;
        UIEventListener.Get(btn_supportClose).onClick = this.OnCannelSupport;

        // Each listener is removed in `OnDestroy` with the same method, so adding one here needs a
        // matching removal there.
        channel.AddDataListener("setGirlNotify",OnSetGrilSucc);
        channel.AddDataListener("startBattleNotify",OnGoAttackSucc);
        channel.AddDataListener("setEmployNotify", NotifyEmployChange);
        channel.AddDataListener("supporter_notify", this.SupportUpdateSucc);
        channel.AddDataListener("set_support_notify", this.SetFightSupportBack);

        SceneBusinessObject sceneBusiness = channel.PostCommand("getBusiness", "scene") as SceneBusinessObject;
        userScence = sceneBusiness.GetSceneById(dropBusiness.sceneID);
        if (userScence != null)
        {
            // Scenes numbered 100000 or above keep one star value for the whole scene. Lower
            // scenes pack one digit per level.
            if (dropBusiness.sceneID >= 100000)
            {
                dropBusiness.FightBeforeStar = userScence.starMark;
            }
            else
            {
                int[] result = new int[3];
                // Example: `starMark` 231 gives `result[0]`=1, `result[1]`=3, `result[2]`=2. A
                // `currentLevelID` ending in 2 reads index 1, so 3 stars. A last digit outside
                // 1..3 throws `IndexOutOfRangeException`.
                result[0] = userScence.starMark % 100 % 10; result[1] = userScence.starMark % 100 / 10; result[2] = userScence.starMark / 100;
                dropBusiness.FightBeforeStar = result[dropBusiness.currentLevelID % 10 - 1];
            }
        }
        else { dropBusiness.FightBeforeStar = 0; }

        battleData = channel.PostCommand("getSystemData", 4, dropBusiness.currentLevelID) as BattlesceneData;
        
        // The repeat button appears only when the level allows rechallenge and has already been
        // cleared with at least one star.
        if (battleData.rechallenge == 1 && dropBusiness.FightBeforeStar>0)
        {
            btn_goAttack.transform.localPosition = smallAttackPos;
            btn_goAttack.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            NGUITools.SetActive(btn_rePress, true);
            UIButton tem = btn_rePress.GetComponent<UIButton>();
            // Below VIP 1 the button only looks disabled. It still receives clicks, and
            // `OnClickRepress` answers them with an alert.
            if (gameUserBusiness.gameUserProto.vipLevel< 1)
            {
                btn_rePress.GetComponent<UISprite>().spriteName = "readyfight_btn_repressuna";
                tem.disabledSprite = "readyfight_btn_repressuna";
                tem.pressedSprite = "readyfight_btn_repressuna";
            }
            else
            {
                btn_rePress.GetComponent<UISprite>().spriteName = "readyfight_btn_repress";
                tem.disabledSprite = "readyfight_btn_repress";
                tem.pressedSprite = "readyfight_btn_represshl";
            }
            UIEventListener.Get(btn_rePress).onClick = this.OnClickRepress;
            UIEventListener.Get(btn_close_repress).onClick = this.OnClickRepressClose;
            // The repeat panel's confirm button runs the same attack chain, using the `fightCount`
            // chosen on the slider.
            UIEventListener.Get(btn_repress_window).onClick = this.OnGoAttack;
        }

        // Reset so a screen reopened before an earlier 10-second timer expired can still attack.
        isClickAttack = true; isClickAttack1 = true; isClickAttack2 = true;
        InitView();

        //支援机神开放的话
        
        if (!gameUserBusiness.banlist.Contains(2) && (bool)channel.PostCommand("GetButtonIsOpen", 208))
        {
            NGUITools.SetActive(supportGirl, true);
            InitSupport();
        }
        else
        {
            supporterBusiness.currentBattleGirlID = 0;
            NGUITools.SetActive(supportGirl, false);
        }

        //设置双人对战
        if (battleData.doubleGirl == 1)
        {
            InitDoubleGirl();
        }
        //设置好友
        else
        {
            // Falls back to the first hired friend when none is selected. Example:
            // `currentEmployID` 0 with IDs [12, 7] picks 12. With no IDs, `employID` stays 0 and
            // no friend is drawn.
            employID = employBusiness.currentEmployID;
            if (employID <= 0)
            {
                if (employBusiness.GetEmployIDs().Count > 0)
                {
                    employID = employBusiness.GetEmployIDs()[0];
                }
                else
                {
                    employID = 0;
                }
            }
            if (employID != 0)
            {
                InitFriend();
            }
        }
    }

    /// <summary>
    /// Opens the repeat panel and sets `fightCount` to the largest count allowed by VIP, remaining
    /// tries and stamina or cards.
    /// </summary>
    void OnClickRepress(GameObject btn)
    {
        // Returns before any panel or slider setup, so `fightCount` stays 1.
        if (gameUserBusiness.gameUserProto.vipLevel < 1)
        {
            Alert.Show(60054, 1, null, null, null, true, "确定", "取消");
            return;
        }

        NGUITools.SetActive(Panel_repress, true);
        SceneData sceneData = channel.PostCommand("getSystemData", 61,dropBusiness.sceneID) as SceneData;
        // The VIP row is looked up by `vipLevel + 1`, and its `multibattle` sets both the cap and
        // the slider step count.
        VipData vipData = channel.PostCommand("getSystemData", 73,gameUserBusiness.gameUserProto.vipLevel + 1) as VipData;
        maxMulti = vipData.multibattle;
        Sprite_back.numberOfSteps = maxMulti;//滑块进度条
        int fightMaxCount = sceneData.fightLimit;
        ////计算扫荡次数：练习关卡自己拥有的超能力卡片可免费扫荡，游戏关卡则是根据每关卡消耗体力来消耗
        if (dropBusiness.sceneID / 100000 == 1)
        {
            //练习关卡练习卡数量小于该关卡最大练习次数，则能扫荡或挑战的最大次数为
            fightMaxCount = (sceneData.fightLimit < gameUserBusiness.gameUserProto.TrainCardNum) ? sceneData.fightLimit : gameUserBusiness.gameUserProto.TrainCardNum;
        }
        else
        {
            // Energy divided by cost, with integer division. Example: energy 50, cost 6 gives 8. A
            // cost of 0 falls back to the scene limit, which also avoids dividing by zero.
            fightMaxCount = (battleData.costPower == 0) ? sceneData.fightLimit : gameUserBusiness.gameUserProto.energy / battleData.costPower;
        }
        //剩余通关次数
        int fightLastTimes = sceneData.fightLimit - userScence.fightCount;
        //当前最大可刷次数为ｖｉｐ限制与总共剩余次数的较小值
        currentMaxFightCount = (fightMaxCount > fightLastTimes) ? fightLastTimes : fightMaxCount;
        currentMaxFightCount = currentMaxFightCount > maxMulti ? maxMulti : currentMaxFightCount;
        if (currentMaxFightCount < 1) { currentMaxFightCount = 1; }
        dropBusiness.fightCount = currentMaxFightCount;
        lbl_repressNum.text = dropBusiness.fightCount + GameTools.ToLanguage("次");
        lbl_repressExpend.text = (dropBusiness.fightCount * battleData.costPower).ToString();
        // Places the knob at count/`maxMulti`. Example: 5 of 5 gives 1.0, which `onChange` maps
        // back to 5.
        Sprite_back.value =(float)dropBusiness.fightCount/maxMulti;
        // Registered on every opening of the panel.
        Sprite_back.onChange.Add(new EventDelegate(onChange));     
    }
    /// <summary>
    /// Maps the slider to a fight count: `value = 1 + floor(v * (maxMulti - 1))`.
    /// </summary>
    void onChange()
    {
        // Example: `maxMulti` 5 and slider 0.5 give 1 + floor(2.0) = 3. Slider 0 always gives 1.
        int value = 1 + Mathf.FloorToInt(Sprite_back.value * (maxMulti - 1));
        // A count above the cap is clamped, and the knob is pushed back to cap/`maxMulti` so it
        // cannot rest past the allowed count.
        if (value > currentMaxFightCount) { value = currentMaxFightCount; Sprite_back.value = (float)currentMaxFightCount / maxMulti; }
        // Labels and cost are rewritten only when the count changes. The cost is count times the
        // per-fight power cost.
        if (dropBusiness.fightCount != value)
        {
            dropBusiness.fightCount = value;
            lbl_repressNum.text = dropBusiness.fightCount + GameTools.ToLanguage("次");
            lbl_repressExpend.text = (dropBusiness.fightCount * battleData.costPower).ToString();
        }
    }

    void OnClickRepressClose(GameObject btn)
    {
        // Closing the panel returns to a single fight, so the main attack button does not reuse
        // the slider's count.
        dropBusiness.fightCount = 1;
        NGUITools.SetActive(Panel_repress, false);
    }

    /// <summary>
    /// Fills the main girl's name and stats, the goal labels and the first reward. `OnClickRole`
    /// calls it again after a girl change.
    /// </summary>
    private void InitView()
    {
        RoleData roleData = channel.PostCommand("getSystemData", 58, girlID) as RoleData;
        lbl_grilName.text = roleData.name;

        ProtoUserGirl userGirls = girlBusiness.GetGirlById(girlID);

        // The totals already hold the girl's own part (adding "roleattack" etc. again showed her
        // level row twice, 3000 hp for the 1800 she fights with).
        Dictionary<string, int> _tem = roleBusiness.getAttackDefenseHPCount(userGirls.level, ProtoGirlStatus.Fighting);
        lbl_attack.text = _tem["attack"].ToString();
        lbl_defence.text = _tem["defense"].ToString();
        lbl_hp.text = _tem["hp"].ToString();

        // Goal IDs are separated by `;`. Splitting an empty string yields one empty entry, hence
        // the empty check on the first slot only. At most four goals are shown, and a non-numeric
        // ID makes `int.Parse` throw.
        string[] taskArray = battleData.scenegoalRequest.Split(';');
        if (taskArray.Length > 0 && !string.IsNullOrEmpty(taskArray[0]))
        {
            NGUITools.SetActive(lbl_task1.gameObject, true);
            lbl_task1.text = "◆" + (channel.PostCommand("getSystemData", 62, int.Parse(taskArray[0])) as ScenegoalData).descript;
        }
        if (taskArray.Length > 1)
        {
            NGUITools.SetActive(lbl_task2.gameObject, true);
            lbl_task2.text = "◆" + (channel.PostCommand("getSystemData", 62, int.Parse(taskArray[1])) as ScenegoalData).descript;
        }
        if (taskArray.Length > 2)
        {
            NGUITools.SetActive(lbl_task3.gameObject, true);
            lbl_task3.text = "◆" + (channel.PostCommand("getSystemData", 62, int.Parse(taskArray[2])) as ScenegoalData).descript;
        }
        if (taskArray.Length > 3)
        {
            NGUITools.SetActive(lbl_task4.gameObject, true);
            lbl_task4.text = "◆" + (channel.PostCommand("getSystemData", 62, int.Parse(taskArray[3])) as ScenegoalData).descript;
        }

        string itemStr = battleData.scenegoalAward;
        // The award string is read as `id,count`. Only the first pair is shown, and a string
        // without a comma shows no reward.
        string[] itemArray = itemStr.Split(',');//显示第一个道具
        if (itemArray.Length > 1)
        {
            NGUITools.SetActive(goodsItem, true, false);
            InitGoods(goodsItem, int.Parse(itemArray[0]), int.Parse(itemArray[1]));
            // The "got" marker shows once the level was cleared with at least 2 stars.
            if (dropBusiness.FightBeforeStar >= 2) { NGUITools.SetActive(spr_get, true); }
            else { NGUITools.SetActive(spr_get, false); }
        }

        // Run after the labels are switched on so the table lays out only the visible goals.
        taskTable.Reposition();

        // Called by name after 0.1 s, so renaming `ShowGirl` silently stops the model from
        // appearing.
        Invoke("ShowGirl", 0.1f);
    }


    /// <summary>
    /// Picks the second girl for two-girl levels and fills the second stat panel.
    /// </summary>
    private void InitDoubleGirl()
    {
        // An already chosen second girl wins. Otherwise the first girl whose ID differs from the
        // fighting girl is used and stored as `SecondFighting`.
        if (girlBusiness.currentBattleGirlsID.ContainsKey(ProtoGirlStatus.SecondFighting))
        {
            secondGirlID = girlBusiness.currentBattleGirlsID[ProtoGirlStatus.SecondFighting];
        }
        else
        {
            // With fewer than two girls `secondGirlID` stays 0, no entry is added and the friend
            // slot stays as it was.
            if (girlBusiness.girlsCount >= 2)
            {
                List<int> GirlIDs = girlBusiness.GetGirlIDs();
                foreach (int id in GirlIDs)
                {
                    if (girlBusiness.currentBattleGirlsID[ProtoGirlStatus.Fighting] != id)
                    {
                        secondGirlID = id;
                        break;
                    }
                }
                girlBusiness.currentBattleGirlsID.Add(ProtoGirlStatus.SecondFighting, secondGirlID);
            }
        }

        // The friend slot is hidden here because the second girl uses the same middle position and
        // model slot 2.
        if (secondGirlID > 0)
        {
            NGUITools.SetActive(spr_middleDown, false);
            NGUITools.SetActive(spr_leftDown2, true);

            RoleData roleData = channel.PostCommand("getSystemData", 58, secondGirlID) as RoleData;
            lbl_grilName2.text = roleData.name;

            ProtoUserGirl userGirls = girlBusiness.GetGirlById(secondGirlID);


            Dictionary<string, int> _tem = roleBusiness.getAttackDefenseHPCount(userGirls.level, ProtoGirlStatus.SecondFighting);
            lbl_attack2.text = _tem["attack"].ToString();
            lbl_defence2.text = _tem["defense"].ToString();
            lbl_hp2.text = _tem["hp"].ToString();
            UIEventListener.Get(spr_leftDown2).onClick = this.OnShowChooseRole2;

            Invoke("ShowSecondGirl", 0.1f);
        }
    }

    /// <summary>
    /// Callback handed to the friend selector. The new friend is stored at once, the selector
    /// closed and the friend panel redrawn.
    /// </summary>
    private void ChangeEmploy(int _employID)
    {
        channel.Notify("showResLoading");
        employID = _employID;
        employBusiness.currentEmployID = employID;
        readyFightMoudle.CloseSelectFriendFight();
        InitFriend();
    }

    /// <summary>
    /// Fills the friend panel from the hired friend's data. `employID` must name an existing hire.
    /// </summary>
    private void InitFriend()
    {
        NGUITools.SetActive(spr_middleDown, true);
        ProtoUserFriend userFriend = employBusiness.GetEmployById(employID);

        Dictionary<string, int> tem = GetAttackDefenseHPCount();

        lbl_friendName.text = userFriend.nickName;

        Dictionary<string, int> _friend = GetAttackDefenseHPCount();
        // Power is `attack*2 + defense*5 + hp/5`, with integer division on hp. Example: 100, 40
        // and 1000 give 200 + 200 + 200 = 600.
        lbl_friendPower.text = (_friend["attack"] * 2 + _friend["defense"] * 5 + _friend["hp"]/5).ToString();

        lbl_friendRank.text = "Rank: " + userFriend.level;


        // The outfit's passive skill IDs are separated by `|`. Only the first skill's description
        // is shown.
        string skillIDsStr = (channel.PostCommand("getSystemData", 47, userFriend.girl.outfit) as OutfitData).passiveSkillIDs;

        lbl_friendAdd.text = (channel.PostCommand("getSystemData", 64, int.Parse(skillIDsStr.Split('|')[0])) as SkillData).describe;

        // The longer delay lets `ShowGirl` (0.1 s) create slot 1 before slot 2 is drawn.
        Invoke("ShowFriendGirl", 0.5f);
    }

    /// <summary>
    /// Draws or updates the main girl's model in slot 1 from her equipped parts.
    /// </summary>
    private void ShowGirl()
    {
        channel.Notify("showResLoading");
        // The equip dictionary must hold `Weapon1`, `Outfit` and `Addons`, or the indexers below
        // throw.
        Dictionary<ProtoGirlEquipPosition, int> gilrEquips = girlBusiness.GirlEquipsById(girlID);
        if (isFirstShowRole)
        {
            VSpriteInfo info = new VSpriteInfo();
            info.id = 1;//示例：1,nio
            info.isBoss = 0;
            info.level = 1;
            info.AddWeaponId(gilrEquips[ProtoGirlEquipPosition.Weapon1]);//武器
            info.AddOutfitId(gilrEquips[ProtoGirlEquipPosition.Outfit]); //战衣
            info.AddAddonsId(gilrEquips[ProtoGirlEquipPosition.Addons]); //追加选项按钮*/
            info.dirX = 1;
            info.name = "nio";
            info.roleID = girlID;
            info.scale = 0.20f;
            info.y = -0.2f;
            info.x = -0.9f;
            // Creates sprite id 1 at x −0.9, the left position. Friend and second girl use id 2 at
            // x −0.07.
            channel.PostCommand(BattleFieldCommandConst.CREATE_SPRITE_TO_SHOW_GIRL_SCENE, info);

            // When a friend is shown, `ShowFriendGirl` starts the guide and hides loading later.
            // Doing it here too would act before the friend model exists.
            if (employID == 0)
            {
                StartCoroutine(StartGuide());
            }
        }
        else
        {
            // The first argument is the model slot, and each call swaps one part type with the
            // matching equip ID.
            channel.PostCommand("createModelToChange", 1, OtakuOutfitType.LEG, gilrEquips[ProtoGirlEquipPosition.Outfit],girlID); 
            channel.PostCommand("createModelToChange", 1, OtakuOutfitType.WEAPON, gilrEquips[ProtoGirlEquipPosition.Weapon1],girlID); 
            channel.PostCommand("createModelToChange", 1, OtakuOutfitType.CANON, gilrEquips[ProtoGirlEquipPosition.Addons],girlID); 
        }

        // Runs on every draw, so the buff icon follows girl changes.
        ShowBuffIcon();

        if (employID == 0)
        {
            StartCoroutine(HideLoading());
        }
    }

    private void ShowBuffIcon()
    {
        ProtoUserGirl userGirls = girlBusiness.GetGirlById(girlID);
        // A `presentBuff` of 0 hides the icon, and any positive ID loads its icon texture.
        if (userGirls.presentBuff > 0)
        {
            BuffData buffData = channel.PostCommand("getSystemData", 6, userGirls.presentBuff) as BuffData;
            NGUITools.SetActive(tex_buffIcon.gameObject, true);
            SetUITexture(tex_buffIcon, buffData.buffIcon, 1f);
        }
        else
        {
            NGUITools.SetActive(tex_buffIcon.gameObject, false);
        }
    }

    /// <summary>
    /// Hides both loading screens shown in `Start`, 0.2 s after the model commands.
    /// </summary>
    private IEnumerator HideLoading()
    {
        yield return new WaitForSeconds(0.2f);
        channel.Notify("hideResLoading");
        channel.Notify("hideTransLoading");
    }

    /// <summary>
    /// Enables the guide module and, after 0.2 s, signals that the module finished opening.
    /// </summary>
    private IEnumerator StartGuide()
    {
        GuideModule.EnableGuideModule = true;
        yield return new WaitForSeconds(0.2f);
        channel.Notify("openModuleEnd");
    }

    /// <summary>
    /// Draws or updates the friend's model in slot 2 from the friend's own part IDs.
    /// </summary>
    private void ShowFriendGirl()
    {
        channel.Notify("showResLoading");
        ProtoUserFriend userFriend = employBusiness.GetEmployById(employID);
        if (isFirstShowFriendRole)
        {
            VSpriteInfo info = new VSpriteInfo();
            info.id = 2;//示例：1,nio
            info.isBoss = 0;
            info.level = 1;
            info.AddWeaponId(userFriend.girl.weapon1);//武器
            info.AddOutfitId(userFriend.girl.outfit); //战衣
            info.AddAddonsId(userFriend.girl.addons); //追加选项按钮*/
            info.dirX = 1;
            info.name = "nio1";
            info.roleID = userFriend.girl.girlID;
            info.scale = 0.20f;
            info.y = -0.2f;
            info.x = -0.07f;
            channel.PostCommand(BattleFieldCommandConst.CREATE_SPRITE_TO_SHOW_GIRL_SCENE, info);

            StartCoroutine(StartGuide());
        }
        else
        {
            channel.PostCommand("createModelToChange", 2, OtakuOutfitType.LEG, userFriend.girl.outfit,userFriend.girl.girlID); 
            channel.PostCommand("createModelToChange", 2, OtakuOutfitType.WEAPON, userFriend.girl.weapon1,userFriend.girl.girlID); 
            channel.PostCommand("createModelToChange", 2, OtakuOutfitType.CANON, userFriend.girl.addons,userFriend.girl.girlID); 
        }

        StartCoroutine(HideLoading());
    }

    /// <summary>
    /// Same as `ShowFriendGirl` but with the player's second girl. It shares slot 2 and
    /// `isFirstShowFriendRole`.
    /// </summary>
    private void ShowSecondGirl()
    {
        channel.Notify("showResLoading");
        Dictionary<ProtoGirlEquipPosition, int> girlEquips = girlBusiness.GirlEquipsById(secondGirlID);
        if (isFirstShowFriendRole)
        {
            VSpriteInfo info = new VSpriteInfo();
            info.id = 2;//示例：1,nio
            info.isBoss = 0;
            info.level = 1;
            info.AddWeaponId(girlEquips[ProtoGirlEquipPosition.Weapon1]);//武器
            info.AddOutfitId(girlEquips[ProtoGirlEquipPosition.Outfit]); //战衣
            info.AddAddonsId(girlEquips[ProtoGirlEquipPosition.Addons]); //追加选项按钮*/
            info.dirX = 1;
            info.name = "nio";
            info.roleID = secondGirlID;
            info.scale = 0.20f;
            info.y = -0.2f;
            info.x = -0.07f;
            channel.PostCommand(BattleFieldCommandConst.CREATE_SPRITE_TO_SHOW_GIRL_SCENE, info);

            StartCoroutine(StartGuide());
        }
        else
        {
            channel.PostCommand("createModelToChange", 2, OtakuOutfitType.LEG, girlEquips[ProtoGirlEquipPosition.Outfit],secondGirlID); 
            channel.PostCommand("createModelToChange", 2, OtakuOutfitType.WEAPON, girlEquips[ProtoGirlEquipPosition.Weapon1],secondGirlID); 
            channel.PostCommand("createModelToChange", 2, OtakuOutfitType.CANON, girlEquips[ProtoGirlEquipPosition.Addons],secondGirlID); 
        }

        StartCoroutine(HideLoading());
    }

    /// <summary>
    /// Sets `isEquipSettingFightView` and removes this module. `OnDestroy` reads the flag and opens
    /// the equip-setting screen, while `isSecondGirl` tells that screen which position is being
    /// edited.
    /// </summary>
    private void OnShowChooseRole(GameObject btn)
    {
        SoundManager.PlaySound(4132, null, 1f);
        girlBusiness.isEquipSettingFightView = true;
        girlBusiness.isSecondGirl = false;
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_READY_FIGHT);
    }

    private void OnShowChooseRole2(GameObject btn)
    {
        SoundManager.PlaySound(4132, null, 1f);
        girlBusiness.isEquipSettingFightView = true;
        girlBusiness.isSecondGirl = true;
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_READY_FIGHT);
    }

    /// <summary>
    /// Moves the selection marker from the old girl to the clicked one, makes her the fighting girl
    /// and redraws the stats.
    /// </summary>
    private void OnClickRole(GameObject btn)
    {
        SoundManager.PlaySound(4132, null, 1f);
        NGUITools.SetActive(roleChoose[girlID], false);
        girlID = (int)GetUIData(btn).data; 
        NGUITools.SetActive(roleChoose[girlID], true);
        girlBusiness.currentBattleGirlsID[ProtoGirlStatus.Fighting] = girlID;
        NGUITools.SetActive(spr_leftDown, true);
        InitView();
    }

    /// <summary>
    /// First step of the attack chain. It runs once per press until `ChangeCanClick` resets the
    /// flags, and the mask blocks other input meanwhile.
    /// </summary>
    private void OnGoAttack(GameObject btn)
    {
        if (isClickAttack)
        {
            SoundManager.PlaySound(4132, null, 1f);
            NGUITools.SetActive(Mask, true);
            channel.Notify("openModuleEnd");
            isClickAttack = false;
            StartCoroutine(ChangeCanClick());
            // The reply arrives as `set_support_notify`, handled by `SetFightSupportBack`, which
            // sends the girl status next.
            channel.Net.HTTP_SET_FIGHT_SUPPORTER(supporterBusiness.currentBattleGirlID);                
        }
    }

    /// <summary>
    /// Recovery timer: if the chain stalls, attacking and input return after 10 s whether or not
    /// the battle started.
    /// </summary>
    private IEnumerator ChangeCanClick()
    {
        yield return new WaitForSeconds(10f);
        isClickAttack = true; isClickAttack1 = true; isClickAttack2 = true;
        NGUITools.SetActive(Mask, false);
    }

    /// <summary>
    /// Second reply of the chain. Two-girl levels skip the friend request and go straight to battle
    /// start. Other levels set the hired friend first, whose reply calls `NotifyEmployChange`.
    /// </summary>
    private object OnSetGrilSucc(object[] values)
    {
        if (isClickAttack1)
        {
            isClickAttack1 = false;
            if (battleData.doubleGirl == 1)
                NotifyEmployChange(null);
            else
                channel.Net.HTTP_SET_EMPLOYFRIEND(employID);
        }
        return null;
    }
    /// <summary>
    /// Last request of the chain. It starts the battle for the current level with `fightCount` from
    /// the slider, or 1.
    /// </summary>
    private object NotifyEmployChange(object[] values)
    {
        if (isClickAttack2)
        {
            isClickAttack2 = false;
            employBusiness.currentEmployID = employID;
            channel.Net.HTTP_START_BATTLE(dropBusiness.currentLevelID, dropBusiness.fightCount);
        }
        return null;
    }

    /// <summary>
    /// Battle accepted. It adds the animation module and leaves 1 s before tearing this screen
    /// down.
    /// </summary>
    private object OnGoAttackSucc(object[] values)
    {
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_CONTROLLERANIMATION);

        TimerUtil.SetTimeout(DelayLoading, 1f, null);
        return null;
    }

    /// <summary>
    /// Records the scene as the last one played, frees the show scene and resources, removes this
    /// module and the main module, then enters the battle scene.
    /// </summary>
    private void DelayLoading()
    {
        dropBusiness.activityLastSceneID = dropBusiness.sceneID;
        channel.PostCommand(BattleFieldCommandConst.DESTROY_SHOW_GIRL_SCENE);
        channel.PostCommand("destroyAllResources");
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_READY_FIGHT);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_MAIN);
        channel.PostCommand("enterScene");
    }
    /// <summary>
    /// Removes the listeners added in `Start`. The equip-setting switch happens only when a
    /// choose-girl button set the flag.
    /// </summary>
    private void OnDestroy()
    {
        channel.PostCommand(BattleFieldCommandConst.DESTROY_SHOW_GIRL_SCENE);
        channel.RemoveDataListener("setGirlNotify", OnSetGrilSucc);
        channel.RemoveDataListener("startBattleNotify",OnGoAttackSucc);
        channel.RemoveDataListener("setEmployNotify", NotifyEmployChange);
        channel.RemoveDataListener("supporter_notify", this.SupportUpdateSucc);
        channel.RemoveDataListener("set_support_notify", this.SetFightSupportBack);
        if (girlBusiness.isEquipSettingFightView)
        {
            channel.Notify("changeModule", ModuleConst.MODULE_EQUIP_SETTING);
        }
    }

    /// <summary>
    /// Must be called before `Start`, which uses `channel` on its first line.
    /// </summary>
    public void SetChannel(CommandChannel _channel, ReadyFightMoudle _readyFightMoudle)
    {
        channel = _channel;
        readyFightMoudle = _readyFightMoudle;
    }

    /// <summary>
    /// Computes the friend's attack, defense and hp from the level table, affection bonuses, core
    /// stats and equipment. A missing level row leaves the base stats at 0.
    /// </summary>
    private Dictionary<string, int> GetAttackDefenseHPCount()
    {
        ProtoUserFriend userFriend = employBusiness.GetEmployById(employID);
        Dictionary<int, int> likeData = girlBusiness.GetGirlLikeProp(userFriend.girl.girlID, userFriend.girl.favorLevel);
        Dictionary<string, int> tem = new Dictionary<string, int>();

        int attackCount = 0, defenseCount = 0, hpCount = 0, roleAttackCount = 0, roleDefenseCount = 0, roleHpCount = 0;
        foreach (RolelevelData rolelevelData in _rolelevelDatas.Values)
        {
            if (rolelevelData.roleID == userFriend.girl.girlID && rolelevelData.level == userFriend.girl.level)
            {
                roleAttackCount = rolelevelData.attack;
                roleDefenseCount = rolelevelData.physicalDefence;
                roleHpCount = rolelevelData.hp;
                break;
            }
        }
        int weaponMainLevel = userFriend.girl.weapon1;
        int weaponLowLevel = userFriend.girl.weapon2;
        int wingID = userFriend.girl.outfit;
        int backPackLevel = userFriend.girl.addons;

        // Base attack is raised by a percentage and a flat value from the affection table, rounded
        // by `Convert.ToInt32`, then core attack is added. Example: base 200, 10% and +5 give 225,
        // plus core 30 gives 255. The affection dictionary must hold the four keys read here.
        attackCount = System.Convert.ToInt32(roleAttackCount * (1 + likeData[506] *0.01) + likeData[501]) + userFriend.core.attack;
        // A part ID of 0 means nothing equipped and adds nothing. Both weapons add their attack.
        if (weaponMainLevel != 0)
        {
            attackCount += ((WeaponData)channel.PostCommand("getSystemData", 74, weaponMainLevel)).attack;
        }
        if (weaponLowLevel != 0)
        {
            attackCount += ((WeaponData)channel.PostCommand("getSystemData", 74, weaponLowLevel)).attack;
        }
        // Defense gets no affection bonus, only core and outfit. Hp follows the attack formula
        // with its own two affection keys.
        defenseCount = roleDefenseCount + userFriend.core.defence;
        hpCount = System.Convert.ToInt32(roleHpCount * (1 + likeData[510] *0.01) + likeData[504]) + userFriend.core.hp;
        if (wingID != 0)
        {
            friendOutfitData = channel.PostCommand("getSystemData", 47, wingID) as OutfitData;
            defenseCount += friendOutfitData.defence;
            hpCount += friendOutfitData.hp;
        }
        if (backPackLevel != 0)
        {
            hpCount += ((AddonsData)channel.PostCommand("getSystemData", 1, backPackLevel)).hp;
        }
        
        tem["attack"] = attackCount;
        tem["defense"] = defenseCount;
        tem["hp"] = hpCount;

        return tem;
    }

    /// <summary>
    /// Shows either the call button, when no usable supporter is set, or the chosen supporter's
    /// card with its remaining count and two skills.
    /// </summary>
    private void InitSupport()
    {
        NGUITools.SetActive(taskInfo, true); NGUITools.SetActive(supportGirl, true);NGUITools.SetActive(callSupportGirls, false);
        int currentID = supporterBusiness.currentBattleGirlID;
        // A supporter with no pieces left counts as none, so the call button appears instead of an
        // empty card.
        if (currentID > 0 && supporterBusiness.GetSupporterByID(currentID).pieceCount == 0)
        {
            currentID = 0;
        }
        //没有当前出战支援，显示召唤界面
        if (currentID <= 0)
        {
            supporterBusiness.currentBattleGirlID = 0;
            readyBuySupportID = supporterBusiness.currentBattleGirlID;
            NGUITools.SetActive(btn_callGirls, true);
            NGUITools.SetActive(showSupportItem, false);
            UIEventListener.Get(btn_callGirls).onClick = this.OnClickCallSupport;
        }
        else
        {
            readyBuySupportID = supporterBusiness.currentBattleGirlID;
            NGUITools.SetActive(btn_callGirls, false);
            NGUITools.SetActive(showSupportItem, true);
            SupportData supportData = channel.PostCommand("getSystemData", 69, currentID) as SupportData;

            channel.PostCommand("setUITexture", Texture_supportHead, supportData.icon);
            lbl_supportName.text = supportData.name;
            lbl_supportNum.text = GameTools.ToLanguage("剩余") + ":[ffff00]" + supporterBusiness.GetSupporterByID(currentID).pieceCount;
            
            // `skillID` and `passiveSkillIDs` are each parsed as one integer, so a list in either
            // field makes `int.Parse` throw.
            SkillData skillData = channel.PostCommand("getSystemData", 64, int.Parse(supportData.skillID)) as SkillData;
            SkillData skillDataPassive = channel.PostCommand("getSystemData", 64, int.Parse(supportData.passiveSkillIDs)) as SkillData;

            Texture_skill1.GetComponent<UILabel>().text = " " + skillData.describe; ;
            Texture_skill2.GetComponent<UILabel>().text = " " + skillDataPassive.describe;

            // Skill IDs are stored on the labels for a tip handler to read back.
            GetUIData(Texture_skill1).data = skillData.id;
            GetUIData(Texture_skill2).data = skillDataPassive.id;
            // Clicking the current card reopens the supporter list.
            UIEventListener.Get(Sprite_Support_bg).onClick = this.OnClickCallSupport;
        }

    }

    /// <summary>
    /// Opens the supporter list only if at least one supporter is unlocked. Otherwise it shows an
    /// alert.
    /// </summary>
    private void OnClickCallSupport(GameObject btn)
    {
        SoundManager.PlaySound(4132, null, 1f);
        bool isNull = true;
        List<int> supporters = supporterBusiness.GetSupporterIDs();
        foreach (int id in supporters)
        {
            if (supporterBusiness.GetSupporterByID(id).unlocked)
            {
                isNull = false;
                break;
            }
        }

        if (isNull)
        {
            Alert.Show(60002, 1, null, null, null, true, "确定", "取消");
            return;
        }
        CallSupporterList();
    }

    /// <summary>
    /// Removes every earlier list entry. `GetComponentsInChildren` includes the grid itself, which
    /// is skipped.
    /// </summary>
    private void ClearTable()
    {
        Transform[] trs = supportGrid.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trs)
        {
            if (t != supportGrid.transform)
            {
                NGUITools.Destroy(t.gameObject);
            }
        }

        // Moves the scroll view by its current y offset negated, cancelling the vertical scroll
        // before new items are added.
        Vector3 scrollVector = ScrollView.transform.localPosition;
        scrollVector.y = scrollVector.y * (-1);
        ScrollView.MoveRelative(scrollVector);
    }

    /// <summary>
    /// Replaces the task panel with a fresh list of unlocked supporters.
    /// </summary>
    private void CallSupporterList()
    {
        NGUITools.SetActive(taskInfo, false);NGUITools.SetActive(supportGirl, false);NGUITools.SetActive(callSupportGirls, true);
        ClearTable();
        List<int> supporters;
        supporters = supporterBusiness.GetSupporterIDs();
        foreach (int id in supporters)
        {
            if (supporterBusiness.GetSupporterByID(id).unlocked)
            {
                GameObject supporter = AddChild(supportGrid, "showSupportItem");
                SupportData supportData = channel.PostCommand("getSystemData", 69, id) as SupportData;
                this.GetChildComponent<UILabel>(supporter, "lbl_supportName").text = supportData.name;
                this.GetChildComponent<UILabel>(supporter, "lbl_supportNum").text = GameTools.ToLanguage("剩余") + ":[ffff00]" + supporterBusiness.GetSupporterByID(id).pieceCount;
                GameObject skill1 = GetChild(supporter, "Texture_skill1");
                GameObject skill2 = GetChild(supporter, "Texture_skill2");

                channel.PostCommand("setUITexture", this.GetChildComponent<UITexture>(supporter, "Texture_supportHead"), supportData.icon);

                SkillData skillData = channel.PostCommand("getSystemData", 64, int.Parse(supportData.skillID)) as SkillData;
                SkillData skillPassiveData = channel.PostCommand("getSystemData", 64, int.Parse(supportData.passiveSkillIDs)) as SkillData;
                skill1.GetComponent<UILabel>().text = " " + skillData.describe; ;
                skill2.GetComponent<UILabel>().text = " " + skillPassiveData.describe;

                GetUIData(skill1).data = skillData.id;
                GetUIData(skill2).data = skillPassiveData.id;

                var bg = GetChild(supporter, "Sprite_Support_bg");

                // The supporter ID on the background is what `OnClickChooseSupport` reads back.
                GetUIData(bg).data = id;

                UIEventListener.Get(GetChild(supporter, "Sprite_Support_bg")).onClick = this.OnClickChooseSupport;
            }
        }
        // Lays out the newly added items in the grid.
        supportGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Selects a supporter that still has pieces. One with none opens the buy panel for it, and
    /// `readyBuySupportID` remembers which one.
    /// </summary>
    private void OnClickChooseSupport(GameObject btn)
    {
        SoundManager.PlaySound(4132, null, 1f);

        readyBuySupportID = (int)GetUIData(btn).data;
        if (supporterBusiness.GetSupporterByID(readyBuySupportID).pieceCount > 0)
        {
            supporterBusiness.currentBattleGirlID = readyBuySupportID;
            InitSupport();
        }
        else
        {
            ShowBuySupport();
        }
    }

    /// <summary>
    /// Shows the piece item's icon for the supporter in `readyBuySupportID`.
    /// </summary>
    private void ShowBuySupport()
    {
        SupportData supportData = channel.PostCommand("getSystemData", 69, readyBuySupportID) as SupportData;
        ItemData itemData = channel.PostCommand("getSystemData", 30, supportData.pieceID) as ItemData;
        channel.PostCommand("setUITexture", Texture_supportIcon, itemData.icon);
        NGUITools.SetActive(BuySupportPanel, true);
    }

    private void CloseBuySupport(GameObject btn)
    {
        SoundManager.PlaySound(4115, null, 1f);
        NGUITools.SetActive(BuySupportPanel, false);
    }

    /// <summary>
    /// Needs at least 50 crystal. Otherwise it closes the panel with an alert. A successful buy
    /// requests 1 piece, and its reply reaches `SupportUpdateSucc`.
    /// </summary>
    private void OkBuySupport(GameObject btn)
    {
        SoundManager.PlaySound(4115, null, 1f);
        GameUserBusinessObject gameUserBusiness = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        if (gameUserBusiness.gameUserProto.crystal < 50)
        {
            Alert.Show(30007, 1, null, null, null, true, "确定", "取消");
            NGUITools.SetActive(BuySupportPanel, false);
        }
        else
            channel.Net.HTTP_BUY_SUPPORTER_PIECE(readyBuySupportID, 1);

    }

    /// <summary>
    /// Clears the chosen supporter, so `InitSupport` shows the call button and the attack sends
    /// supporter 0.
    /// </summary>
    private void OnCannelSupport(GameObject btn)
    {
        SoundManager.PlaySound(4115, null, 1f);
        supporterBusiness.currentBattleGirlID = 0;

        InitSupport();
    }

    /// <summary>
    /// Shows the tip for the skill ID stored on the clicked label.
    /// </summary>
    private void ShowSkillTip(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1f);
        ItemViewer.Channel.PostCommand("ShowItemTip", (int)GetUIData(go).data, true);
    }

    /// <summary>
    /// Reply to a piece purchase. The bought supporter becomes current and the card is redrawn,
    /// unless an attack is in progress.
    /// </summary>
    private object SupportUpdateSucc(object[] values)
    {
        if (isClickAttack)
        {
            supporterBusiness.currentBattleGirlID = readyBuySupportID;
            CloseBuySupport(null);
            
            InitSupport();
        }
        return null;
    }

    /// <summary>
    /// Second step of the chain. It sends both girl IDs, with 0 when there is no second girl, and
    /// the reply arrives as `setGirlNotify`.
    /// </summary>
    private object SetFightSupportBack(object[] values)
    {
        channel.Net.HTTP_SET_GIRLSTATUES(girlID, secondGirlID);
        return null;
    }

    void OnClickChooseFriend(GameObject btn)
    {
        SoundManager.PlaySound(4132, null, 1f);
        // When a friend is already shown, marks slot 2 as existing, so the next ShowFriendGirl
        // swaps parts instead of creating a new model.
        if (employID != 0) { isFirstShowFriendRole = false; }
        readyFightMoudle.OpenSelectFriendFight(this.ChangeEmploy); 
    }

    /// <summary>
    /// Fills the reward slot. `Util.GetExcelType` gives the data table for the ID, and the switch
    /// reads icon, star and level from the matching type.
    /// </summary>
    private void InitGoods(GameObject item, int _goodsID,int _goodsNum)
    {
        int type;
        string icon;
        int star;
        int level = 0;
        type = Util.GetExcelType(_goodsID);
        object data = channel.PostCommand("getSystemData", type, _goodsID);
        GameObject tem= GetChild(item, "img_goods");
        UIEventListener.Get(tem).onClick = this.ShowTips;
        // The `data` object is cast to the class that matches `type`, so a mismatch throws
        // `InvalidCastException`. Any type not listed is read as `ItemData`, and level stays 0 for
        // those and for type 45.
        switch (type)
        {
            case 74:
                WeaponData weaponData = (WeaponData)data;
                icon = weaponData.thumbIconID;
                star = weaponData.starLevel;
                level = weaponData.additionLevel;
                GetUIData(tem).data= weaponData.id;
                break;
            case 47:
                OutfitData outfitData = (OutfitData)data;
                icon = outfitData.thumbIconID;
                star = outfitData.starLevel;
                level = outfitData.additionLevel;
                GetUIData(tem).data = outfitData.id;
                break;
            case 1:
                AddonsData addonsData = (AddonsData)data;
                icon = addonsData.thumbIconID;
                star = addonsData.starLevel;
                level = addonsData.additionLevel;
                GetUIData(tem).data = addonsData.id;
                break;
            case 45:
                NewslotData newslotData = (NewslotData)data;
                icon = newslotData.icon;
                star = newslotData.starLevel;
                GetUIData(tem).data = newslotData.id;
                break;
            default:
                ItemData itemData = (ItemData)data;
                icon = itemData.icon;
                star = itemData.starLevel;
                GetUIData(tem).data = itemData.id;
                break;
        }

        InitGoodsItem(item, icon, star, _goodsNum, type, level);
    }
    /// <summary>
    /// Shows the tip for the reward ID stored on the icon, passing false where the skill tip passes
    /// true.
    /// </summary>
    private void ShowTips(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1f);
        ItemViewer.Channel.PostCommand("ShowItemTip", (int)GetUIData(go).data, false);
    }
}
