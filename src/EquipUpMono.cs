/*
 * Drives an equipment panel with two views, enhancing and rank breakthrough, and the isUpView flag
 * chooses between them. Start caches UI references and business objects from the channel, wires
 * the buttons, and calls InitView. InitView rebuilds the active view from the current item's table
 * row, which is a weapon, outfit or addon row chosen by Util.GetExcelType. OnClickUp checks local
 * flags and sends an enhance or rank-up request. The reply arrives through "enhance_notify" at
 * OnItemNotify, which switches to the upgraded item and calls OnUpSucc and then InitView. The
 * flags isNoWait, isCanUp, isItemNotify and errorTipCode carry state between these steps.
 */
using RalriBex.ArmorGirl.Protocol;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipUpMono : BaseMono
{
    /// <summary>
    /// Assigned by SetChannel. All data lookups, network requests and notifications in this class
    /// go through it, so it must be set before Start runs.
    /// </summary>
    private CommandChannel channel;
    private EquipInfoModule infoModule;
    private UISprite starLevel;         //精英品阶
    private UITexture equipIcon;        //装备图标
    private UILabel eguipName;          //装备名字
    private UILabel lbl_enhanceLevel;   //强化等级
    private GameObject btn_close;       //关闭按钮
    private GameObject btn_strengthen;  //强化按钮
    private GameObject btn_corenotice;  //核心说明按钮
    private UITexture tex_corenotice;   //核心说明
    private UISprite spr_upType1;       //强化增加属性类型
    private UILabel lbl_old1;           //旧属性
    private UILabel lbl_new1;           //新属性
    private UILabel lbl_type1;          //属性名称
    private UISprite spr_upType2;       //强化增加属性类型
    private UILabel lbl_old2;           //旧属性
    private UILabel lbl_new2;           //新属性
    private UILabel lbl_type2;          //属性
    private UILabel lbl_upTip;          //增加强化Tip
    private UILabel lbl_upMoney;        //强化花费
    private UILabel lbl_hp;             //核心黑水晶生命加成
    private UILabel lbl_attack;         //核心黑水晶攻击加成
    private UILabel lbl_defence;        //核心黑水晶防御加成
    private UILabel lbl_hpAdd;          //本次生命增加
    private UILabel lbl_attackAdd;      //本次攻击增加
    private UILabel lbl_defenceAdd;     //本次防御增加
    /// <summary>
    /// Table row ID of the item on display, copied from itemBusiness.equipmentId on each InitView.
    /// The next enhance level is read from the row at equipID + 1.
    /// </summary>
    private int equipID;                //装备ID
    /// <summary>
    /// Group shared by every enhance level of the same item. OnItemNotify uses it to find this item
    /// among the items the server updated.
    /// </summary>
    private int groupID;                //装备组ID
    /// <summary>
    /// OnClickUp sends a request only while this is true and otherwise shows alert 60019. InitView
    /// and BreakAni set it back to true.
    /// </summary>
    private bool isCanUp = true;        //检测材料是否足够
    /// <summary>
    /// -1 means the combat power has not been shown yet. The first OnUpdateCoreNum writes the value
    /// directly, and later calls animate from the old value to the new one.
    /// </summary>
    private int fightNum = -1;          //战斗力
    private UILabel lbl_fightNumShow;   //战斗力显示
    /// <summary>
    /// Click lock. OnClickUp clears it when a request goes out. It is set again by ChangeWait two
    /// seconds later, by InitView, or at the end of BreakAni, so repeated taps cannot send
    /// duplicate requests.
    /// </summary>
    private bool isNoWait = true;       //是否等待操作
    private ItemBusinessObject itemBusiness;               //道具数据对象
    private CoreAdditionBusinessObject coreBusiness;       //核心黑水晶数据对象
    private GameUserBusinessObject userBusiness;           //玩家数据对象
    /// <summary>
    /// True from a server reply until the rebuild it triggers has used it. While true, InitView
    /// keeps the success effects running and the break view draws one rank fewer, so BreakAni can
    /// animate the newest rank.
    /// </summary>
    private bool isItemNotify = false;
    /// <summary>
    /// Handle of the running ShowFightNum, so a new count can stop the old one first.
    /// </summary>
    private Coroutine fightAni = null;
    private GameObject eff;
    private GameObject equip_movie;
    private GameObject LineMV;
    /// <summary>
    /// Rank of the owned item, refreshed in InitView. It is left unchanged when itemBusiness has no
    /// item with the current ID.
    /// </summary>
    private int nowRank = 0;
    /// <summary>
    /// Set by the Init methods when enhanceLevel has reached maxenhance. OnClickUp then shows alert
    /// 60018 instead of sending a request.
    /// </summary>
    private bool isMax = false;

    /// <summary>
    /// Non-zero blocks OnClickUp and shows this alert code instead. InitView resets it, and only
    /// ShowBreakView sets it, so it can be non-zero only in the break view.
    /// </summary>
    private int errorTipCode = 0;
    private GameObject ani;
    /// <summary>
    /// Five rank star sprites. GetInit binds them again to whichever info panel is active.
    /// </summary>
    private UISprite[] spr_BaseLVs = new UISprite[5];
    /// <summary>
    /// Filled only when GetInit runs with the break view active. The enhance view never uses it.
    /// </summary>
    private GameObject[] effBreak = new GameObject[5];

    #region 界面2
    private GameObject equipupwig;
    private GameObject breakwig;
    private GameObject btn_break;
    private GameObject btn_equipup;
    private GameObject equipInfo;
    private GameObject breakinfo;

    /// <summary>
    /// True shows the enhance view, false shows the breakthrough view.
    /// </summary>
    private bool isUpView = true;
    private UILabel lbl_breakmoney;
    private UILabel lbl_breaktechpt;
    /// <summary>
    /// Six rank slots, +0 through +5, each holding the aniarr, spr_breakspr, fillwig, lbl_curlvl
    /// and lbl_enhuplvl children.
    /// </summary>
    private GameObject[] Containers = new GameObject[6];
    private GameObject EquipUp_spr_item;

    private UILabel lab_prelvl;
    private UILabel lab_nextlvl;
    private UILabel lab_addoutafter;
    private UILabel lab_addoutbefore;
    private UILabel lab_afteratt;
    private UILabel lab_beforeatt;
    private UISprite spr_aftericon;
    private UISprite spr_beforeicon;

    private UILabel lbl_itemNum;
    /// <summary>
    /// Item ID of the breakthrough material, taken from the row's transformID.
    /// </summary>
    private int pieceID;
    private GameObject btn_breakthough;
    private UILabel lbl_upTip1;
    private UILabel lbl_upTip2;

    private UILabel lbl_technology;
    /// <summary>
    /// Format arguments for the errorTipCode alert. Only the missing enhance level check fills it.
    /// </summary>
    private string[] errorText;
    #endregion

    /// <summary>
    /// Unity calls this once. It depends on SetChannel having run already, because the business
    /// lookups below use channel.
    /// </summary>
    private void Start()
    {
        eff = GetSelfChild("eff");
        equipupwig = GetSelfChild("equipupwig");
        btn_break = GetSelfChild("btn_break");
        btn_equipup = GetSelfChild("btn_equipup");
        breakwig = GetSelfChild("breakwig");
        equipInfo = GetSelfChild("equipInfo");
        breakinfo = GetSelfChild("breakinfo");
        equip_movie = GetChild(self, "equip_movie");
        LineMV = GetChild(self, "LineMV");
        ani = GetSelfChild("ani");
        lbl_upTip1 = GetChildComponent<UILabel>(equipupwig, "lbl_upTip1");
        lbl_upTip2 = GetChildComponent<UILabel>(equipupwig, "lbl_upTip2");
        btn_breakthough = GetChild(breakwig, "btn_breakthough");
        lbl_technology = GetChildComponent<UILabel>(breakwig, "lbl_technology");

        lbl_itemNum = GetChildComponent<UILabel>(breakwig, "lbl_itemNum");
        lbl_breakmoney = GetChildComponent<UILabel>(breakwig, "lbl_breakmoney");
        lbl_breaktechpt = GetChildComponent<UILabel>(breakwig, "lbl_breaktechpt");
        lab_prelvl = GetChildComponent<UILabel>(breakwig, "lab_prelvl");
        lab_nextlvl = GetChildComponent<UILabel>(breakwig, "lab_nextlvl");
        lab_addoutafter = GetChildComponent<UILabel>(breakwig, "lab_addoutafter");
        lab_addoutbefore = GetChildComponent<UILabel>(breakwig, "lab_addoutbefore");
        lab_afteratt = GetChildComponent<UILabel>(breakwig, "lab_afteratt");
        lab_beforeatt = GetChildComponent<UILabel>(breakwig, "lab_beforeatt");
        spr_aftericon = GetChildComponent<UISprite>(breakwig, "spr_aftericon");
        spr_beforeicon = GetChildComponent<UISprite>(breakwig, "spr_beforeicon");
        EquipUp_spr_item = GetChild(breakwig, "EquipUp_spr_item");
        Containers[0] = GetChild(breakwig, "Container0");
        Containers[1] = GetChild(breakwig, "Container1");
        Containers[2] = GetChild(breakwig, "Container2");
        Containers[3] = GetChild(breakwig, "Container3");
        Containers[4] = GetChild(breakwig, "Container4");
        Containers[5] = GetChild(breakwig, "Container5");
        btn_close = GetChild(self, "btn_close");
        // Close, enhance, core notice, view tab and breakthrough buttons get their click handlers
        // here. The enhance and breakthrough buttons share OnClickUp, which checks isUpView to
        // decide which request to send.
        UIEventListener.Get(btn_close).onClick = OnClose;

        btn_strengthen = GetChild(self, "btn_strengthen");

        btn_corenotice = GetChild(self, "btn_corenotice");
        tex_corenotice = GetChild(self, "tex_corenotice").GetComponent<UITexture>();
        spr_upType1 = GetChildComponent<UISprite>(self, "spr_upType1");
        lbl_old1 = GetChildComponent<UILabel>(self, "lbl_old1");
        lbl_new1 = GetChildComponent<UILabel>(self, "lbl_new1");
        lbl_type1 = GetChildComponent<UILabel>(self, "lbl_type1");
        spr_upType2 = GetChildComponent<UISprite>(self, "spr_upType2");
        lbl_old2 = GetChildComponent<UILabel>(self, "lbl_old2");
        lbl_new2 = GetChildComponent<UILabel>(self, "lbl_new2");
        lbl_type2 = GetChildComponent<UILabel>(self, "lbl_type2");
        lbl_upTip = GetChildComponent<UILabel>(self, "lbl_upTip");
        // Cleared so a leftover tip does not show before InitWeapon or InitAddons writes it.
        lbl_upTip.text = string.Empty;
        lbl_upMoney = GetChildComponent<UILabel>(self, "lbl_upMoney");
        lbl_hp = GetChildComponent<UILabel>(self, "lbl_hp");
        lbl_attack = GetChildComponent<UILabel>(self, "lbl_attack");
        lbl_defence = GetChildComponent<UILabel>(self, "lbl_defence");
        lbl_hpAdd = GetChildComponent<UILabel>(self, "lbl_hpAdd");
        lbl_attackAdd = GetChildComponent<UILabel>(self, "lbl_attackAdd");
        lbl_defenceAdd = GetChildComponent<UILabel>(self, "lbl_defenceAdd");
        lbl_fightNumShow = GetChildComponent<UILabel>(self, "lbl_fightNumShow");

        // These business objects are fetched once and read by every later rebuild. The casts use
        // as, so an unexpected reply type leaves the field null.
        itemBusiness = channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
        coreBusiness = channel.PostCommand("getBusiness", "coreAddition") as CoreAdditionBusinessObject;
        userBusiness = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        // Overwrites the field's initial value of 90 with system row 70/31. int.Parse throws if
        // that value is not numeric.
        maxenhance = int.Parse((channel.PostCommand("getSystemData", 70, 31) as SysconfData).value);

        UIEventListener.Get(btn_strengthen).onClick = OnClickUp;

        UIEventListener.Get(btn_corenotice).onClick = ShowCoreNotice;
        UIEventListener.Get(tex_corenotice.gameObject).onClick = HideCoreNotice;
        UIEventListener.Get(btn_break).onClick = OnClickOpenBreak;
        UIEventListener.Get(btn_equipup).onClick = OnClickOpenUp;
        UIEventListener.Get(btn_breakthough).onClick = OnClickUp;
        // The break tab is shown only when the channel reports button 202 as open.
        btn_break.SetActive((bool)channel.PostCommand("GetButtonIsOpen", 202));

        // The view is built before the reply listener is added, and openModuleEnd is notified only
        // after both steps.
        InitView();
        channel.AddDataListener("enhance_notify", OnItemNotify);
        channel.Notify("openModuleEnd");

    }

    /// <summary>
    /// Binds the shared star, icon, name and level fields to the children of the given panel.
    /// equipInfo and breakinfo each have their own copies, so this runs on every InitView to point
    /// the fields at the active view.
    /// </summary>
    private void GetInit(GameObject parent)
    {
        spr_BaseLVs[0] = GetChildComponent<UISprite>(parent, "spr_BaseLV1");
        spr_BaseLVs[1] = GetChildComponent<UISprite>(parent, "spr_BaseLV2");
        spr_BaseLVs[2] = GetChildComponent<UISprite>(parent, "spr_BaseLV3");
        spr_BaseLVs[3] = GetChildComponent<UISprite>(parent, "spr_BaseLV4");
        spr_BaseLVs[4] = GetChildComponent<UISprite>(parent, "spr_BaseLV5");
        if (isUpView == false)
        {
            // Runs i from 1 to 5 and maps child "yiyou" + i to array index i - 1. Each break
            // effect starts hidden until ShowBreakView turns one on.
            for (int i = 1; i < 6; i++)
            {
                effBreak[i - 1] = GetChild(spr_BaseLVs[i - 1].gameObject, "yiyou" + i);
                NGUITools.SetActive(effBreak[i - 1], false);
            }
        }
        starLevel = GetChildComponent<UISprite>(parent, "starLevel");
        equipIcon = GetChildComponent<UITexture>(parent, "equipIcon");
        eguipName = GetChildComponent<UILabel>(parent, "eguipName");
        lbl_enhanceLevel = GetChildComponent<UILabel>(parent, "lbl_enhanceLevel");
    }

    #region 装备强化

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitView()
    {
        // Stops any running BreakAni or ShowFightNum before rebuilding. OnUpdateCoreNum below may
        // start a new count.
        StopAllCoroutines();
        // Errors are cleared so ShowBreakView can recompute them for the current rank.
        errorTipCode = 0;
        errorText = null;
        if (isUpView == true)
        {
            GetInit(equipInfo);
            NGUITools.SetActive(equipupwig, true);
            NGUITools.SetActive(breakwig, false);
            lbl_upTip1.text = GameTools.GetText(30065);
            lbl_upTip2.text = GameTools.GetText(30066);
            // When the rebuild comes from a server reply, the effects OnUpSucc just started are
            // left running rather than cut off.
            if (isItemNotify == false)
            {
                NGUITools.SetActive(eff, false);
                NGUITools.SetActive(LineMV, false);
                NGUITools.SetActive(equip_movie, false);
            }
            // Reset here only in the enhance view. In the break view, ShowBreakView reads the flag
            // first and then clears it.
            isItemNotify = false;
        }
        else
        {
            GetInit(breakinfo);
            NGUITools.SetActive(breakwig, true);
            NGUITools.SetActive(equipupwig, false);
            lbl_technology.text = userBusiness.gameUserProto.TechnologyPoint.ToString();
        }
        errorTipCode = 0;
        // Read again each time because OnItemNotify may have pointed equipmentId at the upgraded
        // item's row.
        equipID = itemBusiness.equipmentId;
        if (itemBusiness.GetItemByID(equipID) != null)
        {
            nowRank = (itemBusiness.GetItemByID(equipID)).Rank;
        }
        // The core notice texture is reloaded and hidden on every rebuild, so an open notice
        // closes when the view changes.
        channel.PostCommand("setUITexture", tex_corenotice, GameState.Geti18nName("bg_corenotice1"));
        tex_corenotice.gameObject.SetActive(false);
        NGUITools.SetActive(lbl_attackAdd.gameObject, false);
        NGUITools.SetActive(lbl_defenceAdd.gameObject, false);
        NGUITools.SetActive(lbl_hpAdd.gameObject, false);
        NGUITools.SetActive(lbl_upMoney.gameObject, true);
        // The type code selects the table: 74 for weapons, 47 for outfits and 1 for addons. Any
        // other code leaves the item fields from the previous build on screen.
        int excelType = Util.GetExcelType(equipID);
        object data;
        data = channel.PostCommand("getSystemData", excelType, equipID);
        switch (excelType)
        {
            //武器
            case 74:
                InitWeapon((WeaponData)data);
                break;
            //胸甲
            case 47:
                InitOutfit((OutfitData)data);
                break;
            //腰带
            case 1:
                InitAddons((AddonsData)data);
                break;
        }
        OnUpdateCoreNum();
        // Clears the click lock and cancels the two-second ChangeWait timer started by OnClickUp,
        // because the rebuild reflects the reply.
        if (isUpView == true || isItemNotify == false)
        {
            isCanUp = true;
            isNoWait = true;
            CancelInvoke("ChangeWait");
        }
    }

    /// <summary>
    /// Enhance views treat an enhanceLevel at or above this value as maxed.
    /// </summary>
    int maxenhance = 90;
    //获取最大强化等级
    private int GetMaxUpLevel(int starLevel, int isPlus, int rank)
    {
        // The cap is the player level / 2 (integer division) plus the addStrengthenMaxLevel of
        // advance row starLevel*100 + isPlus*10 + rank. Rank 0 adds nothing. Example: level 41,
        // star 3, plus 1, rank 2 gives 20 plus the bonus from row 312.
        return userBusiness.gameUserProto.level / 2 + (rank == 0 ? 0 : (channel.PostCommand("getSystemData", 19, ((starLevel * 100) + (isPlus * 10) + rank)) as EquipadvanceData).addStrengthenMaxLevel);
    }

    /// <summary>
    /// 武器界面初始化
    /// </summary>
    /// <param name="data"></param>
    private void InitWeapon(WeaponData data)
    {
        // After a reply in the break view, one star fewer is lit so BreakAni can light the newest
        // one. Example: nowRank 3 lights indexes 0 and 1, and BreakAni lights index 2.
        int lvlen = isUpView == false && isItemNotify == true ? nowRank - 1 : nowRank;
        for (int i = 0; i < 5; i++)
        {
            // Stars at or past maxBreak are hidden. Unlike InitOutfit, slots between lvlen and
            // maxBreak keep whatever sprite they already have.
            if (i < lvlen) spr_BaseLVs[i].spriteName = "bg_equip_setting_star";
            else if (i >= data.maxBreak) NGUITools.SetActive(spr_BaseLVs[i].gameObject, false);
        }
        // Weapons show a single stat row, so the second stat row is hidden.
        NGUITools.SetActive(spr_upType2.gameObject, false);
        pieceID = data.transformID;
        groupID = data.groupID;
        eguipName.text = data.name;
        channel.PostCommand("setUITexture", equipIcon, data.iconID,1);
        equipIcon.MakePixelPerfect();
        starLevel.spriteName = GetCodeStar(data.starLevel, data.additionLevel);
        NGUITools.SetActive(lbl_enhanceLevel.gameObject, true);
        // Shown as current/cap, with the cap from GetMaxUpLevel for the current rank.
        lbl_enhanceLevel.text = data.enhanceLevel + "/" + GetMaxUpLevel(data.starLevel, data.splusSign, nowRank);
        if (isUpView == true)
        {
            lbl_type1.text = GameTools.ToLanguage("攻击");
            spr_upType1.spriteName = "icon_attack";
            spr_upType1.MakePixelPerfect();
            lbl_old1.text = data.attack.ToString();
            // Moves the new value 12 units right for each extra digit of the old value. Example:
            // attack 1500 has 4 digits, so x = 120 + 12*3 = 156.
            lbl_new1.transform.localPosition = new Vector3(120 + 12 * (data.attack.ToString().Length - 1), 8, 0);
            // Enhance levels of one item sit at consecutive IDs, so the next level is the row at
            // equipID + 1.
            if (data.enhanceLevel < maxenhance)
            {
                isMax = false;
                WeaponData data2 = channel.PostCommand("getSystemData", 74, equipID + 1) as WeaponData;
                lbl_new1.text = data2.attack.ToString();
                // The tip colours changed buff values with NGUI [6bef58]...[-] tags. All three are
                // coloured only when all three change. Otherwise only the first changed field, in
                // the order odds, time, type, is coloured. Example: odds and time both change, so
                // only odds is coloured.
                if (data.buffOdds != data2.buffOdds && data.buffTime != data2.buffTime && data.buffType != data2.buffType)
                {
                    lbl_upTip.text = "[6bef58]" + data2.buffOdds + "[-]" + GameTools.ToLanguage("%对敌人产生") + "[6bef58]" + data2.buffType + "[-]" + GameTools.ToLanguage("的效果，持续") + "[6bef58]" + data2.buffTime + "[-]" + GameTools.ToLanguage("秒");
                }
                else if (data.buffOdds != data2.buffOdds)
                {
                    lbl_upTip.text = "[6bef58]" + data2.buffOdds + "[-]" + GameTools.ToLanguage("%对敌人产生") + data2.buffType + GameTools.ToLanguage("的效果，持续") + data2.buffTime + GameTools.ToLanguage("秒");
                }
                else if (data.buffTime != data2.buffTime)
                {
                    lbl_upTip.text = data2.buffOdds + GameTools.ToLanguage("%对敌人产生") + data2.buffType + GameTools.ToLanguage("的效果，持续") + "[6bef58]" + data2.buffTime + "[-]" + GameTools.ToLanguage("秒");
                }
                else if (data.buffType != data2.buffType)
                {
                    lbl_upTip.text = data2.buffOdds + GameTools.ToLanguage("%对敌人产生") + "[6bef58]" + data2.buffType + "[-]" + GameTools.ToLanguage("的效果，持续") + data2.buffTime + GameTools.ToLanguage("秒");
                }
                else
                {
                    lbl_upTip.text = string.Empty;
                }

                NGUITools.SetActive(lbl_attackAdd.gameObject, true);

                // Places the gain just after the total core attack label, 10 units per digit.
                lbl_attackAdd.transform.localPosition = new Vector3(45 + coreBusiness.coreAddition.attack.ToString().Length * 10, 0, 0);
                // Gain in core attack for this enhance, taken as the next row minus the current
                // row.
                lbl_attackAdd.text = (data2.coreAttack - data.coreAttack).ToString();
                lbl_upMoney.text = data.enhanceGold.ToString();
                // Red means the player has too few coins. This only sets the colour and blocks
                // nothing.
                if (data.enhanceGold > userBusiness.gameUserProto.coin)
                {
                    lbl_upMoney.color = Color.red;
                }
                else
                {
                    lbl_upMoney.color = Color.green;
                }
            }
            else
            {
                // A maxed item shows "--" as its next value, and its cost and gain labels are
                // hidden.
                isMax = true;
                lbl_upTip.text = string.Empty;
                lbl_new1.text = "--";
                NGUITools.SetActive(lbl_attackAdd.gameObject, false);
                NGUITools.SetActive(lbl_upMoney.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(lab_addoutafter.gameObject, false);
            NGUITools.SetActive(lab_addoutbefore.gameObject, false);

            NGUITools.SetActive(spr_beforeicon.gameObject, true);
            // Rank 0 falls to the default case of GetWeaponPower and shows base power.
            lab_beforeatt.text = GetWeaponPower(data, nowRank).ToString();
            // Rank 5 is the top, so no after value is shown.
            if (nowRank < 5)
            {
                NGUITools.SetActive(spr_aftericon.gameObject, true);
                lab_afteratt.text = "[6bef58]" + GetWeaponPower(data, nowRank + 1);
            }
            else
            {
                NGUITools.SetActive(spr_aftericon.gameObject, false);
            }
            // ShowBreakView sets errorTipCode, so it runs after the shared fields are filled.
            ShowBreakView(data.starLevel, data.splusSign, nowRank, data.enhanceLevel);
        }
    }

    /// <summary>
    /// 护甲界面初始化
    /// </summary>
    /// <param name="data"></param>
    private void InitOutfit(OutfitData data)
    {
        pieceID = data.transformID;
        // Same rule as in InitWeapon: one star fewer right after a breakthrough reply.
        int lvlen = isUpView == false && isItemNotify == true ? nowRank - 1 : nowRank;
        for (int i = 0; i < 5; i++)
        {
            // Outfits also set the hidden star sprite on slots that can still be reached.
            if (i < lvlen) spr_BaseLVs[i].spriteName = "bg_equip_setting_star";
            else if (i >= data.maxBreak) NGUITools.SetActive(spr_BaseLVs[i].gameObject, false);
            else spr_BaseLVs[i].spriteName = "bg_equip_setting_hide_star";
        }
        groupID = data.groupID;
        eguipName.text = data.name;
        channel.PostCommand("setUITexture", equipIcon, data.iconID, 1);
        equipIcon.MakePixelPerfect();
        starLevel.spriteName = GetCodeStar(data.starLevel, data.additionLevel);
        NGUITools.SetActive(lbl_enhanceLevel.gameObject, true);
        lbl_enhanceLevel.text = data.enhanceLevel + "/" + GetMaxUpLevel(data.starLevel, data.splusSign, nowRank);
        if (isUpView == true)
        {
            lbl_type1.text = GameTools.ToLanguage("防御");
            spr_upType1.spriteName = "icon_defense";
            spr_upType1.MakePixelPerfect();
            lbl_type2.text = GameTools.ToLanguage("生命");
            spr_upType2.spriteName = "icon_hp";
            spr_upType2.MakePixelPerfect();
            lbl_old1.text = data.defence.ToString();
            lbl_new1.transform.localPosition = new Vector3(120 + 12 * (data.defence.ToString().Length - 1), 8, 0);
            lbl_old2.text = data.hp.ToString();
            lbl_new2.transform.localPosition = new Vector3(120 + 12 * (data.hp.ToString().Length - 1), 8, 0);
            if (data.enhanceLevel < maxenhance)
            {
                isMax = false;
                // Reads the next enhance level of this outfit from the row at equipID + 1 in table
                // 47.
                OutfitData data2 = channel.PostCommand("getSystemData", 47, equipID + 1) as OutfitData;
                lbl_new1.text = data2.defence.ToString();
                NGUITools.SetActive(lbl_defenceAdd.gameObject, true);
                lbl_defenceAdd.transform.localPosition = new Vector3(45 + coreBusiness.coreAddition.defence.ToString().Length * 10, 0, 0);
                lbl_defenceAdd.text = (data2.coreDefence - data.coreDefence).ToString();
                lbl_new2.text = data2.hp.ToString();
                // The hp value is shown, but only the core defence gain is shown for outfits.
                NGUITools.SetActive(lbl_hpAdd.gameObject, false);
                lbl_upMoney.text = data.enhanceGold.ToString();
                if (data.enhanceGold > userBusiness.gameUserProto.coin)
                {
                    lbl_upMoney.color = Color.red;
                }
                else
                {
                    lbl_upMoney.color = Color.green;
                }
            }
            else
            {
                isMax = true;
                lbl_new1.text = "--";
                lbl_new2.text = "--";
                NGUITools.SetActive(lbl_defenceAdd.gameObject, false);
                NGUITools.SetActive(lbl_hpAdd.gameObject, false);
                NGUITools.SetActive(lbl_upMoney.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(lab_addoutbefore.gameObject, true);
            NGUITools.SetActive(spr_beforeicon.gameObject, false);
            NGUITools.SetActive(spr_aftericon.gameObject, false);
            // The current passive is shown with its colour tags stripped. The next passive keeps
            // them, so only the upcoming one is highlighted.
            lab_addoutbefore.text = GetOutfitPassive(data, nowRank).Replace("[6bef58]", string.Empty).Replace("[-]", string.Empty);
            if (nowRank < 5)
            {
                NGUITools.SetActive(lab_addoutafter.gameObject, true);
                lab_addoutafter.text = GetOutfitPassive(data, nowRank + 1);
            }
            else
            {
                NGUITools.SetActive(lab_addoutafter.gameObject, false);
            }
            ShowBreakView(data.starLevel, data.splusSign, nowRank, data.enhanceLevel);
        }
    }

    /// <summary>
    /// 腰带界面初始化
    /// </summary>
    /// <param name="data"></param>
    private void InitAddons(AddonsData data)
    {
        pieceID = data.transformID;
        // Same rule as in InitWeapon: one star fewer right after a breakthrough reply.
        int lvlen = isUpView == false && isItemNotify == true ? nowRank - 1 : nowRank;
        for (int i = 0; i < 5; i++)
        {
            if (i < lvlen) spr_BaseLVs[i].spriteName = "bg_equip_setting_star";
            else if (i >= data.maxBreak) NGUITools.SetActive(spr_BaseLVs[i].gameObject, false);
        }
        NGUITools.SetActive(spr_upType2.gameObject, false);
        groupID = data.groupID;
        eguipName.text = data.name;
        channel.PostCommand("setUITexture", equipIcon, data.iconID,1);
        equipIcon.MakePixelPerfect();
        starLevel.spriteName = GetCodeStar(data.starLevel, data.additionLevel);
        NGUITools.SetActive(lbl_enhanceLevel.gameObject, true);
        lbl_enhanceLevel.text = data.enhanceLevel + "/" + GetMaxUpLevel(data.starLevel, data.splusSign, nowRank);
        if (isUpView == true)
        {
            lbl_type1.text = GameTools.ToLanguage("生命");
            spr_upType1.spriteName = "icon_hp";
            spr_upType1.MakePixelPerfect();
            lbl_old1.text = data.hp.ToString();
            lbl_new1.transform.localPosition = new Vector3(120 + 12 * (data.hp.ToString().Length - 1), 8, 0);

            if (data.enhanceLevel < maxenhance)
            {
                isMax = false;
                // Reads the next enhance level of this addon from the row at equipID + 1 in table
                // 1.
                AddonsData data2 = channel.PostCommand("getSystemData", 1, equipID + 1) as AddonsData;
                lbl_new1.text = data2.hp.ToString();
                // Same highlighting rule as the weapon tip: all three fields coloured only when
                // all three change, otherwise the first changed field.
                if (data.buffOdds != data2.buffOdds && data.buffTime != data2.buffTime && data.buffType != data2.buffType)
                {
                    lbl_upTip.text = "[6bef58]" + data2.buffOdds + "[-]" + GameTools.ToLanguage("%对敌人产生") + "[6bef58]" + data2.buffType + "[-]" + GameTools.ToLanguage("的效果，持续") + "[6bef58]" + data2.buffTime + "[-]" + GameTools.ToLanguage("秒");
                }
                else if (data.buffOdds != data2.buffOdds)
                {
                    lbl_upTip.text = "[6bef58]" + data2.buffOdds + "[-]" + GameTools.ToLanguage("%对敌人产生") + data2.buffType + GameTools.ToLanguage("的效果，持续") + data2.buffTime + GameTools.ToLanguage("秒");
                }
                else if (data.buffTime != data2.buffTime)
                {
                    lbl_upTip.text = data2.buffOdds + GameTools.ToLanguage("%对敌人产生") + data2.buffType + GameTools.ToLanguage("的效果，持续") + "[6bef58]" + data2.buffTime + "[-]" + GameTools.ToLanguage("秒");
                }
                else if (data.buffType != data2.buffType)
                {
                    lbl_upTip.text = data2.buffOdds + GameTools.ToLanguage("%对敌人产生") + "[6bef58]" + data2.buffType + "[-]" + GameTools.ToLanguage("的效果，持续") + data2.buffTime + GameTools.ToLanguage("秒");
                }
                else
                {
                    lbl_upTip.text = string.Empty;
                }
                NGUITools.SetActive(lbl_hpAdd.gameObject, true);
                // Places the gain just after the total core hp label, 10 units per digit.
                lbl_hpAdd.transform.localPosition = new Vector3(45 + coreBusiness.coreAddition.hp.ToString().Length * 10, 0, 0);
                lbl_hpAdd.text = (data2.coreHP - data.coreHP).ToString();
                lbl_upMoney.text = data.enhanceGold.ToString();
                if (data.enhanceGold > userBusiness.gameUserProto.coin)
                {
                    lbl_upMoney.color = Color.red;
                }
                else
                {
                    lbl_upMoney.color = Color.green;
                }
            }
            else
            {
                isMax = true;
                lbl_upTip.text = string.Empty;
                lbl_new1.text = "--";
                NGUITools.SetActive(lbl_hpAdd.gameObject, false);
                NGUITools.SetActive(lbl_upMoney.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(lab_addoutbefore.gameObject, true);
            NGUITools.SetActive(spr_beforeicon.gameObject, false);
            NGUITools.SetActive(spr_aftericon.gameObject, false);
            // The break view shows the skill name for the current rank and, in green, the name for
            // the next one.
            lab_addoutbefore.text = GetAddonsSkillName(data, nowRank);
            if (nowRank < 5)
            {
                NGUITools.SetActive(lab_addoutafter.gameObject, true);
                lab_addoutafter.text = "[6bef58]" + GetAddonsSkillName(data, nowRank + 1);
            }
            else
            {
                NGUITools.SetActive(lab_addoutafter.gameObject, false);
            }
            ShowBreakView(data.starLevel, data.splusSign, nowRank, data.enhanceLevel);
        }
    }

    /// <summary>
    /// Shared handler for the enhance and breakthrough buttons. isUpView decides whether an Enhance
    /// or a Rankup request is sent.
    /// </summary>
    private void OnClickUp(GameObject btn)
    {
        // In the break view, cost, material, level or top-rank problems found by ShowBreakView
        // stop the request here.
        if (errorTipCode > 0)
        {
            Alert.Show(errorTipCode, Alert.YES, errorText);
            return;
        }
        if (isUpView == true)
        {
            if (isMax == true)
            {
                SoundManager.PlaySound(4132);
                Alert.Show(60018, 1);
            }
            else
            {
                if (isNoWait == true)
                {
                    SoundManager.PlaySound(4132);
                    if (isCanUp == true)
                    {
                        // Locks clicks before sending the request. ChangeWait unlocks after two
                        // seconds even if no reply comes.
                        isNoWait = false;
                        Invoke("ChangeWait", 2.0f);
                        // Cleared so only the reply to this request sets it.
                        isItemNotify = false;
                        //强化请求
                        channel.Net.HTTP_ENHANCE_EQUIPMENT(equipID, (int)ITEMSTYPE.Enhance);
                    }
                    else
                    {
                        Alert.Show(60019, 1);
                    }
                }
            }
        }
        else
        {
            if (isNoWait == true)
            {
                SoundManager.PlaySound(4132);
                if (isCanUp == true)
                {
                    isNoWait = false;
                    Invoke("ChangeWait", 2.0f);
                    isItemNotify = false;
                    //强化请求
                    channel.Net.HTTP_ENHANCE_EQUIPMENT(equipID, (int)ITEMSTYPE.Rankup);
                }
                else
                {
                    Alert.Show(60019, 1);
                }
            }
        }
        // Notified after every path except the early errorTipCode return.
        channel.Notify("openModuleEnd");
    }

    /// <summary>
    /// Builds slots +0 to +5 from advance rows starLevel*100 + isPlus*10 + i. The slot equal to
    /// rank also fills the cost labels and sets errorTipCode. Example: star 4, plus 0, rank 2 reads
    /// rows 400 to 405, and row 402 gives the current cost.
    /// </summary>
    void ShowBreakView(int starLevel, int isPlus, int rank,int enhanceLevel)
    {
        for (int i = 0; i < 6; i++)
        {
            // The aniarr marker is hidden on every slot and shown again on the current one at the
            // end, or by BreakAni after a reply.
            NGUITools.SetActive(GetChild(Containers[i], "aniarr"), false);
            EquipadvanceData data = channel.PostCommand("getSystemData", 19, starLevel * 100 + isPlus * 10 + i) as EquipadvanceData;
            if (i > 0)
            {
                // After a reply, the newly reached slot is drawn as not yet broken so BreakAni can
                // fill it.
                if ((isItemNotify == true ? rank - 1 : rank) < i)
                {
                    GetChildComponent<UISprite>(Containers[i], "spr_breakspr").spriteName = "break_img_unbreak";
                    GetChildComponent<UISprite>(Containers[i], "fillwig").spriteName = "break_img_tobreak";
                }
                else
                {
                    GetChildComponent<UISprite>(Containers[i], "spr_breakspr").spriteName = "break_img_filled";
                    GetChildComponent<UISprite>(Containers[i], "fillwig").spriteName = "break_img_nextlvl";
                    GetChildComponent<UISprite>(Containers[i], "fillwig").fillAmount = 1;
                }
            }
            GetChildComponent<UILabel>(Containers[i], "lbl_curlvl").text = "+" + i;
            GetChildComponent<UILabel>(Containers[i], "lbl_enhuplvl").text = "+" + data.addStrengthenMaxLevel;
            // The checks run in order: money, technology points, then required enhance level, and
            // only the first failure is kept. The material check and the top-rank case below can
            // overwrite that code.
            if (i == rank)
            {
                if (data.moneyCost > userBusiness.gameUserProto.coin)
                {
                    errorTipCode = 30006;
                }
                else if (data.tecPointCost > userBusiness.gameUserProto.TechnologyPoint)
                {
                    errorTipCode = 40050;
                }
                else if (data.needStrengthen > enhanceLevel)
                {
                    errorTipCode = 40052;
                    // The required enhance level becomes the alert's format argument.
                    errorText = new string[1] { data.needStrengthen.ToString() };
                }
                lab_prelvl.text = GameTools.GetText(30064, "+" + i, "+" + data.addStrengthenMaxLevel);
                if (rank < 5)
                {
                    lbl_breakmoney.text = data.moneyCost.ToString();
                    lbl_breaktechpt.text = data.tecPointCost.ToString();
                    // Slots with a material cost show the item icon and owned/needed count. Owning
                    // none counts as 0 and sets 40053.
                    if (data.pieceCost > 0)
                    {
                        NGUITools.SetActive(EquipUp_spr_item, true);
                        ItemData itemdata = channel.PostCommand("getSystemData", 30, pieceID) as ItemData;
                        InitGoodsItem(EquipUp_spr_item, itemdata.icon, itemdata.starLevel, 0, 30, 0);
                        if (itemBusiness.GetItemByID(pieceID) != null)
                        {
                            lbl_itemNum.text = itemBusiness.GetItemByID(pieceID).stackNum + "/" + data.pieceCost;
                            if (itemBusiness.GetItemByID(pieceID).stackNum < data.pieceCost)
                            {
                                errorTipCode = 40053;
                            }
                        }
                        else
                        {
                            lbl_itemNum.text = "0/" + data.pieceCost;
                            errorTipCode = 40053;
                        }
                    }
                    else
                    {
                        NGUITools.SetActive(EquipUp_spr_item, false);
                    }
                    // data is swapped for the next rank's row only to label the next cap. The next
                    // loop iteration loads its own row.
                    data = channel.PostCommand("getSystemData", 19, starLevel * 100 + isPlus * 10 + (i + 1)) as EquipadvanceData;
                    lab_nextlvl.text = GameTools.GetText(30064, "+" + (i + 1), "+" + data.addStrengthenMaxLevel);
                }
                else
                {
                    lab_nextlvl.text = string.Empty;
                    lbl_breakmoney.text = "--";
                    lbl_breaktechpt.text = "--";
                    lab_nextlvl.text = "--";
                    NGUITools.SetActive(EquipUp_spr_item, false);
                    // At rank 5 every cost shows "--" and 40051 blocks further breakthrough
                    // requests.
                    errorTipCode = 40051;
                }
            }
        }
        // After a reply, the new star's effect is shown and BreakAni animates the slot at index
        // nowRank.
        if (isItemNotify == true)
        {
            isItemNotify = false;
            NGUITools.SetActive(effBreak[nowRank - 1], true);
            StartCoroutine(BreakAni());
        }
        else
        {
            // Without a reply, the marker goes straight to the slot equal to rank, which must be
            // between 0 and 5.
            NGUITools.SetActive(GetChild(Containers[rank], "aniarr"), true);
        }
    }
    /// <summary>
    /// 突破动画
    /// </summary>
    /// <returns></returns>
    IEnumerator BreakAni()
    {
        // Fills the new slot's bar by 0.04 every 0.02 s, which takes about 25 steps, roughly half
        // a second.
        var spr = GetChildComponent<UISprite>(Containers[nowRank], "fillwig");
        spr.spriteName = "break_img_nextlvl";
        spr.fillAmount = 0;
        while (spr.fillAmount < 1)
        {
            spr.fillAmount += 0.04f;
            yield return new WaitForSeconds(0.02f);
        }
        // The filled point grows from 0 over 10 steps of 0.15 to 1.5, shrinks over 5 steps of 0.10
        // to 1.0, then is set to exactly one.
        UISprite point = GetChildComponent<UISprite>(Containers[nowRank], "spr_breakspr");
        point.spriteName = "break_img_filled";
        point.transform.localScale = Vector3.zero;
        Vector3 v31 = new Vector3(0.15f, 0.15f, 0.15f);
        Vector3 v41 = new Vector3(0.10f, 0.10f, 0.10f);
        int times = 0;
        while (times < 15)
        {
            if (times < 10)
            {
                point.transform.localScale += v31;
            }
            else
            {
                point.transform.localScale -= v41;
            }
            times++;
            yield return new WaitForSeconds(0.02f);
        }
        point.transform.localScale = Vector3.one;
        NGUITools.SetActive(GetChild(Containers[nowRank], "aniarr"), true);
        // Lights the star that the Init methods left dim because isItemNotify was set.
        spr_BaseLVs[nowRank - 1].spriteName = "bg_equip_setting_star";
        NGUITools.SetActive(effBreak[nowRank - 1], false);
        // Unlocks clicks after the animation and cancels the pending ChangeWait timer.
        isCanUp = true;
        isNoWait = true;
        CancelInvoke("ChangeWait");
    }

    #endregion 装备强化

    /// <summary>
    /// 显示核心说明面板
    /// </summary>
    /// <param name="btn"></param>
    private void ShowCoreNotice(GameObject btn)
    {
        // Shows the core notice texture. Clicking the texture calls HideCoreNotice and hides it
        // again.
        tex_corenotice.gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏核心说明面板
    /// </summary>
    /// <param name="btn"></param>
    private void HideCoreNotice(GameObject btn)
    {
        tex_corenotice.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by name through Invoke from OnClickUp, so renaming it breaks the two-second unlock.
    /// </summary>
    private void ChangeWait()
    {
        isNoWait = true;
    }

    /// <summary>
    /// 装备强化成功处理
    /// </summary>
    private void OnUpSucc()
    {
        // In the enhance view the three effects are staggered: frame now, line at 0.5 s, movie at
        // 1.2 s, each started by name through Invoke. InitView then runs while isItemNotify is
        // still true, so these effects are not hidden. The break view gets only the sound here,
        // and ShowBreakView starts its animation.
        SoundManager.PlaySound(4069, btn_strengthen);
        if (isUpView == true)
        {
            PlayEffectAni();
            Invoke("PlayLineAni", 0.5F);
            Invoke("PlayMovietAni", 1.2F);
        }
        InitView();
    }

    //播放强化成功后的激光框动画
    private void PlayEffectAni()
    {
        // Turning the object off and on again restarts its effect even when it is already active.
        NGUITools.SetActive(eff, false);
        NGUITools.SetActive(eff, true);
    }

    private void PlayLineAni()
    {
        NGUITools.SetActive(LineMV, false);
        NGUITools.SetActive(LineMV, true);
    }

    void PlayMovietAni()
    {
        NGUITools.SetActive(equip_movie, false);
        NGUITools.SetActive(equip_movie, true);
    }

    #region 改变战斗力

    /// <summary>
    /// 核心黑水晶有变化返回
    /// </summary>
    private void OnUpdateCoreNum()
    {
        //核心黑水晶总生命
        lbl_hp.text = coreBusiness.coreAddition.hp.ToString();
        //核心黑水晶总攻击
        lbl_attack.text = coreBusiness.coreAddition.attack.ToString();
        //核心黑水晶总防御
        lbl_defence.text = coreBusiness.coreAddition.defence.ToString();
        // Combat power = attack*2 + defence*5 + hp/5, with integer division on hp. Example: attack
        // 100, defence 40, hp 1000 gives 200 + 200 + 200 = 600.
        if (fightNum == -1)
        {
            fightNum = coreBusiness.coreAddition.attack * 2 + coreBusiness.coreAddition.defence * 5 + coreBusiness.coreAddition.hp / 5;
            lbl_fightNumShow.text = fightNum.ToString();
        }
        else
        {
            // Stops an unfinished count so two counts never write the label at once.
            if (fightAni != null)
            {
                StopCoroutine(fightAni);
            }
            fightAni = StartCoroutine(ShowFightNum());
        }
    }

    /// <summary>
    /// 逐步计算战斗力
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowFightNum()
    {
        // Waits 1.08 s before counting, then recomputes the power from the current core totals.
        yield return new WaitForSeconds(1.08f);
        float oldNum = fightNum;
        fightNum = coreBusiness.coreAddition.attack * 2 + coreBusiness.coreAddition.defence * 5 + coreBusiness.coreAddition.hp / 5;
        lbl_fightNumShow.text = oldNum.ToString();
        float diffNum = fightNum - oldNum;
        // A difference under 30 counts up by one per tick. A larger one counts digit by digit from
        // the highest place. Example: 352 counts three hundreds, five tens, then two ones, 10
        // ticks in all. A zero or negative difference skips the loop, and the label jumps to the
        // final value.
        if (diffNum < 30)
        {
            for (int i = 0; i < diffNum; i++)
            {
                oldNum += 1;
                lbl_fightNumShow.text = oldNum.ToString();

                yield return new WaitForSeconds(0.05f);
            }
        }
        else
        {
            string upNums = diffNum.ToString();
            for (int i = 0; i < upNums.Length; i++)
            {
                float addNum = Mathf.Pow(10, upNums.Length - i - 1);
                int showNum = int.Parse(upNums.Substring(i, 1));
                for (int j = 0; j < showNum; j++)
                {
                    oldNum += addNum;
                    lbl_fightNumShow.text = oldNum.ToString();

                    yield return new WaitForSeconds(0.05f);
                }
            }
        }
        // Ends on the exact computed value whatever the counting loop reached.
        lbl_fightNumShow.text = fightNum.ToString();
    }

    #endregion 改变战斗力

    /// <summary>
    /// 强化返回
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public System.Object OnItemNotify(System.Object[] values)
    {
        // Searches the updated items for one whose table row has this panel's groupID, and points
        // equipmentId at it so InitView shows the new level. The first match wins. With no match
        // equipmentId is unchanged. Unknown types give group 0, which matches only when groupID is
        // 0.
        List<ProtoUserItem> itemList = itemBusiness.updataItem;
        for (int i = 0; i < itemList.Count; i++)
        {
            int excelType = Util.GetExcelType(itemList[i].itemID);
            object data2;
            data2 = channel.PostCommand("getSystemData", excelType, itemList[i].itemID);
            int newGroupID = 0;
            switch (excelType)
            {
                //武器
                case 74:
                    newGroupID = (data2 as WeaponData).groupID;
                    break;
                //护甲
                case 47:
                    newGroupID = (data2 as OutfitData).groupID;
                    break;
                //腰带
                case 1:
                    newGroupID = (data2 as AddonsData).groupID;
                    break;
            }
            if (groupID == newGroupID)
            {
                itemBusiness.equipmentId = itemList[i].itemID;
                break;
            }
        }
        // Read by InitView, the Init methods and ShowBreakView, which then play the reply
        // animations.
        isItemNotify = true;
        channel.Notify("EquipConsolidateBack");
        OnUpSucc();
        // The listener's return value is not used here, so null is returned.
        return null;
    }

    /// <summary>
    /// 消息分发器初始化
    /// </summary>
    /// <param name="_channel"></param>
    /// <param name="_infoModule"></param>
    public void SetChannel(CommandChannel _channel, EquipInfoModule _infoModule)
    {
        // Must run before Start, which reads channel right away.
        channel = _channel;
        infoModule = _infoModule;
    }


    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="btn"></param>
    private void OnClose(GameObject btn)
    {
        // Notifies openModuleEnd and then asks the channel to remove the equipment info module.
        SoundManager.PlaySound(4115);
        channel.Notify("openModuleEnd");
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_EQUIP_INFO);
    }

    private void ShowTips(GameObject go)
    {
        SoundManager.PlaySound(4132);
        ItemViewer.Channel.PostCommand("ShowItemTip", (int)GetUIData(go).data, false);
    }

    private void OnDestroy()
    {
        // Removes the listener added in Start, so replies that arrive after destruction do not
        // reach this component.
        channel.RemoveDataListener("enhance_notify", OnItemNotify);
    }

    /// <summary>
    /// Switches to the break view only when it is not already active. The yellow sprite marks the
    /// selected tab.
    /// </summary>
    void OnClickOpenBreak(GameObject btn)
    {
        if (isUpView == true)
        {
            isUpView = false;
            btn_break.GetComponent<UISprite>().spriteName = "friend_title_yellow";
            btn_equipup.GetComponent<UISprite>().spriteName = "friend_title_green";
            InitView();
            channel.Notify("openModuleEnd");
        }
    }

    void OnClickOpenUp(GameObject btn)
    {
        if (isUpView == false)
        {
            isUpView = true;
            btn_equipup.GetComponent<UISprite>().spriteName = "friend_title_yellow";
            btn_break.GetComponent<UISprite>().spriteName = "friend_title_green";
            InitView();
        }
    }


    #region 获取数据


    /// <summary>
    /// Ranks 1 to 5 map to power1 through power5. Any other rank, including 0, returns base power.
    /// </summary>
    private int GetWeaponPower(WeaponData data, int rank)
    {
        switch (rank)
        {
            case 1:
                return data.power1;
            case 2:
                return data.power2;
            case 3:
                return data.power3;
            case 4:
                return data.power4;
            case 5:
                return data.power5;
            default:
                return data.power;
        }
    }

    /// <summary>
    /// Passive skill IDs are stored as strings and parsed with int.Parse. Table 64 supplies the
    /// breakthrough description for the chosen rank.
    /// </summary>
    private string GetOutfitPassive(OutfitData data, int rank)
    {
        int id;
        switch (rank)
        {
            case 1:
                id = int.Parse(data.passiveSkillIDs1);
                break;
            case 2:
                id = int.Parse(data.passiveSkillIDs2);
                break;
            case 3:
                id = int.Parse(data.passiveSkillIDs3);
                break;
            case 4:
                id = int.Parse(data.passiveSkillIDs4);
                break;
            case 5:
                id = int.Parse(data.passiveSkillIDs5);
                break;
            default:
                id = int.Parse(data.passiveSkillIDs);
                break;
        }
        return (channel.PostCommand("getSystemData", 64, id) as SkillData).breakDescribe;
    }

    /// <summary>
    /// Same rank mapping as GetOutfitPassive, but the IDs are ints and the skill name is returned.
    /// </summary>
    private string GetAddonsSkillName(AddonsData data, int rank)
    {
        int id;
        switch (rank)
        {
            case 1:
                id = data.skillID1;
                break;
            case 2:
                id = data.skillID2;
                break;
            case 3:
                id = data.skillID3;
                break;
            case 4:
                id = data.skillID4;
                break;
            case 5:
                id = data.skillID5;
                break;
            default:
                id = data.skillID;
                break;
        }
        return (channel.PostCommand("getSystemData", 64, id) as SkillData).name;
    }

    #endregion 获取数据

    #region 经验条相关特效
    private UISprite targetbar;

    /// <summary>
    /// 第一步展示经验条特效
    /// </summary>
    private void AnimMiddleBar()
    {
        targetbar.fillAmount = 0;
        channel.Notify("showTransLoading");
        // Stops earlier tweens on this object so two fills do not fight over targetbar.
        iTween.Stop(gameObject);
        // Tweens 0 to 1 over 0.3 s after a 0.5 s delay, calling SetValueImme by name on each
        // update. The loading screen shown above is hidden at 0.6 s by HideTransloding.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.3f, "delay", 0.5f, "onupdate", "SetValueImme"));
        Invoke("HideTransloding", 0.6f);
    }

    private void HideTransloding()
    {
        channel.Notify("hideTransLoading");
    }

    public void SetValueImme(float value)
    {
        // Clamped because tween values can fall slightly outside 0 to 1.
        targetbar.fillAmount = Mathf.Clamp01(value);
    }

    #endregion
}
