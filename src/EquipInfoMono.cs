/*
 * Fills a Unity NGUI detail panel for one piece of equipment, chosen by the item business object's
 * current equipmentId. Start looks up the panel's child widgets by name and gets the item and user
 * business objects through the command channel, then InitView reads the owned item's rank into
 * nowRank. InitView passes the table row to one of three fillers, for weapons, outfits or addons.
 * nowRank is the state they share: it picks per-rank stats, skills and the five rank-star slots.
 * SetChannel must run before Start, because Start sends commands through the channel at once; the
 * close, strengthen and skill-icon handlers post further commands later.
 */
using UnityEngine;
using System;

public class EquipInfoMono : BaseMono
{
	/// <summary>
	/// Injected by SetChannel; every lookup, texture load and module removal goes through it.
	/// </summary>
	private CommandChannel channel;
    private EquipInfoModule infoModule;

    private GameObject btn_close;

    /// <summary>
    /// Five rank-star slots; the fillers mark the first nowRank as reached and hide any slot at or
    /// beyond the data's maxBreak.
    /// </summary>
    private UISprite[] spr_BaseLVs = new UISprite[5];
    private UISprite starLevel;
    private UITexture equipIcon;
    private UILabel eguipName;
    private UILabel lbl_enhanceLevel;
    
    private UILabel lbl_lu_num;
    private UISprite spr_lu;
    private UILabel lbl_lu_title;
    
    /// <summary>
    /// Rate group: weapons show shot speed here, addons show it only when attackRatio is positive,
    /// and outfits always hide it.
    /// </summary>
    private GameObject right;
    private UILabel lbl_r_num;
    private UISprite spr_r;
    private UILabel lbl_r_title;
    
    /// <summary>
    /// Filled by weapons and outfits; InitAddons hides it.
    /// </summary>
    private GameObject leftMiddle;
    private UILabel lbl_lm_num;
    private UISprite spr_lm;
    private UILabel lbl_lm_title;

    /// <summary>
    /// Only InitAddons writes lbl_desc0; lbl_desc1 and lbl_desc2 hold buff or passive-skill text
    /// and are hidden when there is none.
    /// </summary>
    private UILabel lbl_desc0;
    private UILabel lbl_desc1;
    private UILabel lbl_desc2;
    
    private UITexture spr_skill;
    private UILabel lbl_equipDesc;
    private UILabel lbl_user;
    private GameObject btn_strengthen;//开锤按钮

    private int equipID;
    private ItemBusinessObject itemBusiness;
    private GameUserBusinessObject userBusiness;
    /// <summary>
    /// Stays 0 when the player holds no item with equipID, so an unowned item is shown with base
    /// values and no filled stars.
    /// </summary>
    private int nowRank;

    /// <summary>
    /// Each widget is found by its child name, so renaming a node in the prefab leaves the matching
    /// field unset.
    /// </summary>
    void Start () {
        btn_close = GetChild(self, "btn_close");
        UIEventListener.Get(btn_close).onClick = OnClose;
        
        spr_BaseLVs[0] = GetChildComponent<UISprite>(self, "spr_BaseLV1");
        spr_BaseLVs[1] = GetChildComponent<UISprite>(self, "spr_BaseLV2");
        spr_BaseLVs[2] = GetChildComponent<UISprite>(self, "spr_BaseLV3");
        spr_BaseLVs[3] = GetChildComponent<UISprite>(self, "spr_BaseLV4");
        spr_BaseLVs[4] = GetChildComponent<UISprite>(self, "spr_BaseLV5");
        
        starLevel = GetChildComponent<UISprite>(self, "starLevel");
        equipIcon = GetChildComponent<UITexture>(self, "equipIcon");
        eguipName = GetChildComponent<UILabel>(self, "eguipName");
        lbl_enhanceLevel = GetChildComponent<UILabel>(self, "lbl_enhanceLevel");

        lbl_lu_num = GetChildComponent<UILabel>(self, "lbl_lu_num");
        spr_lu = GetChildComponent<UISprite>(self, "spr_lu");
        lbl_lu_title = GetChildComponent<UILabel>(self, "lbl_lu_title");

        right = GetChild(self, "right");
        lbl_r_num = GetChildComponent<UILabel>(self, "lbl_r_num");
        spr_r = GetChildComponent<UISprite>(self, "spr_r");
        lbl_r_title = GetChildComponent<UILabel>(self, "lbl_r_title");

        leftMiddle = GetChild(self, "leftMiddle");
        lbl_lm_num = GetChildComponent<UILabel>(self, "lbl_lm_num");
        spr_lm = GetChildComponent<UISprite>(self, "spr_lm");
        lbl_lm_title = GetChildComponent<UILabel>(self, "lbl_lm_title");

        spr_skill = GetChildComponent<UITexture>(self, "spr_skill");
        lbl_equipDesc = GetChildComponent<UILabel>(self, "lbl_equipDesc");
        lbl_user = GetChildComponent<UILabel>(self, "lbl_user");


        lbl_desc0 = GetChildComponent<UILabel>(self, "lbl_desc0");
        lbl_desc1 = GetChildComponent<UILabel>(self, "lbl_desc1");
        lbl_desc2 = GetChildComponent<UILabel>(self, "lbl_desc2");
        btn_strengthen = GetChild(self, "btn_strengthen");
        
        // Both business objects must be fetched before InitView, which reads equipmentId and the
        // user's level from them.
        itemBusiness = channel.PostCommand("getBusiness","item") as ItemBusinessObject;
        userBusiness = channel.PostCommand("getBusiness","user") as GameUserBusinessObject;
        InitView();
    }

