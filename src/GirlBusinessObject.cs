using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// The player's girls keyed by girl id, with their duty states, owned clothes and the girls chosen
/// for battle, plus the bonuses their affection, clothes and plugins give.
/// </summary>
public class GirlBusinessObject : BaseBusinessObject
{
    private CommandChannel _channel;

    private Dictionary<int, ProtoUserGirl> _girls;

    //机娘ID -> 任务状态
    private Dictionary<int, ProtoDutyStatus> _girlsDutyStatue;

    //上阵位置 -> 机娘ID
    private Dictionary<ProtoGirlStatus, int> _currentBattleGirlsID;

    //已拥有的衣服，衣服ID -> 配置
    private Dictionary<int, ClothesData> _clothlist;

    private int _initialExp;
    private int _initialLevel;

    public int currentSelectRoomIndex;
    public bool isEquipSettingFightView;
    public bool isSecondGirl;
    public int birthday;

    public GirlBusinessObject(CommandChannel channel)
    {
        _channel = channel;
        _girls = new Dictionary<int, ProtoUserGirl>();
        _girlsDutyStatue = new Dictionary<int, ProtoDutyStatus>();
        _currentBattleGirlsID = new Dictionary<ProtoGirlStatus, int>();
        _clothlist = new Dictionary<int, ClothesData>();
    }

    /// <summary>
    /// Fills the girls at login. The girls the server saved as fighting take the battle slots; the
    /// slots are client state from then on and are sent with the battle start.
    /// </summary>
    public void InitBusinessObject(List<ProtoUserGirl> girls)
    {
        _girls.Clear();
        _girlsDutyStatue.Clear();
        _currentBattleGirlsID.Clear();
        for (int i = 0; i < girls.Count; i++)
        {
            ProtoUserGirl girl = girls[i];
            AddGirl(girl);
            if (girl.status == ProtoGirlStatus.Fighting || girl.status == ProtoGirlStatus.SecondFighting)
            {
                _currentBattleGirlsID[girl.status] = girl.girlID;
            }
        }
    }

    /// <summary>
    /// Replaces the changed girls and notifies once. The main fighter's level and experience from
    /// before the update are kept for the battle result's progress bar.
    /// </summary>
    public void RefreshBusinessObject(List<ProtoUserGirl> girls)
    {
        int mainGirlID;
        _currentBattleGirlsID.TryGetValue(ProtoGirlStatus.Fighting, out mainGirlID);
        for (int i = 0; i < girls.Count; i++)
        {
            ProtoUserGirl girl = girls[i];
            if (girl.girlID == mainGirlID && _girls.ContainsKey(mainGirlID))
            {
                _initialLevel = _girls[mainGirlID].level;
                _initialExp = _girls[mainGirlID].experience;
            }
            AddGirl(girl);
        }
        _channel.Notify("girls_notify");
    }

    private void AddGirl(ProtoUserGirl girl)
    {
        _girls[girl.girlID] = girl;
        _girlsDutyStatue[girl.girlID] = girl.dutyStatus;
    }

    public void InitClothesObject(List<ProtoUserGirlClothes> clothes)
    {
        _clothlist.Clear();
        AddClothes(clothes);
    }

    /// <summary>
    /// Adds newly owned clothes and tells the closet to redraw.
    /// </summary>
    public void RefreshClothesObject(List<ProtoUserGirlClothes> clothes)
    {
        AddClothes(clothes);
        _channel.Notify("refresh_cloth_panel");
    }

    private void AddClothes(List<ProtoUserGirlClothes> clothes)
    {
        for (int i = 0; i < clothes.Count; i++)
        {
            _clothlist[clothes[i].ID] = _channel.PostCommand("getSystemData", 11, clothes[i].ID) as ClothesData;
        }
    }

    public ProtoUserGirl GetGirlById(int girlID)
    {
        ProtoUserGirl girl;
        _girls.TryGetValue(girlID, out girl);
        return girl;
    }

