/*
 * Keeps the player's owned items in one map keyed by item ID, along with four category lists
 * (weapons, outfits, addons and other items) and a separate fragment map. The category lists are
 * derived by looking up each ID's table type through the command channel. InitBusinessObject fills
 * the map through AddToList, which also sorts each item into its category until the first refresh.
 * After that, AddToList only updates the map and DistinguishItems rebuilds every category list.
 * The GetXByType methods filter a category list by a field of its system data.
 */
using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class ItemBusinessObject : BaseBusinessObject
{
	CommandChannel _channel;

	/// <summary>
	/// Authoritative store of owned items; the four category lists below hold the same objects and
	/// are derived from it.
	/// </summary>
	Dictionary<int, ProtoUserItem> _userItemList;
	
	/// <summary>
	/// Set by the first RefreshItemsList and cleared only by ClearBusinessObject; while it is set,
	/// AddToList skips category sorting because DistinguishItems rebuilds the lists instead.
	/// </summary>
	bool isRefreshData;
	
	List<ProtoUserItem> _weaponsGeted;
	
	List<ProtoUserItem> _outfitGeted;
	
	List<ProtoUserItem> _addonsGeted;
	
	List<ProtoUserItem> _itemsGeted;

    //临时装备
    int _totleequipnum;
    /// <summary>
    /// Holds only the last positive-ID item passed to RefreshItemsList, because each such call
    /// clears it before adding.
    /// </summary>
    public List<ProtoUserItem> updataItem;
    public bool isBox;
	
	
	public ItemBusinessObject(CommandChannel channel) {
		_channel = channel;
		
		_userItemList = new Dictionary<int, ProtoUserItem>();
		_weaponsGeted = new List<ProtoUserItem>();
		_outfitGeted = new List<ProtoUserItem>();
		_addonsGeted = new List<ProtoUserItem>();
		_itemsGeted = new List<ProtoUserItem>();

        updataItem = new List<ProtoUserItem>();

        //旗愿碎片
        _fragmentDic = new Dictionary<int, ProtoUserFragment>();
        fragmentlist = new List<ProtoUserFragment>();

        schangedic = new Dictionary<int, bool>();
	}
	
	public void AddToList(ProtoUserItem protoUserItem) {
		// Indexer assignment overwrites any entry with the same itemID, but the category lists
		// below are appended to, so a duplicate ID arriving before any refresh appears twice in
		// its category list.
		_userItemList[protoUserItem.itemID] = protoUserItem;

        if (!isRefreshData)
        {
            int type = Util.GetExcelType(protoUserItem.itemID);
            if (type == (int)ExcelType.WEAPONDATATYPE)
            {
                _weaponsGeted.Add(protoUserItem);
            }
            else if (type == (int)ExcelType.OUTFITDATATYPE)
            {
                _outfitGeted.Add(protoUserItem);
            }
            else if (type == (int)ExcelType.ADDONSDATATYPE)
            {
                _addonsGeted.Add(protoUserItem);
            }
            else if (type == (int)ExcelType.ITEMTYPE)
            {
                // Looks up ItemData with selector 30; if nothing is found, the item stays in the
                // map but goes into no category list.
                ItemData itemData = _channel.PostCommand("getSystemData", new object[] { 30, protoUserItem.itemID }) as ItemData;
                if (itemData == null)
                {
                    return;
                }
                int itemType = itemData.type;
                // Items whose ItemData.type is 6 stay in the map but are left out of the items
                // list.
                if (itemType != 6)
                {
                    _itemsGeted.Add(protoUserItem);
                }
            }
        }
	}

    /// <summary>
    /// Clears and refills all four category lists from _userItemList by the same rules as
    /// AddToList; list order follows dictionary enumeration, not the order in which items arrived.
    /// </summary>
    void DistinguishItems() {
        _weaponsGeted.Clear();
        _outfitGeted.Clear();
        _addonsGeted.Clear();
        _itemsGeted.Clear();
        foreach (int key in _userItemList.Keys)
        {
            ProtoUserItem userItem = _userItemList[key];
            int type = Util.GetExcelType(userItem.itemID);

            if (type == (int)ExcelType.WEAPONDATATYPE)
            {
                _weaponsGeted.Add(userItem);
            }
            else if (type == (int)ExcelType.OUTFITDATATYPE)
            {
                _outfitGeted.Add(userItem);
            }
            else if (type == (int)ExcelType.ADDONSDATATYPE)
            {
                _addonsGeted.Add(userItem);
            }
            else if (type == (int)ExcelType.ITEMTYPE)
            {
                ItemData itemData = _channel.PostCommand("getSystemData", new object[] { 30, userItem.itemID }) as ItemData;
                if (itemData != null)
                {
                    int itemType = itemData.type;
                    if (itemType != 6)
                    {
                        _itemsGeted.Add(userItem);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Returns a new list of owned weapons whose weaponType matches. With limitType -1 every such
	/// weapon qualifies; otherwise its WeaponData.type must equal limitType or be 0. Example:
	/// limitType 2 keeps weapons of type 2 and type 0 and drops type 1.
	/// </summary>
	public List<ProtoUserItem> GetWeaponByType(int targetWeaponType,int limitType = -1)
	{
		List<ProtoUserItem> userWeaponByType = new List<ProtoUserItem>();
		
		int count = _weaponsGeted.Count;
        for(int i = 0;i < count;i++)
        {
            ProtoUserItem userItem = _weaponsGeted[i];
            WeaponData weaponData = _channel.PostCommand("getSystemData", new object[] { (int)ExcelType.WEAPONDATATYPE, userItem.itemID }) as WeaponData;
            int weaponType = weaponData.weaponType;
            if (weaponType == targetWeaponType)
            {
				if(limitType == -1)
				{
					userWeaponByType.Add(userItem);
				}
				else
				{
					weaponData = _channel.PostCommand("getSystemData", new object[] { (int)ExcelType.WEAPONDATATYPE, userItem.itemID }) as WeaponData;
					int equiplimit = weaponData.type;
					if(equiplimit == limitType || equiplimit == 0)
					{
						userWeaponByType.Add(userItem);
					}
				}

            }
        }
		return userWeaponByType;
	} 

    /// <summary>
    /// Filters the outfit list by OutfitData.type into a new list, so callers can change the result
    /// without touching the cached list.
    /// </summary>
    public List<ProtoUserItem> GetOutfitByType(int targetOutfitType)
    {
		List<ProtoUserItem> userOutfitByType = new List<ProtoUserItem>();

        int count = _outfitGeted.Count;
        for (int i = 0; i < count; i++)
        {
            ProtoUserItem userItem = _outfitGeted[i];
            OutfitData outfitData = _channel.PostCommand("getSystemData", new object[] { (int)ExcelType.OUTFITDATATYPE, userItem.itemID }) as OutfitData;
            int outfitType = outfitData.type;
            if (outfitType == targetOutfitType)
            {
                userOutfitByType.Add(userItem);
            }
        }
		return userOutfitByType;
    }
	
	/// <summary>
	/// Same filtering as GetOutfitByType, using AddonsData.type.
	/// </summary>
	public List<ProtoUserItem> GetAddonsByType(int targetAddonsType)
	{
		List<ProtoUserItem> userAddonsyType = new List<ProtoUserItem>();
		
		int count = _addonsGeted.Count;
        for(int i = 0;i < count;i++)
        {
            ProtoUserItem userItem = _addonsGeted[i];
            AddonsData addonsData = _channel.PostCommand("getSystemData", new object[] { (int)ExcelType.ADDONSDATATYPE, userItem.itemID }) as AddonsData;
            int addonsType = addonsData.type;
            if (addonsType == targetAddonsType)
            {
                userAddonsyType.Add(userItem);
            }
        }
		return userAddonsyType;
	}
	
	/// <summary>
	/// Filters the items list by ItemData.type; because type 6 items never enter that list, asking
	/// for 6 yields an empty list.
	/// </summary>
	public List<ProtoUserItem> GetItemByType( int targetItemType)
	{
		List<ProtoUserItem> userItemType = new List<ProtoUserItem>();
		
		int count = _itemsGeted.Count;
        for (int i = 0; i < count; i++)
        {
            ProtoUserItem userItem = _itemsGeted[i];
            ItemData itemData = _channel.PostCommand("getSystemData", new object[] { (int)ExcelType.ITEMTYPE, userItem.itemID }) as ItemData;
            int itemType = itemData.type;
            if (itemType == targetItemType)
            {
                userItemType.Add(userItem);

            }
        }
		return userItemType;
	}
	
	/// <summary>
	/// Checks fragments first, then owned items by exact ID. For non-ITEMTYPE IDs it falls back to
	/// an owned ID with the same hundreds prefix and last two digits 0 to 29. Example: 10515 with
	/// no exact match checks 10500 through 10529 and returns the first one owned. Returns null when
	/// nothing matches.
	/// </summary>
	public ProtoUserItem GetItemByID(int id)
	{
        //碎片查找
        if (_fragmentDic.ContainsKey(id))
        {
            // A fragment hit returns a fresh ProtoUserItem built from the fragment's ID and stack
            // count, so changes to it don't reach _fragmentDic.
            return new ProtoUserItem { itemID = _fragmentDic[id].itemID, stackNum = _fragmentDic[id].stackNum };
        }

		if(_userItemList.ContainsKey(id))
		{
			return _userItemList[id];
		}
		else
		{
            if (Util.GetExcelType(id) != (int)ExcelType.ITEMTYPE)
            {
                int itemBotId = id / 100;
                for (int i = 0; i < 30; i++)
                {
                    if (_userItemList.ContainsKey(itemBotId * 100 + i))
                    {
                        return _userItemList[itemBotId * 100 + i];
                    }
                }
            }
            return null;
		}
	}
	
	public List<int> GetItemIDs()
	{
		// Copies the keys, so the returned list and the map can change independently.
		List<int> list = new List<int>(_userItemList.Keys);
		return list;
	}


	
    public int itemsCount {
		get {
			return _userItemList.Count;
		}
	}
	
	/// <summary>
	/// Applies one server change: a positive ID replaces the stored item, a negative ID removes its
	/// absolute value (-1203 removes 1203), and 0 changes nothing. Every call then rebuilds the
	/// category lists, so a batch of n items rebuilds them n times.
	/// </summary>
	public void RefreshItemsList(ProtoUserItem item)
	{
		isRefreshData = true;
		int id = item.itemID;
		if (id > 0)
		{
			if(_userItemList.ContainsKey(id))
			{
				_userItemList.Remove(id);
			}
			// Runs with isRefreshData already true, so here AddToList only updates the map.
			AddToList(item);
            updataItem.Clear();
            updataItem.Add(item);
        }
		else
		{
			if(id < 0 && _userItemList.ContainsKey(Math.Abs(id)))
			{
				_userItemList.Remove(Math.Abs(id));
			}
		}
        //倒计时刷新时不是广播，重新分类
        DistinguishItems();
	}
	
	public void InitBusinessObject(List<ProtoUserItem> userItemDatas)
	{
		int count = userItemDatas.Count;
		for (int i = 0; i < count; i++)
		{
			ProtoUserItem userItem = userItemDatas[i];
			AddToList(userItem);
		}
	}
	
	/// <summary>
	/// Applies each change in order and sends items_notify once, after the whole batch.
	/// </summary>
	public void RefreshBusinessObject(List<ProtoUserItem> userItemDatas)
	{
		int count = userItemDatas.Count;
		for (int i = 0; i < count; i++)
		{	
			ProtoUserItem userItem = userItemDatas[i];	
			RefreshItemsList(userItem);
		}
		_channel.Notify("items_notify");
	}
	
	/// <summary>
	/// These getters return the live cached lists, which DistinguishItems clears and refills in
	/// place, so held references see later refreshes.
	/// </summary>
	public List<ProtoUserItem> weaponsGeted
	{
		get {
			return _weaponsGeted;
		}
	}
	
	public List<ProtoUserItem> outfitGeted
	{
		get {
			return _outfitGeted;
		}
	}
	
	public List<ProtoUserItem> addonsGeted
	{
		get {
			return _addonsGeted;
		}
	}
	
	public List<ProtoUserItem> itemsGeted
	{
		get {
			return _itemsGeted;
		}
	}

    //临时装备
    int _equipmentId = -1;
    bool _isShowEquipInfo = true;
    /// <summary>
    /// Replaces the dictionary reference rather than copying its contents, then sends
    /// SEquipListUpdate.
    /// </summary>
    public void Restoreschangelist(Dictionary<int,bool> schangelist)
    {
        schangedic = schangelist;
        _channel.Notify("SEquipListUpdate");
    }
    public int equipmentId
    {
        get { return _equipmentId; }
        set { _equipmentId = value; }
    }

   
    public bool isShowEquipInfo
    {
        get { return _isShowEquipInfo; }
        set { _isShowEquipInfo = value; }
    }

   

    //旗愿碎片
    Dictionary<int, ProtoUserFragment> _fragmentDic;
    /// <summary>
    /// Rebuilt from _fragmentDic values by TurnFragDicToList after every fragment init and every
    /// single fragment change.
    /// </summary>
    public List<ProtoUserFragment> fragmentlist;
    public Dictionary<int, bool> schangedic;
    void AddToFragList(ProtoUserFragment protofrag)
    {
        _fragmentDic[protofrag.itemID] = protofrag;
    }
    void TurnFragDicToList()
    {
        fragmentlist.Clear();
        foreach (ProtoUserFragment valuefrag in _fragmentDic.Values)
        {
            fragmentlist.Add(valuefrag);
        }
    }

    public void InitFragmentObject(List<ProtoUserFragment> userfrags)
    {
        int count = userfrags.Count;
        for (int i = 0; i < count; i++)
        {
            ProtoUserFragment userfrag = userfrags[i];
            AddToFragList(userfrag);
        }
        TurnFragDicToList();
    }

    public void RefreshFragmentObject(List<ProtoUserFragment> fragmentdatas)
    {
        int count = fragmentdatas.Count;
        for (int i = 0; i < count; i++)
        {
            ProtoUserFragment userFrag = fragmentdatas[i];
            RefreshFragList(userFrag);
        }
        _channel.Notify("items_notify");
    }

    /// <summary>
    /// Uses the same sign rule as RefreshItemsList: a positive ID replaces the entry and a negative
    /// ID removes its absolute value; the list is rebuilt after each fragment.
    /// </summary>
    public void RefreshFragList(ProtoUserFragment frag)
    {
        int id = frag.itemID;
        if (id > 0)
        {
            if (_fragmentDic.ContainsKey(id))
            {
                _fragmentDic.Remove(id);
            }
            AddToFragList(frag);

        }
        else
        {
            if (id < 0 && _fragmentDic.ContainsKey(Math.Abs(id)))
            {
                _fragmentDic.Remove(Math.Abs(id));
            }
        }

        TurnFragDicToList();
    }
    
    /// <summary>
    /// Computes once and caches the result, but a count of 0 is not kept, so DoCountAllEquips runs
    /// on every read until it returns nonzero; ClearBusinessObject resets the cache to 0.
    /// </summary>
    public int totleequipnum
    {
        get
        {
            if(_totleequipnum == 0)
            {
                _totleequipnum = DoCountAllEquips();
                return _totleequipnum;
            }
            else
            {
                return _totleequipnum;
            }
           
        }
    }
    /// <summary>
    /// Counts runs of enabled entries (whetherOpen 1) whose groupID differs from the previous one.
    /// It scans weapons, then addons, then outfits in dictionary order, carrying groupID across all
    /// three loops. Example: enabled groupIDs 5, 5, 7, 5 give 5, 7, 5 and return 3. A leading
    /// groupID of 0 is skipped because groupID starts at 0.
    /// </summary>
    private int DoCountAllEquips()
    {
        List<int> list = new List<int>();
        int groupID = 0;

        Dictionary<int , WeaponData> weaponDataList = (Dictionary<int, WeaponData>)_channel.PostCommand("getSystemDataList", (int)ExcelType.WEAPONDATATYPE);
        Dictionary<int, AddonsData> addonsDataList = (Dictionary<int, AddonsData>)_channel.PostCommand("getSystemDataList", (int)ExcelType.ADDONSDATATYPE);
        Dictionary<int, OutfitData> outfitDataList = (Dictionary<int, OutfitData>)_channel.PostCommand("getSystemDataList", (int)ExcelType.OUTFITDATATYPE);

        foreach (WeaponData data in weaponDataList.Values)
        {
            if(data.whetherOpen == 1 && groupID != data.groupID)
            {
                groupID = data.groupID;
                list.Add(data.groupID);
            }
        }
        foreach (AddonsData data in addonsDataList.Values)
        {
            if(data.whetherOpen == 1 && groupID != data.groupID)
            {
                groupID = data.groupID;
                list.Add(data.groupID);
            }
        }
        foreach (OutfitData data in outfitDataList.Values)
        {
            if (data.whetherOpen == 1 && groupID != data.groupID)
            {
                groupID = data.groupID;
                list.Add(data.groupID);
            }
        }
        
        return list.Count;
    }



    /// <summary>
    /// Resets all state, including isRefreshData, so the next InitBusinessObject sorts items
    /// through AddToList again. schangedic is cleared in place, which empties the dictionary last
    /// passed to Restoreschangelist.
    /// </summary>
    public override void ClearBusinessObject() {
		isRefreshData = false;

		//临时装备
		_equipmentId = -1;
        _totleequipnum = 0;
        _isShowEquipInfo = true;

        _userItemList.Clear();
		_weaponsGeted.Clear();
		_outfitGeted.Clear();
		_addonsGeted.Clear();
		_itemsGeted.Clear();

        updataItem.Clear();

        _fragmentDic.Clear();
        fragmentlist.Clear();

        schangedic.Clear();

	}
}
