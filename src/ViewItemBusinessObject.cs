/*
 * Caches item and shop data from the server for the views: recently received view items, shop
 * items by id, fortune and luck lists, wheel prices and the player's plugin slot list.
 * ChangeBusinessObject replaces the view items and sends viewitems_notify. ShowUpPower totals the
 * power added by new equipment among those items. ChangeShopList merges shop updates, where a
 * non-positive id deletes an entry. RefreshSlotList replaces the slot list and sends
 * refresh_slot_mono.
 */
using System;
using System.Collections.Generic;

using RalriBex.ArmorGirl.Protocol;

public class ViewItemBusinessObject : BaseBusinessObject
{
    #region 商店商品信息	
    private CommandChannel _channel;

    //物品库   
    private List<ProtoViewItem> _viewItemsList;
    public int weekShopTime;
    public int remainShopSec;

    private List<string> _fortunelist;

    private List<List<string>> _luckylist;

    private int _getawardindex;

    private long _fwtime;

    private Dictionary<int, int> _wheelprice;

    private List<ProtoUserPlugin> _slotlist;

    private Dictionary<int, ProtoShopItem> _shopItemDic;
    #endregion

    public ViewItemBusinessObject(CommandChannel channel)
    {
        _channel = channel;
        _viewItemsList = new List<ProtoViewItem>();
        _shopItemDic = new Dictionary<int, ProtoShopItem>();
        _fortunelist = new List<string>();
        _luckylist = new List<List<string>>();
        _wheelprice = new Dictionary<int, int>();
        _slotlist = new List<ProtoUserPlugin>();
    }

    /// <summary>
    /// 战力
    /// </summary>
    public void ShowUpPower()
    {
        int allup = 0;
        object dataObj;
        foreach (ProtoViewItem item in _viewItemsList)
        {
            int type = Util.GetExcelType(item.id);
            if (item.isNew == 1)
            {
                if (type == SysDataManager.Type_weapon
                    || type == SysDataManager.Type_outfit
                    || type == SysDataManager.Type_addons)

                {
                    //装备ID
                    dataObj = _channel.PostCommand("getSystemData", new object[] { type, item.id });
                    switch (type)
                    {
                        case SysDataManager.Type_weapon:
                            allup += 2 * ((WeaponData)dataObj).coreAttack;
                            break;
                        case SysDataManager.Type_outfit:
                            allup += 5 * ((OutfitData)dataObj).coreDefence + ((OutfitData)dataObj).coreHP / 5;
                            break;
                        case SysDataManager.Type_addons:
                            allup += ((AddonsData)dataObj).coreHP / 5;
                            break;
                    }
                }
            }
        }
        if (allup > 0)
        {
            FloatPanelManager.Instance.Show(40055, new string[] { allup.ToString() });
        }
    }

    /// <summary>
    /// A negative id is flipped to positive on the caller's own object before it is stored, so -12
    /// becomes 12.
    /// </summary>
    public void AddToList(ProtoViewItem protoViewItem)
    {
        int itemId = protoViewItem.id;
        if (itemId < 0)
        {
            protoViewItem.id = Math.Abs(itemId);
        }

        _viewItemsList.Add(protoViewItem);
    }

    public List<ProtoViewItem> viewItemsList
    {
        get { return _viewItemsList; }
        set { _viewItemsList = value; }
    }

    public void ClearList()
    {
        _viewItemsList.Clear();
    }

    /// <summary>
    /// The list is cleared first. A null or empty input leaves it empty and sends no notification.
    /// </summary>
    public void ChangeBusinessObject(List<ProtoViewItem> viewitems)
    {
        ClearList();
        if (viewitems != null && viewitems.Count > 0)
        {
            int num = viewitems.Count;
            for (int i = 0; i < num; i++)
            {
                ProtoViewItem item = viewitems[i];
                AddToList(item);
            }
            _channel.Notify("viewitems_notify");
        }
    }

    /// <summary>
    /// Leaves weekShopTime, remainShopSec, _getawardindex, _fwtime and _wheelprice unchanged.
    /// </summary>
    public override void ClearBusinessObject()
    {
        _viewItemsList.Clear();
        _shopItemDic.Clear();
        _fortunelist.Clear();
        _luckylist.Clear();
        _slotlist.Clear();
    }

    public void ChangeShopList(List<ProtoShopItem> shopList)
    {
        // A list of more than one entry replaces the whole shop. A single entry is merged into the
        // existing items.
        if (shopList != null && shopList.Count > 1)
        {
            _shopItemDic.Clear();
        }
        if (shopList != null && shopList.Count > 0)
        {
            for (int i = 0; i < shopList.Count; i++)
            {
                // A positive Id adds or replaces an entry. Zero or a negative Id removes
                // Math.Abs(Id) if present, so [{Id: -5}] drops item 5 and keeps the rest.
                if (shopList[i].Id > 0)
                {
                    _shopItemDic[shopList[i].Id] = shopList[i];
                }
                else if (_shopItemDic.ContainsKey(Math.Abs(shopList[i].Id)))
                {
                    _shopItemDic.Remove(Math.Abs(shopList[i].Id));
                }
            }
        }
    }

    public List<ProtoShopItem> GetShopItemList()
    {
        // Returns a new list, so callers can change it without touching the dictionary.
        return new List<ProtoShopItem>(_shopItemDic.Values);
    }

    public ProtoShopItem GetShopItemById(int id)
    {
        if (_shopItemDic.ContainsKey(id))
        {
            return _shopItemDic[id];
        }
        else
            return null;
    }

    public List<string> fortunelist
    {
        get { return _fortunelist; }
        set { _fortunelist = value; }
    }

    public void GetLuckList(string js)
    {
        // Replaces the luck list with the JSON decoded as a list of string lists.
        lucklist = JSONUtils.Decode<List<List<string>>>(js);
    }

    public List<List<string>> lucklist
    {
        get { return _luckylist; }
        set { _luckylist = value; }
    }

    public int getawardindex
    {
        get { return _getawardindex; }
        set { _getawardindex = value; }
    }

    public long fwtime
    {
        get { return _fwtime; }
        set { _fwtime = value; }
    }


    public Dictionary<int, int> wheelprice
    {
        get { return _wheelprice; }
        set { _wheelprice = value; }
    }

    public List<ProtoUserPlugin> slotlist
    {
        get { return _slotlist; }
        set { _slotlist = value; }
    }

    /// <summary>
    /// The caller's list is stored as given, not copied. Empty input keeps the old slot list but
    /// still sends the notification.
    /// </summary>
    public void RefreshSlotList(List<ProtoUserPlugin> data)
    {
        if (data.Count > 0)
        {
            _slotlist = data;
        }
        _channel.Notify("refresh_slot_mono");
    }

}
