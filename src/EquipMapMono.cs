/*
 * Builds the whole catalogue once, in Start: for each of the three equipment tables it asks
 * GetMapItems for one sorted entry per group, then adds a section and one cell per entry through
 * CreateEquipItem. GetMapItems reads the table rows and the player's item ids through the channel,
 * and turns each row into an EquipMapItemData with ToMapItem. Nothing is redrawn later; the counts
 * and the dimming reflect the items owned when the view opened.
 */
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// View of the equipment catalogue (EguipMap): one section (EquipMapTypeItem) per equipment table
/// (weapons, outfits, add-ons), each listing one EquipItem per equipment group with its icon, name
/// and, when owned, its enhance level; groups the player has not got are dimmed. The label
/// lbl_collect shows owned/total. SetChannel must run before Start.
/// </summary>
public class EquipMapMono : BaseMono
{
    /// <summary>
    /// Set by SetChannel and used from Start onwards, so it must be set before Start runs.
    /// </summary>
    private CommandChannel channel;
    private ItemBusinessObject itemBusiness;
    private GameObject table;

    void Start()
    {
        itemBusiness = channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
        table = GetSelfChild("table");
        UIEventListener.Get(GetSelfChild("btn_close")).onClick = OnClose;

        int have = 0;
        int total = 0;
        // Table numbers of the weapon, outfit and add-on tables (ToMapItem gives rows of these
        // types the same numbers); titles[i] is the section heading for types[i].
        int[] types = { 74, 47, 1 };
        string[] titles = { "武器", "护甲", "挂件" };
        for (int i = 0; i < types.Length; i++)
        {
            List<EquipMapItemData> list = GetMapItems(types[i]);
            // A table with no rows, or none that ToMapItem accepts, gets no section at all and
            // adds nothing to the total.
            if (list.Count == 0)
            {
                continue;
            }
            GameObject typeItem = AddChild(table, "EquipMapTypeItem");
            GetChildComponent<UILabel>(typeItem, "lbl_type").text = GameTools.ToLanguage(titles[i]);
            GameObject grid = GetChild(typeItem, "grid");
            for (int j = 0; j < list.Count; j++)
            {
                CreateEquipItem(grid, list[j]);
                // The total counts groups, not table rows: a group with three enhance levels
                // counts once.
                total++;
                if (list[j].isHave)
                {
                    have++;
                }
            }
            // Each grid places its cells before the table is laid out, so the table spaces the
            // sections by their filled grids.
            grid.GetComponent<UIGrid>().Reposition();
        }
        table.GetComponent<UITable>().Reposition();
        GetSelfChildComponent<UILabel>("lbl_collect").text = have + "/" + total;
    }

    /// <summary>
    /// One entry per group of the table, taken from the group's lowest row (its base level); an
    /// owned item of the group, at any level the group has a row for, makes it owned, with that
    /// item's enhance level and rank.
    /// </summary>
    private List<EquipMapItemData> GetMapItems(int excelType)
    {
        List<EquipMapItemData> list = new List<EquipMapItemData>();
        Dictionary<int, EquipMapItemData> groups = new Dictionary<int, EquipMapItemData>();
        Dictionary<int, ProtoUserItem> owned = new Dictionary<int, ProtoUserItem>();
        // The owned item ids are read once and checked against every row of the table.
        List<int> ownedIDs = itemBusiness.GetItemIDs();
        System.Collections.IDictionary rows = channel.PostCommand("getSystemDataList", excelType) as System.Collections.IDictionary;
        if (rows == null)
        {
            return list;
        }
        foreach (object row in rows.Values)
        {
            EquipMapItemData data = ToMapItem(row);
            if (data == null)
            {
                continue;
            }
            // An owned row may be any level of its group, not just the base row; if the player
            // owns several levels of one group, the owned row met last in the table's order is
            // kept.
            if (ownedIDs.Contains(data.id))
            {
                owned[data.groupID] = itemBusiness.GetItemByID(data.id);
            }
            EquipMapItemData old;
            // Keeps the lowest id of each group: a row with a higher id than the kept one is
            // skipped, and a lower one replaces it in both the dictionary and the list.
            if (groups.TryGetValue(data.groupID, out old))
            {
                if (data.id > old.id)
                {
                    continue;
                }
                list.Remove(old);
            }
            groups[data.groupID] = data;
            list.Add(data);
        }
        // Owned groups take their enhance level from the owned item's own row, not the base row.
        // Example: a group with rows 1001 and 1003 where the player owns 1003 shows 1001's icon
        // and name with 1003's enhance level.
        for (int i = 0; i < list.Count; i++)
        {
            ProtoUserItem item;
            if (owned.TryGetValue(list[i].groupID, out item))
            {
                list[i].isHave = true;
                list[i].nowRank = item.Rank;
                list[i].enhanceLevel = ToMapItem(channel.PostCommand("getSystemData", excelType, item.itemID)).enhanceLevel;
            }
        }
        list.Sort(SortItem);
        return list;
    }