    public List<int> GetGirlIDs()
    {
        return new List<int>(_girls.Keys);
    }

    public int girlsCount
    {
        get { return _girls.Count; }
    }

    public Dictionary<int, ProtoDutyStatus> girlsDutyStatue
    {
        get { return _girlsDutyStatue; }
    }

    /// <summary>
    /// Duty type of the girl whose room is open (currentSelectRoomIndex + 1).
    /// </summary>
    public int dutyTypeID
    {
        get { return GetGirlById(currentSelectRoomIndex + 1).dutyTypeID; }
    }

    public Dictionary<ProtoGirlStatus, int> currentBattleGirlsID
    {
        get { return _currentBattleGirlsID; }
    }

    public int initialExp
    {
        get { return _initialExp; }
    }

    public int initialLevel
    {
        get { return _initialLevel; }
    }

    public Dictionary<int, ClothesData> clothlist
    {
        get { return _clothlist; }
    }

    /// <summary>
    /// The Live2D suit of the clothes the girl wears; null when she wears none recorded.
    /// </summary>
    public string GetCurrentClothById(int girlID)
    {
        ClothesData clothes = GetCurrentClothes(girlID);
        return clothes != null ? clothes.live2d : null;
    }

    /// <summary>
    /// The buff that the girl's current clothes give her in battle; 0 for none.
    /// </summary>
    public int GetCurrentBuffOnGirl(int girlID)
    {
        ClothesData clothes = GetCurrentClothes(girlID);
        return clothes != null ? clothes.attributeID : 0;
    }

    private ClothesData GetCurrentClothes(int girlID)
    {
        return _channel.PostCommand("getSystemData", 11, GetGirlById(girlID).clothesID) as ClothesData;
    }

    /// <summary>
    /// The item ids the girl has equipped, by slot (0 = empty); null when the girl is not owned.
    /// </summary>
    public Dictionary<ProtoGirlEquipPosition, int> GirlEquipsById(int girlID)
    {
        ProtoUserGirl girl = GetGirlById(girlID);
        if (girl == null)
        {
            return null;
        }
        Dictionary<ProtoGirlEquipPosition, int> equips = new Dictionary<ProtoGirlEquipPosition, int>();
        equips[ProtoGirlEquipPosition.Weapon1] = girl.weapon1;
        equips[ProtoGirlEquipPosition.Weapon2] = girl.weapon2;
        equips[ProtoGirlEquipPosition.Outfit] = girl.outfit;
        equips[ProtoGirlEquipPosition.Addons] = girl.addons;
        return equips;
    }

    public Dictionary<ProtoGirlEquipPosition, int> AG01Equipments
    {
        get { return GirlEquipsById(1); }
    }

    public Dictionary<ProtoGirlEquipPosition, int> AG02Equipments
    {
        get { return GirlEquipsById(2); }
    }

    public Dictionary<ProtoGirlEquipPosition, int> AG03Equipments
    {
        get { return GirlEquipsById(3); }
    }

    public Dictionary<ProtoGirlEquipPosition, int> AG04Equipments
    {
        get { return GirlEquipsById(4); }
    }

    public Dictionary<ProtoGirlEquipPosition, int> AG05Equipments
    {
        get { return GirlEquipsById(5); }
    }

    /// <summary>
    /// The affection bonuses a girl has at that affection level: property id -> amount, summed
    /// over the likeability rows of every level reached (propBonus "propertyId,amount", id 0 = no
    /// bonus). Attack 501, hp 504, attack % 506 and hp % 510 are always present.
    /// </summary>
    public Dictionary<int, int> GetGirlLikeProp(int girlID, int favorLevel)
    {
        Dictionary<int, int> props = new Dictionary<int, int>();
        props[501] = 0;
        props[504] = 0;
        props[506] = 0;
        props[510] = 0;
        Dictionary<int, LikeabilityData> likeabilityDatas = (Dictionary<int, LikeabilityData>)_channel.PostCommand("getSystemDataList", 32);
        foreach (LikeabilityData data in likeabilityDatas.Values)
        {
            if (data.roleID != girlID || data.level > favorLevel)
            {
                continue;
            }
            string[] bonus = data.propBonus.Split(',');
            int propertyID = Convert.ToInt32(bonus[0]);
            if (propertyID != 0)
            {
                int amount;
                props.TryGetValue(propertyID, out amount);
                props[propertyID] = amount + Convert.ToInt32(bonus[1]);
            }
        }
        return props;
    }