    void InitView(){
        equipID = itemBusiness.equipmentId;
        // The item is looked up twice; a missing item keeps nowRank at its previous value.
        if (itemBusiness.GetItemByID(equipID) != null)
        {
            nowRank = itemBusiness.GetItemByID(equipID).Rank;
        }
        
        //设置星级装备图标
        int excelType = Util.GetExcelType(equipID);
        // The table type from Util.GetExcelType is used both to fetch the row and to choose the
        // filler; a type matching no case leaves the panel unfilled.
        object baseData = channel.PostCommand("getSystemData", excelType, equipID);
        switch (excelType)
        {
            case 74:
                InitWeapon(baseData as WeaponData);
                break;
            case 47:
                InitOutfit(baseData as OutfitData);
                break;
             case 1:
                InitAddons(baseData as AddonsData);
                break;
        }
        // The strengthen handler is attached whatever the equipment type, including when no filler
        // ran.
        UIEventListener.Get(btn_strengthen).onClick = OnClickOpenUp;
        
    }

    //开锤
    private void OnClickOpenUp(GameObject btn)
    {
        SoundManager.PlaySound(4132, null, 1.0f);
        // infoModule comes from SetChannel, so this click needs SetChannel to have run.
        infoModule.ShowUpPannel();
    }

    //获取装备最大开锤等级
    private int GetMaxUpLevel(int starLevel, int isPlus, int rank)
    {
        // Integer-halves the player level and, for rank above 0, adds addStrengthenMaxLevel from
        // table 19 keyed as starLevel*100 + isPlus*10 + rank. For example, level 31, star 4,
        // isPlus 1, rank 2 gives 15 plus the bonus of row 412. The key keeps its fields apart only
        // while isPlus and rank stay within 0–9.
        return userBusiness.gameUserProto.level/2 +
            (rank == 0 ? 0 : (channel.PostCommand("getSystemData", 19, starLevel * 100 + isPlus * 10 + rank) as EquipadvanceData).addStrengthenMaxLevel);
    }

