/*
 * Shows a popup for an item that was just obtained or raised a rank, then destroys itself and runs
 * a callback. InitView must store the channel, item and rank before Start runs, because Start
 * caches the child widgets by name and then calls ItemDetail, which reads those values. ItemDetail
 * looks up the item's table data and the player's stored rank, fills the name, class, star sprite,
 * icon and rank pips, and fills the before/after info lines or hides them. Some item types and low
 * star levels close the popup at once instead. The PlayEffect coroutine reveals the result over
 * time, and Close is the single exit.
 */
using UnityEngine;
using System.Collections;
using Action = System.Action;

public class BreakThoughMono : BaseMono
{
    private UILabel lab_Weapon_Class;
    private UILabel lab_Weapon_NameInfo;
    private UILabel lab_Info_TopLab;
    private UILabel lab_Info_BotLab;

    private UISprite spr_WeaponRank;
    /// <summary>
    /// Rank pips for ranks 1 to 5, at indexes 0 to 4. ItemDetail lights or hides them by index, and
    /// PlayEffect lights the pip for the current rank.
    /// </summary>
    private UISprite[] spr_BaseLVs = new UISprite[5];

    private UITexture img_Weapon;

    private GameObject Rank;
    private GameObject InfoWindow;
    private GameObject spr_Info_TopIcon;
    private GameObject BackGround;
    private GameObject spr_GetGood;
    private GameObject Container;
    /// <summary>
    /// Per-rank effect objects, indexed like spr_BaseLVs. ItemDetail turns all five off, and
    /// PlayEffect turns on only the one at nowRank - 1.
    /// </summary>
    private GameObject[] yiyouEffs = new GameObject[5];

    /// <summary>
    /// In each of the three item branches of ItemDetail, an item with a star level below this
    /// closes immediately without being shown.
    /// </summary>
    private int showStarLevel = 3;

    private CommandChannel channel;
    
    private Action act;

    private int itemID;
    private int count;
    private bool isNew;
    /// <summary>
    /// Starts as the rank passed to InitView. ItemDetail replaces it with the stored item's Rank
    /// when the item business object returns an entry for itemID.
    /// </summary>
    private int nowRank;

    /// <summary>
    /// Depends on these exact child names in the prefab, because ItemDetail and PlayEffect use
    /// every cached widget.
    /// </summary>
    void Start()
    {
        lab_Weapon_Class = this.GetChildComponent<UILabel>(self, "lab_Weapon_Class");
        lab_Weapon_NameInfo = this.GetChildComponent<UILabel>(self, "lab_Weapon_NameInfo");

        spr_BaseLVs[0] = this.GetChildComponent<UISprite>(self, "spr_BaseLV1");
        spr_BaseLVs[1] = this.GetChildComponent<UISprite>(self, "spr_BaseLV2");
        spr_BaseLVs[2] = this.GetChildComponent<UISprite>(self, "spr_BaseLV3");
        spr_BaseLVs[3] = this.GetChildComponent<UISprite>(self, "spr_BaseLV4");
        spr_BaseLVs[4] = this.GetChildComponent<UISprite>(self, "spr_BaseLV5");

        lab_Info_TopLab = this.GetChildComponent<UILabel>(self, "lab_Info_TopLab");
        lab_Info_BotLab = this.GetChildComponent<UILabel>(self, "lab_Info_BotLab");

        spr_WeaponRank = this.GetChildComponent<UISprite>(self, "spr_WeaponRank");

        yiyouEffs[0] = GetChild(self, "yiyou1");
        yiyouEffs[1] = GetChild(self, "yiyou2");
        yiyouEffs[2] = GetChild(self, "yiyou3");
        yiyouEffs[3] = GetChild(self, "yiyou4");
        yiyouEffs[4] = GetChild(self, "yiyou5");

        Rank = GetChild(self, "Rank");
        spr_GetGood = GetChild(self, "spr_GetGood");
        Container = GetChild(self, "Container");

        img_Weapon = this.GetChildComponent<UITexture>(self, "img_Weapon");

        InfoWindow = GetChild(self, "InfoWindow");
        spr_Info_TopIcon = GetChild(self, "spr_Info_TopIcon");

        BackGround = GetChild(self, "BackGround");

        ItemDetail();
    }

