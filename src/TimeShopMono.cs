using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

/// <summary>
/// The time-limited store panel: one cell per offer of the server's list, with the item, its
/// price and how many of the offer's limit (Limitedstores table) remain. Entered from the maze's
/// score shop (TimeShopEnter 2) it lists the integral store's offers instead, each with its item
/// ("itemId,count") and its own limit. A tap on a cell that is not sold out buys it from the open
/// store; the panel redraws on the reply's buy_limitedstores.
/// </summary>
public class TimeShopMono : BaseMono
{
    private CommandChannel channel;
    private ActivityBusinessObject activityBusiness;
    private GameObject btn_close;
    private GameObject grid;

    void Start()
    {
        activityBusiness = channel.PostCommand("getBusiness", "activity") as ActivityBusinessObject;
        channel.AddDataListener("buy_limitedstores", RefreshShop);

        btn_close = GetChild(self, "btn_close");
        grid = GetChild(self, "Grid");
        UIEventListener.Get(btn_close).onClick = OnClose;

        ShowShopList();
    }

    void ShowShopList()
    {
        List<Transform> old = grid.GetComponent<UIGrid>().GetChildList();
        for (int i = 0; i < old.Count; i++)
        {
            NGUITools.Destroy(old[i].gameObject);
        }
        GameUserBusinessObject user = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        if (user.TimeShopEnter == 2)
        {
            ShowIntegralList();
            return;
        }
        if (activityBusiness.LimitedStoresItems == null)
        {
            return;
        }
        for (int i = 0; i < activityBusiness.LimitedStoresItems.Count; i++)
        {
            ProtoLimitedStoresItem data = activityBusiness.LimitedStoresItems[i];
            // The offer's row gives its purchase limit, e.g. "3/5" when 3 of 5 remain.
            LimitedstoresData row = channel.PostCommand("getSystemData", 33, data.Id) as LimitedstoresData;
            AddOffer(data.Id, data.ItemId, data.Count, data.Price, data.NumberRemaining + "/" + (row != null ? row.buyTimes : 0), data.IsSlotOut, data, OnBuy);
        }
        grid.GetComponent<UIGrid>().Reposition();
    }

    void ShowIntegralList()
    {
        if (activityBusiness.IntegralStoresItems == null)
        {
            return;
        }
        for (int i = 0; i < activityBusiness.IntegralStoresItems.Count; i++)
        {
            ProtoIntegralStoresItem data = activityBusiness.IntegralStoresItems[i];
            string[] item = data.ItemInfo.Split(',');
            AddOffer(data.Id, int.Parse(item[0]), int.Parse(item[1]), data.Price, data.NumberRemaining + "/" + data.Count, data.IsSlotOut, data, OnBuyIntegral);
        }
        grid.GetComponent<UIGrid>().Reposition();
    }

    // One offer's cell: the item, its name, its price and how many of its limit remain; a tap buys it.
    void AddOffer(int id, int itemId, int count, int price, string remain, bool soldOut, object data, UIEventListener.VoidDelegate onBuy)
    {
        GameObject cell = AddChild(grid, "goodsItem");
        cell.name = "item" + id;
        ShowGoodsItem(channel, cell, itemId, count);
        GetChildComponent<UILabel>(cell, "lbl_name").text = ItemInfo.GetItemInfo(channel, itemId).Name;
        GetChildComponent<UILabel>(cell, "lbl_itemprice").text = price.ToString();
        GetChildComponent<UILabel>(cell, "lbl_remain").text = remain;
        NGUITools.SetActive(GetChild(cell, "spr_soldout"), soldOut);
        GetUIData(cell).data = data;
        UIEventListener.Get(cell).onClick = onBuy;
    }

    void OnBuy(GameObject cell)
    {
        ProtoLimitedStoresItem data = (ProtoLimitedStoresItem)GetUIData(cell).data;
        if (data.IsSlotOut)
        {
            return;
        }
        SoundManager.PlaySound(4132);
        channel.Net.HTTP_BUY_LIMITEDSTORES(data.Id);
    }

    void OnBuyIntegral(GameObject cell)
    {
        ProtoIntegralStoresItem data = (ProtoIntegralStoresItem)GetUIData(cell).data;
        if (data.IsSlotOut)
        {
            return;
        }
        SoundManager.PlaySound(4132);
        channel.Net.HTTP_BUY_INTEGRALSTORES(data.Id);
    }

    object RefreshShop(object[] objs)
    {
        ShowShopList();
        return null;
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

    void OnClose(GameObject btn)
    {
        SoundManager.PlaySound(4115);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_TIMESHOP);
    }

    void OnDestroy()
    {
        channel.RemoveDataListener("buy_limitedstores", RefreshShop);
    }
}