    /// <summary>
    /// Shows attack, power by rank, shot speed, buff, optional skill icon and rank stars for a
    /// weapon row.
    /// </summary>
    void InitWeapon(WeaponData data)
    {
        eguipName.text = data.name;
        channel.PostCommand("setUITexture", equipIcon, data.iconID,1);
        equipIcon.MakePixelPerfect();

        starLevel.spriteName = GetCodeStar(data.starLevel, data.additionLevel);

        NGUITools.SetActive(lbl_enhanceLevel.gameObject, true);
        // Shown as current enhance level over the cap from GetMaxUpLevel, e.g. "12/18".
        lbl_enhanceLevel.text = data.enhanceLevel + "/" + GetMaxUpLevel(data.starLevel, data.splusSign, nowRank);


        lbl_lu_title.text = GameTools.ToLanguage("威力");
        // damageType 1 selects the reality-bullet icon; any other value falls to the energy icon.
        if (data.damageType == 1)
        {
            spr_lu.spriteName = "icon_reality_bullet";
        }
        else
        {
            spr_lu.spriteName = "icon_energy_bullet";
        }
        
        spr_lu.MakePixelPerfect();
        int powerValue = data.power;

        // Ranks 1 to 5 take power1 to power5; rank 0 or any other value keeps the base power.
        switch (nowRank)
        {
            case 1:
                powerValue = data.power1;
                break;
            case 2:
                powerValue = data.power2;
                break;
            case 3:
                powerValue = data.power3;
                break;
            case 4:
                powerValue = data.power4;
                break;
            case 5:
                powerValue = data.power5;
                break;
            default:
                powerValue = data.power;
                break;
        }

        lbl_lu_num.text = "" + powerValue;

        NGUITools.SetActive(right, true);
        // Formatted to two decimals with a per-second suffix, e.g. 2.5 becomes "2.50/S".
        lbl_r_num.text = data.shootSpeed.ToString("0.00") + "/S";

        lbl_lm_title.text = GameTools.ToLanguage("攻击");
        spr_lm.spriteName = "icon_attack";
        spr_lm.MakePixelPerfect();
        lbl_lm_num.text = "" + data.attack;

        if (string.IsNullOrEmpty(data.buffType))
        {
            NGUITools.SetActive(lbl_desc1.gameObject, false);
            NGUITools.SetActive(lbl_desc2.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(lbl_desc1.gameObject, true);
            NGUITools.SetActive(lbl_desc2.gameObject, true);

            lbl_desc1.text = data.buffType;

            // Builds the buff sentence from odds, name and duration, e.g. odds 20 and time 3 give
            // "20%…3秒" around the localized pieces.
            lbl_desc2.text = data.buffOdds+GameTools.ToLanguage("%概率对敌人产生") + data.buffType + GameTools.ToLanguage("的效果，持续")+data.buffTime+GameTools.ToLanguage("秒");
        }
        //技能
        if (data.skillID != 1001)
        {
            NGUITools.SetActive(spr_skill.gameObject, true);
            // Weapons treat skillID 1001 as having no skill icon, while outfits and addons use 0
            // for that.
            SkillData skillData = channel.PostCommand("getSystemData", 64, data.skillID) as SkillData;
            channel.PostCommand("setUITexture", spr_skill, skillData.iconID);
            // The description label narrows to 180 while the skill icon is shown and widens to 290
            // when it is hidden.
            lbl_equipDesc.width = 180;
            // Stores the SkillData on the icon so ShowSkillTip can read it back from the clicked
            // object.
            GetUIData(spr_skill.gameObject).data = skillData;
            UIEventListener.Get(spr_skill.gameObject).onClick = ShowSkillTip;
        }
        else
        {
            NGUITools.SetActive(spr_skill.gameObject, false);
            lbl_equipDesc.width = 290;
        }

        lbl_equipDesc.text = data.descript;

        lbl_user.text = GameTools.ToLanguage("使用限制:")+GetUserType(data.type);
        // With nowRank 2 and maxBreak 4, slots 0–1 are filled stars, 2–3 are hidden-star outlines
        // and 4 is deactivated.
        for (int i = 0; i < 5; i++)
        {
            if (i < nowRank)
            {
                spr_BaseLVs[i].spriteName = "bg_equip_setting_star";
            }
            else
            {
                if (i >= data.maxBreak)
                {
                    NGUITools.SetActive(spr_BaseLVs[i].gameObject, false);
                }
                else
                {
                    spr_BaseLVs[i].spriteName = "bg_equip_setting_hide_star";
                }
            }
        }
    }
    /// <summary>
    /// Outfit rows show defence and HP, the rank's first passive skill and an optional active
    /// skill.
    /// </summary>
    void InitOutfit(OutfitData data)
    {
        // Outfits have no rate value, so the rate group is hidden.
        NGUITools.SetActive(right, false);
        eguipName.text = data.name;
        channel.PostCommand("setUITexture", equipIcon, data.iconID,1);
        equipIcon.MakePixelPerfect();

        starLevel.spriteName = GetCodeStar(data.starLevel, data.additionLevel);

        NGUITools.SetActive(lbl_enhanceLevel.gameObject, true);
        lbl_enhanceLevel.text = data.enhanceLevel + "/" + GetMaxUpLevel(data.starLevel, data.splusSign, nowRank);


        lbl_lu_title.text = GameTools.ToLanguage("防御");
        spr_lu.spriteName = "icon_defense";
        spr_lu.MakePixelPerfect();
        lbl_lu_num.text = "" + data.defence;

        lbl_lm_title.text = GameTools.ToLanguage("生命");
        spr_lm.spriteName = "icon_hp";
        spr_lm.MakePixelPerfect();
        lbl_lm_num.text = "" + data.hp;
      

        //被动技能
        if (string.IsNullOrEmpty(data.passiveSkillIDs))
        {
            NGUITools.SetActive(lbl_desc1.gameObject, false);
            
        }
        else
        {
            NGUITools.SetActive(lbl_desc1.gameObject, true);

            // Passive skill fields are pipe-separated lists; only the first entry is used, and
            // int.Parse throws if it is not an integer.
            int id = int.Parse(data.passiveSkillIDs.Split('|')[0]);
            // Ranks 1 to 5 read passiveSkillIDs1 to passiveSkillIDs5; other ranks read the base
            // list.
            switch (nowRank)
            {
                case 1:
                    id = int.Parse(data.passiveSkillIDs1.Split('|')[0]);
                    break;
                case 2:
                    id = int.Parse(data.passiveSkillIDs2.Split('|')[0]);
                    break;
                case 3:
                    id = int.Parse(data.passiveSkillIDs3.Split('|')[0]);
                    break;
                case 4:
                    id = int.Parse(data.passiveSkillIDs4.Split('|')[0]);
                    break;
                case 5:
                    id = int.Parse(data.passiveSkillIDs5.Split('|')[0]);
                    break;
                default:
                    id = int.Parse(data.passiveSkillIDs.Split('|')[0]);
                    break;
            }

            // The chosen id is looked up in table 64 and its describe text is shown.
            lbl_desc1.text = (channel.PostCommand("getSystemData", 64, id) as SkillData).describe;

        }
        // Outfits have no buff line, so lbl_desc2 is always hidden.
        NGUITools.SetActive(lbl_desc2.gameObject, false);
        if (data.skillID != 0)
        {
            NGUITools.SetActive(spr_skill.gameObject, true);
            SkillData skillData = channel.PostCommand("getSystemData", 64, data.skillID) as SkillData;
            channel.PostCommand("setUITexture", spr_skill, skillData.iconID);
            lbl_equipDesc.width = 180;
            GetUIData(spr_skill.gameObject).data = skillData;
            UIEventListener.Get(spr_skill.gameObject).onClick = ShowSkillTip;
        }
        else
        {
            NGUITools.SetActive(spr_skill.gameObject, false);
            lbl_equipDesc.width = 290;
        }

        lbl_equipDesc.text = data.descript;

        lbl_user.text = GameTools.ToLanguage("使用限制:") + GetUserType(data.type);
        // Unlike the weapon loop, slots below maxBreak but above nowRank keep the sprite the
        // prefab gives them.
        for (int i = 0; i < 5; i++)
        {
            if (i < nowRank)
            {
                spr_BaseLVs[i].spriteName = "bg_equip_setting_star";
            }
            else
            {
                if (i >= data.maxBreak)
                {
                    NGUITools.SetActive(spr_BaseLVs[i].gameObject, false);
                }
            }
        }

    }
    
   /// <summary>
   /// Reads back the SkillData that a filler stored on the icon and asks ItemViewer's own channel
   /// to show that skill's tip.
   /// </summary>
   private void ShowSkillTip(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1.0f);   
        SkillData skillData = GetUIData(go).data as SkillData;
        ItemViewer.Channel.PostCommand("ShowItemTip", skillData.id, true);
    }
    