    /// <summary>
    /// Returns null for any row that is not a weapon, outfit or add-on, so GetMapItems skips it.
    /// </summary>
    private EquipMapItemData ToMapItem(object row)
    {
        EquipMapItemData data = new EquipMapItemData();
        if (row is WeaponData)
        {
            WeaponData weapon = (WeaponData)row;
            data.id = weapon.id;
            data.iconID = weapon.thumbIconID;
            data.name = weapon.name;
            data.starLevel = weapon.starLevel;
            data.groupID = weapon.groupID;
            data.type = 74;
            data.detailType = weapon.weaponType;
            data.enhanceLevel = weapon.enhanceLevel;
            data.maxBreak = weapon.maxBreak;
            data.isPlus = weapon.additionLevel;
        }
        else if (row is OutfitData)
        {
            OutfitData outfit = (OutfitData)row;
            data.id = outfit.id;
            data.iconID = outfit.thumbIconID;
            data.name = outfit.name;
            data.starLevel = outfit.starLevel;
            data.groupID = outfit.groupID;
            data.type = 47;
            data.detailType = outfit.type;
            data.enhanceLevel = outfit.enhanceLevel;
            data.maxBreak = outfit.maxBreak;
            data.isPlus = outfit.additionLevel;
        }
        else if (row is AddonsData)
        {
            AddonsData addons = (AddonsData)row;
            data.id = addons.id;
            data.iconID = addons.thumbIconID;
            data.name = addons.name;
            data.starLevel = addons.starLevel;
            data.groupID = addons.groupID;
            data.type = 1;
            data.detailType = addons.type;
            data.enhanceLevel = addons.enhanceLevel;
            data.maxBreak = addons.maxBreak;
            data.isPlus = addons.additionLevel;
        }
        else
        {
            return null;
        }
        return data;
    }

    /// <summary>
    /// By detail type, then by star level from high to low, then by id.
    /// </summary>
    private int SortItem(EquipMapItemData data1, EquipMapItemData data2)
    {
        if (data1.detailType != data2.detailType)
        {
            return data1.detailType.CompareTo(data2.detailType);
        }
        if (data1.starLevel != data2.starLevel)
        {
            // The arguments are swapped so that higher star levels come first.
            return data2.starLevel.CompareTo(data1.starLevel);
        }
        return data1.id.CompareTo(data2.id);
    }

    private void CreateEquipItem(GameObject grid, EquipMapItemData data)
    {
        GameObject item = AddChild(grid, "EquipItem");
        InitGoodsItem(item, data.iconID, data.starLevel, 0, data.type, data.isPlus);
        GetChildComponent<UILabel>(item, "lbl_name").text = data.name;
        UILabel enhance = GetChildComponent<UILabel>(item, "lbl_enhance");
        // The enhance text is still set for groups the player does not own, but its label stays
        // hidden.
        NGUITools.SetActive(enhance.gameObject, data.isHave);
        enhance.text = "+" + data.enhanceLevel;
        item.GetComponent<UIWidget>().alpha = data.isHave ? 1f : 0.5f;
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

    private void OnClose(GameObject btn)
    {
        SoundManager.PlaySound(4115);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_EQUIPMAP);
        // Once the catalogue is removed, asks for a Live2D model at x 1 and y 0.3, as
        // "createLive2D" takes its id, x and y.
        channel.PostCommand("createLive2D", -2, 1, 0.3f);
    }
}