    /// <summary>
    /// Must be called before this component's Start, because Start calls ItemDetail and ItemDetail
    /// reads every value stored here.
    /// </summary>
    public void InitView(CommandChannel _channel, int _itemID, int _count, bool _isNew, int _rankNow, Action _act)
    {
        channel = _channel;
        itemID = _itemID;
        count = _count;
        isNew = _isNew;
        nowRank = _rankNow;
        act = _act;

    }

    private void ItemDetail()
    {
        // Items of type 30 or 45 get no display: the popup closes and the callback runs
        // immediately.
        int itemEquipType = Util.GetExcelType(itemID);
        if (itemEquipType == 30 || itemEquipType == 45)
        {
            Close();
            StartCoroutine(PlayEffect());
            return;
        }
        // itemData is the static table entry, which each branch below casts to its own data class.
        // The player's copy supplies the rank whenever one exists.
        object itemData = channel.PostCommand("getSystemData", itemEquipType, itemID);
        ItemBusinessObject business = channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
        RalriBex.ArmorGirl.Protocol.ProtoUserItem item = business.GetItemByID(itemID);
        if (item != null)
        {
            nowRank = item.Rank;
        }
        
        // Defaults for a type that no branch handles: isComp stays true, so the labels are still
        // filled with an empty name and icon. maxBreak 0 hides the rank row.
        string iconName = string.Empty;
        int star = 0;
        int addLV = 0;
        string name = string.Empty;
        int detailType = 1;
        int maxBreak = 0;
        bool isComp = true;
        switch (itemEquipType)
        {
            case 74:
                WeaponData wdata = itemData as WeaponData;
                star = wdata.starLevel;
                addLV = wdata.additionLevel;
                if (star < showStarLevel)
                {
                    isComp = false;
                    Close();
                }
                else
                {
                    SoundManager.PlaySound(4125);
                    iconName = wdata.iconID;
                    name = wdata.name;
                    detailType = wdata.weaponType;
                    maxBreak = wdata.maxBreak;
                    if (isNew)
                    {
                        NGUITools.SetActive(InfoWindow, false);
                    }
                    else
                    {
                        NGUITools.SetActive(InfoWindow, true);
                        NGUITools.SetActive(spr_Info_TopIcon, true);
                        // The top line shows the value before this rank-up (nowRank - 1), and the
                        // bottom line shows the value at nowRank behind an NGUI colour tag.
                        // Example: nowRank 1 puts the base power on top and power1 below, because
                        // GetWeaponPower maps rank 0 to the base column.
                        lab_Info_TopLab.text = GameTools.ToLanguage("威力") + "      " + GetWeaponPower(wdata, nowRank - 1);
                        lab_Info_BotLab.text = GameTools.ToLanguage("威力") + "      [6bef58]" + GetWeaponPower(wdata, nowRank);
                    }
                }
                break;
            case 47:
                OutfitData odata = itemData as OutfitData;
                star = odata.starLevel;
                addLV = odata.additionLevel;
                if (star < showStarLevel)
                {
                    isComp = false;
                    Close();
                }
                else
                {
                    SoundManager.PlaySound(4125);
                    iconName = odata.iconID;
                    name = odata.name;
                    detailType = odata.type;
                    maxBreak = odata.maxBreak;
                    if (isNew)
                    {
                        NGUITools.SetActive(InfoWindow, false);
                    }
                    else
                    {
                        NGUITools.SetActive(InfoWindow, true);
                        NGUITools.SetActive(spr_Info_TopIcon, false);
                        // The passive description can carry the same colour tag and its closing
                        // "[-]". Stripping both leaves the previous-rank line uncoloured while the
                        // bottom line keeps its colour.
                        lab_Info_TopLab.text = GetOutfitPassive(odata, nowRank - 1).Replace("[6bef58]",string.Empty).Replace("[-]",string.Empty);
                        lab_Info_BotLab.text = GetOutfitPassive(odata, nowRank);
                    }
                }
                break;
            case 1:
                AddonsData adata = itemData as AddonsData;
                star = adata.starLevel;
                addLV = adata.additionLevel;
                if (star < showStarLevel)
                {
                    isComp = false;
                    Close();
                }
                else
                {
                    SoundManager.PlaySound(4125);
                    iconName = adata.iconID;
                    name = adata.name;
                    detailType = adata.type;
                    maxBreak = adata.maxBreak;
                    if (isNew)
                    {
                        NGUITools.SetActive(InfoWindow, false);
                    }
                    else
                    {
                        NGUITools.SetActive(InfoWindow, true);
                        NGUITools.SetActive(spr_Info_TopIcon, false);
                        lab_Info_TopLab.text = GetAddonsSkillName(adata, nowRank - 1);
                        lab_Info_BotLab.text = "[6bef58]" + GetAddonsSkillName(adata, nowRank);
                    }
                }
                break;
        }
        // isComp is false only when a branch already closed the popup for a low star level. In
        // that case only the coroutine below runs.
        if (isComp)
        {
            lab_Weapon_Class.text = GetTypeName(itemEquipType, detailType);
            lab_Weapon_NameInfo.text = name;

            spr_WeaponRank.spriteName = GetCodeStar(star, addLV);

            channel.PostCommand("setUITexture", img_Weapon, iconName, 1);

            if (maxBreak == 0)
            {
                NGUITools.SetActive(Rank, false);
            }
            else
            {
                NGUITools.SetActive(Rank, true);

                // Pips below index nowRank - 1 are lit, and pips at or beyond maxBreak are hidden.
                // The pip at nowRank - 1 is left for PlayEffect. Example: maxBreak 3 and nowRank 2
                // light pip 0, leave pips 1 and 2 as they are, and hide pips 3 and 4; PlayEffect
                // later lights pip 1.
                for (int i = 0; i < 5; i++)
                {
                    NGUITools.SetActive(yiyouEffs[i], false);
                    if (i < nowRank - 1)
                    {
                        spr_BaseLVs[i].spriteName = "bg_equip_setting_star";
                    }
                    else if(i >= maxBreak)
                    {
                         NGUITools.SetActive(spr_BaseLVs[i].gameObject, false);
                    }
                }
            }
        }
        StartCoroutine(PlayEffect());
    }