    /// <summary>
    /// What the girl's worn plugins add: "atk", "def", "hp" (base plus growth per enhance level,
    /// plus refine) and "dmgr" (refine damage reduction).
    /// </summary>
    public Dictionary<string, int> GetGirlSlotProperty(int girlID)
    {
        Dictionary<string, int> property = new Dictionary<string, int>();
        int atk = 0, def = 0, hp = 0, dmgr = 0;
        List<ProtoUserPlugin> plugins = GetGirlPlugins(girlID);
        for (int i = 0; i < plugins.Count; i++)
        {
            ProtoUserPlugin plugin = plugins[i];
            NewslotData slotData = _channel.PostCommand("getSystemData", 45, plugin.ItemId) as NewslotData;
            atk += slotData.attack + slotData.attackUp * plugin.EnhanceLevel;
            def += slotData.defence + slotData.defenceUp * plugin.EnhanceLevel;
            hp += slotData.hp + slotData.hpUp * plugin.EnhanceLevel;
            if (plugin.Refine != null)
            {
                atk += plugin.Refine.Atk;
                def += plugin.Refine.Def;
                hp += plugin.Refine.Hp;
                dmgr += plugin.Refine.DamageReduction;
            }
        }
        property["atk"] = atk;
        property["def"] = def;
        property["hp"] = hp;
        property["dmgr"] = dmgr;
        return property;
    }

    /// <summary>
    /// The buff ids of the girl's worn plugins (their slotBuff lists, "id|id").
    /// </summary>
    public List<int> GetGirlSlotBuff(int girlID)
    {
        List<int> buffs = new List<int>();
        List<ProtoUserPlugin> plugins = GetGirlPlugins(girlID);
        for (int i = 0; i < plugins.Count; i++)
        {
            NewslotData slotData = _channel.PostCommand("getSystemData", 45, plugins[i].ItemId) as NewslotData;
            int[] buffIDs = GameTools.GetIntArrayByString(slotData.slotBuff, '|');
            if (buffIDs != null)
            {
                buffs.AddRange(buffIDs);
            }
        }
        return buffs;
    }

    /// <summary>
    /// The player's plugins that sit in the girl's three slots.
    /// </summary>
    private List<ProtoUserPlugin> GetGirlPlugins(int girlID)
    {
        ProtoUserGirl girl = GetGirlById(girlID);
        ViewItemBusinessObject viewItem = (ViewItemBusinessObject)_channel.PostCommand("getBusiness", "viewItem");
        List<ProtoUserPlugin> plugins = new List<ProtoUserPlugin>();
        foreach (ProtoUserPlugin plugin in viewItem.slotlist)
        {
            if (!string.IsNullOrEmpty(plugin.Id) && (plugin.Id == girl.plugin1 || plugin.Id == girl.plugin2 || plugin.Id == girl.plugin3))
            {
                plugins.Add(plugin);
            }
        }
        return plugins;
    }

    public override void ClearBusinessObject()
    {
        _girls.Clear();
        _girlsDutyStatue.Clear();
        _currentBattleGirlsID.Clear();
        _clothlist.Clear();
        _initialExp = 0;
        _initialLevel = 0;
        currentSelectRoomIndex = 0;
        isEquipSettingFightView = false;
        isSecondGirl = false;
        birthday = 0;
    }
}