    /// <summary>
    /// Addon rows show HP, an optional rate and innate property, buff text, a skill chosen by rank
    /// and rank stars.
    /// </summary>
    void InitAddons(AddonsData data)
    {
        NGUITools.SetActive(leftMiddle, false);

        // The positive check keeps zero or negative ratios out of the reciprocal; the shown rate
        // is 1/attackRatio to two decimals.
        if (data.attackRatio > 0)
        {
            NGUITools.SetActive(right, true);
            lbl_r_num.text = (1/data.attackRatio).ToString("0.00") + "/S";
        }
        else
        {
            NGUITools.SetActive(right, false);
        }
        
        eguipName.text = data.name;
        channel.PostCommand("setUITexture", equipIcon, data.iconID,1);
        equipIcon.MakePixelPerfect();

        starLevel.spriteName =GetCodeStar(data.starLevel, data.additionLevel);

        NGUITools.SetActive(lbl_enhanceLevel.gameObject, true);
        lbl_enhanceLevel.text = data.enhanceLevel + "/" + GetMaxUpLevel(data.starLevel, data.splusSign, nowRank);

        lbl_lu_title.text = GameTools.ToLanguage("生命");
        
        spr_lu.spriteName = "icon_hp";
        spr_lu.MakePixelPerfect();
        lbl_lu_num.text = "" + data.hp;
        
        //被动属性
        if (data.innateValue > 0)
        {
            NGUITools.SetActive(lbl_desc0.gameObject, true);
            PropbaseData propbaseData = channel.PostCommand("getSystemData", 49, data.innateType) as PropbaseData;
            // Every "$" in the table 49 template is replaced by the value, so a template "HP +$"
            // with 50 reads "HP +50".
            lbl_desc0.text = propbaseData.descript.Replace("$", data.innateValue.ToString());
        }
        else
        {
            NGUITools.SetActive(lbl_desc0.gameObject, false);
        }

        if (string.IsNullOrEmpty(data.buffType))
        {
            NGUITools.SetActive(lbl_desc1.gameObject, false);
            NGUITools.SetActive(lbl_desc2.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(lbl_desc1.gameObject, true);
            NGUITools.SetActive(lbl_desc2.gameObject, true);

            lbl_desc1.text = data.buffType;
            lbl_desc2.text = data.buffOdds + GameTools.ToLanguage("%概率对敌人产生") + data.buffType + GameTools.ToLanguage("的效果，持续") + data.buffTime + GameTools.ToLanguage("秒");
        }
        //技能
        int realyskillID = data.skillID;
        // Ranks 1 to 5 take skillID1 to skillID5; other ranks keep the base skillID, and a result
        // of 0 hides the icon.
        switch (nowRank)
        {
            case 1:
                realyskillID = data.skillID1;
                break;
            case 2:
                realyskillID = data.skillID2;
                break;
            case 3:
                realyskillID = data.skillID3;
                break;
            case 4:
                realyskillID = data.skillID4;
                break;
            case 5:
                realyskillID = data.skillID5;
                break;
            default:
                realyskillID = data.skillID;
                break;
        }
        if (realyskillID != 0)
        {
            NGUITools.SetActive(spr_skill.gameObject, true);
            SkillData skillData = channel.PostCommand("getSystemData", 64, realyskillID) as SkillData;
            channel.PostCommand("setUITexture", spr_skill, skillData.iconID);
            GetUIData(spr_skill.gameObject).data = skillData;
            UIEventListener.Get(spr_skill.gameObject).onClick = ShowSkillTip;
            lbl_equipDesc.width = 180;
        }
        else
        {
            NGUITools.SetActive(spr_skill.gameObject, false);
            lbl_equipDesc.width = 290;
        }
        

        lbl_equipDesc.text = data.descript;

        lbl_user.text = GameTools.ToLanguage("使用限制:") + GetUserType(data.type);
        // As in InitOutfit, only reached slots and slots past maxBreak are changed.
        for (int i = 0; i < 5; i++)
        {
            if (i < nowRank)
            {
                spr_BaseLVs[i].spriteName = "bg_equip_setting_star";
            }
            else
            {
                if (i >= data.maxBreak)
                {
                    NGUITools.SetActive(spr_BaseLVs[i].gameObject, false);
                }
            }
        }
    }

	/// <summary>
	/// Must be called before Start, which dereferences channel immediately; infoModule is needed
	/// later by the strengthen button.
	/// </summary>
	public void SetChannel (CommandChannel _channel,EquipInfoModule _infoModule)
	{
		channel = _channel;
        infoModule = _infoModule;
	}



	private void OnClose(GameObject btn)
	{
        SoundManager.PlaySound(4115, null, 1.0f);
       
        // Closing asks the channel to remove the equipment-info module instead of destroying this
        // object directly.
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_EQUIP_INFO);
	}
    /// <summary>
    /// Types 1 to 4 each get their own localized restriction label; any other value, including 0,
    /// gets the general label.
    /// </summary>
    private string GetUserType(int type)
    {
        switch (type)
        {
            case 1:
                return GameTools.ToLanguage("平衡型");
            case 2:
                return GameTools.ToLanguage("悬浮型");
            case 3:
                return GameTools.ToLanguage("重装型");
            case 4:
                return GameTools.ToLanguage("近战型");
            default:
                return GameTools.ToLanguage("通用");
        }
    }
}