    /// <summary>
    /// After one second the background becomes the close button, so earlier taps do nothing. It
    /// then shows the new-item sprite or the before/after container, depending on isNew. When
    /// nowRank is above 0, another 2.5 seconds later it plays a sound and lights the effect and pip
    /// at nowRank - 1, the one ItemDetail left unlit.
    /// </summary>
    private IEnumerator PlayEffect()
    {
        yield return new WaitForSeconds(1f);
        UIEventListener.Get(BackGround).onClick = OnClickClose;
        if (isNew)
        {
            NGUITools.SetActive(spr_GetGood, true);
        }
        else
        {
            NGUITools.SetActive(Container, true);
        }
        if (nowRank > 0)
        {
            yield return new WaitForSeconds(2.5f);
            SoundManager.PlaySound(4114);
            NGUITools.SetActive(yiyouEffs[nowRank - 1], true);
            spr_BaseLVs[nowRank - 1].spriteName = "bg_equip_setting_star";
        }
    }

    /// <summary>
    /// Ranks 1 to 5 pick the matching power column. Any other value, such as 0 from nowRank - 1 on
    /// a first rank-up, returns the base power.
    /// </summary>
    private int GetWeaponPower(WeaponData data,int rank)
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
    /// Picks the passive skill id column by rank, with the same mapping as GetWeaponPower. It
    /// parses the id with int.Parse, which throws on a non-numeric column, then returns the
    /// breakDescribe of that skill from system data type 64.
    /// </summary>
    private string GetOutfitPassive(OutfitData data,int rank)
    {
        int ps = 0;
        switch (rank)
        {
            case 1:
                ps = int.Parse(data.passiveSkillIDs1);
                break;
            case 2:
                ps = int.Parse(data.passiveSkillIDs2);
                break;
            case 3:
                ps = int.Parse(data.passiveSkillIDs3);
                break;
            case 4:
                ps = int.Parse(data.passiveSkillIDs4);
                break;
            case 5:
                ps = int.Parse(data.passiveSkillIDs5);
                break;
            default:
                ps = int.Parse(data.passiveSkillIDs);
                break;

        }
        SkillData skillData = channel.PostCommand("getSystemData", 64, ps) as SkillData;
        return skillData.breakDescribe; 
    }

    /// <summary>
    /// Uses the same rank-to-column mapping, but the ids are already ints and it returns the
    /// skill's name instead of its break description.
    /// </summary>
    private string GetAddonsSkillName(AddonsData data,int rank)
    {
        int sid = 0;
        switch (rank)
        {
            case 1:
                sid = data.skillID1;
                break;
            case 2:
                sid = data.skillID2;
                break;
            case 3:
                sid = data.skillID3;
                break;
            case 4:
                sid = data.skillID4;
                break;
            case 5:
                sid = data.skillID5;
                break;
            default:
                sid = data.skillID;
                break;
        }
        SkillData skillData = channel.PostCommand("getSystemData", 64, sid) as SkillData;
        return skillData.name; 
    }

    private void OnClickClose(GameObject btn)
    {
        SoundManager.PlaySound(4115);
        Close();
    }

    /// <summary>
    /// Destroys the popup, then invokes the callback from InitView. ItemDetail reaches it for
    /// skipped types and low star levels, and the background click reaches it after PlayEffect's
    /// first delay.
    /// </summary>
    private void Close()
    {
        NGUITools.Destroy(gameObject);
        if (act != null)
        {
            act();
        }
    }

    /// <summary>
    /// Maps the table type and its sub-type to a localized class label. A combination not listed
    /// here returns null, and ItemDetail assigns that null straight to the class label.
    /// </summary>
    private string GetTypeName(int equipType, int detailType)
    {
        if (equipType == 74)
        {
            switch (detailType)
            {
                case 1:
                    return GameTools.ToLanguage("手枪");
                case 2:
                    return GameTools.ToLanguage("步枪");
                case 3:
                    return GameTools.ToLanguage("霰弹枪");
                case 4:
                    return GameTools.ToLanguage("榴弹枪");
                case 5:
                    return GameTools.ToLanguage("冲锋枪");
                case 6:
                    return GameTools.ToLanguage("狙击枪");
                case 7:
                    return GameTools.ToLanguage("重炮");
                case 8:
                    return GameTools.ToLanguage("短距武器");
            }
        }
        else if (equipType == 47)
        {
            switch (detailType)
            {
                case 1:
                    return GameTools.ToLanguage("平衡型机甲");
                case 2:
                    return GameTools.ToLanguage("悬浮型机甲");
                case 3:
                    return GameTools.ToLanguage("重装型机甲");
            }
        }
        else if (equipType == 1)
        {
            switch (detailType)
            {
                case 1:
                    return GameTools.ToLanguage("平衡型挂载");
                case 2:
                    return GameTools.ToLanguage("悬浮型挂载");
                case 3:
                    return GameTools.ToLanguage("重装型挂载");
            }
        }
        return null;
    }
}
