/*
 * Runs a currency shop with two weekly slots and six daily slots. Start removes Live2D models,
 * fetches the business objects, listens for "shop_buy_back" and fills every slot from the shop
 * item list. A purchase goes OnBuyItem, then a confirm alert, then OkBuy and a server request. The
 * answer triggers RefreshShopInfo, which redraws the shop and shows either a break-through panel
 * or a success message. readyBuyId, isNew and rankLevel carry state from OnBuyItem to
 * RefreshShopInfo, and shopNames carries item names from RefreshShopItem to both. Closing removes
 * the module and restores the Live2D of the first on-duty girl.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class ShopMono : BaseMono {
    private CommandChannel channel;
    //周常物品
    private GameObject weekitem1;
    private GameObject weekitem2;
    //日常物品
    private GameObject dayitem1;
    private GameObject dayitem2;
    private GameObject dayitem3;
    private GameObject dayitem4;
    private GameObject dayitem5;
    private GameObject dayitem6;


    /// <summary>
    /// Shows the user's shancoin, the same value OnBuyItem checks prices against.
    /// </summary>
    private UILabel lbl_Featsnum;//战功数量
    //功能介绍
    private UILabel Directions;

    private GameObject btn_close;
    private ViewItemBusinessObject viewItemBusiness;
    /// <summary>
    /// Maps shop item Id to the slot object it was drawn into, so a redraw of the same item reuses
    /// its slot.
    /// </summary>
    private Dictionary<int, GameObject> dic = new Dictionary<int, GameObject>();
    private GameUserBusinessObject userBussiness;
    private ItemBusinessObject itemBusiness;

    /// <summary>
    /// Keyed by the goods item id, not the shop Id, and filled only when the item's config data is
    /// found.
    /// </summary>
    private Dictionary<int, string> shopNames = new Dictionary<int, string>();

    /// <summary>
    /// Set in OnBuyItem; RefreshShopInfo reads the bought item back by this Id.
    /// </summary>
    private int readyBuyId;//准备购买的ID

    /// <summary>
    /// Both counters are reset to 0 in Start and pre-incremented per new item, so the first weekly
    /// item lands in weekitem1.
    /// </summary>
    private int weekPos = 1;
    private int dayPos = 1;

   private string[] weekShow = { GameTools.ToLanguage("日"), GameTools.ToLanguage("一"), GameTools.ToLanguage("二"), GameTools.ToLanguage("三"), GameTools.ToLanguage("四"), GameTools.ToLanguage("五"), GameTools.ToLanguage("六") };

    /// <summary>
    /// Both are set in OnBuyItem. isNew is true for items, slots or unowned gear. rankLevel holds
    /// the owned gear's rank, or -1 at max rank.
    /// </summary>
    bool isNew = false;
    int rankLevel = 0;
    void Start()
    {
        channel.PostCommand("removeAllLive2D");
        viewItemBusiness = channel.PostCommand("getBusiness", "viewItem") as ViewItemBusinessObject;
        userBussiness = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        itemBusiness = channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
        channel.AddDataListener("shop_buy_back", RefreshShopInfo);

        btn_close = GetChild(self, "btn_close");
        weekitem1 = GetChild(self, "weekitem1");
        weekitem2 = GetChild(self, "weekitem2");
        dayitem1 = GetChild(self, "dayitem1");
        dayitem2 = GetChild(self, "dayitem2");
        dayitem3 = GetChild(self, "dayitem3");
        dayitem4 = GetChild(self, "dayitem4");
        dayitem5 = GetChild(self, "dayitem5");
        dayitem6 = GetChild(self, "dayitem6");
        lbl_Featsnum = GetChildComponent<UILabel>(self, "lbl_Featsnum");
        Directions = GetChildComponent<UILabel>(self, "Directions");

       
        UIEventListener.Get(btn_close).onClick = OnClose;

        // Reset so the first ShowShopList starts filling slots from position 1.
        weekPos = 0;
        dayPos = 0;

        Directions.text = GameTools.GetText(60071);
        ShowShopList();
    }
    /// <summary>
    /// 加载商品列表及内容
    /// </summary>
    void ShowShopList()
    {
        // Called again after every purchase, so the currency label and all slots are refreshed
        // together.
        lbl_Featsnum.text = userBussiness.gameUserProto.shancoin.ToString();
        List<ProtoShopItem> datalist = viewItemBusiness.GetShopItemList();

        foreach (ProtoShopItem shopitem in datalist)
        {
            RefreshShopItem(shopitem);
        }

    }
    /// <summary>
    /// 刷新商品
    /// </summary>
    /// <param name="data"></param>
    void RefreshShopItem(ProtoShopItem data)
    {
        GameObject currentitem = null;

        // A known Id keeps its slot; only unseen Ids take the next free position.
        if (dic.ContainsKey(data.Id))
        {
            currentitem = dic[data.Id];
        }
        else
        {
            // With all 8 positions taken, a new Id clears the cache and counters, so a fresh item
            // set is laid out from the first slots again.
            if (dic.Count >= 8)
            {
                dic.Clear();
                shopNames.Clear();

                weekPos = 0;
                dayPos = 0;
            }
            if (dic.Count < 8)
            {
                if (data.infotype == 1)//当周商品
                {
                    weekPos++;
                    // Only positions 1 and 2 map to weekly slot objects, and only positions 1 to 6
                    // map to daily ones.
                    switch (weekPos)
                    {
                        case 1:
                            currentitem = weekitem1;
                            break;
                        case 2:
                            currentitem = weekitem2;
                            break;

                        default:
                            break;
                    }
                }
                else//当日商品
                {
                    dayPos++;
                    switch (dayPos)
                    {
                        case 1:
                            currentitem = dayitem1;
                            break;
                        case 2:
                            currentitem = dayitem2;
                            break;
                        case 3:
                            currentitem = dayitem3;
                            break;
                        case 4:
                            currentitem = dayitem4;
                            break;
                        case 5:
                            currentitem = dayitem5;
                            break;
                        case 6:
                            currentitem = dayitem6;
                            break;

                        default:
                            break;
                    }
                }

                dic[data.Id] = currentitem;
            }
        }

        // iteminfo is "itemId,count"; for example "1001,5" gives itemId 1001 and itemNum 5.
        string[] itemsitem = data.iteminfo.Split(',');
        int itemId = int.Parse(itemsitem[0]);
        int itemNum = int.Parse(itemsitem[1]);

        // The id's type picks the config table, and the switch casts the result to that table's
        // row type.
        int type = Util.GetExcelType(itemId);
        object itemDatas = channel.PostCommand("getSystemData",type,itemId);
		// With no config row the slot is left as it was, and no name is recorded for the item.
		if(itemDatas != null)
        {
        string name = string.Empty;
        string icon = string.Empty;
        switch (type)
        {
            case (int)SystemDataEnumType.weapon:
                name = ((WeaponData)itemDatas).name;
                icon = ((WeaponData)itemDatas).iconID + "x";
                break;
            case (int)SystemDataEnumType.outfit:
                name = ((OutfitData)itemDatas).name;
                icon = ((OutfitData)itemDatas).iconID + "x";
                break;
            case (int)SystemDataEnumType.plugin:
                name = ((AddonsData)itemDatas).name;
                icon = ((AddonsData)itemDatas).iconID + "x";
                break;
            case (int)SystemDataEnumType.item:
                name = ((ItemData)itemDatas).name;
                icon = ((ItemData)itemDatas).icon;
                break;
            case (int)SystemDataEnumType.newslot:
                name = ((NewslotData)itemDatas).name;
                icon = ((NewslotData)itemDatas).icon;
                break;
        }
        shopNames[itemId] = name;
        GameObject btn_buybutton = GetChild(currentitem, "btn_buybutton");
        GetChildComponent<UILabel>(currentitem, "lbl_name").text = name;
        GetChildComponent<UILabel>(currentitem, "lbl_itemprice").text = data.price.ToString();

        // A bought item shows the "got" marker in place of the buy button.
        if (data.isBought)
        {
            NGUITools.SetActive(btn_buybutton, false);
            NGUITools.SetActive(GetChild(currentitem, "btn_getted"), true);
        }
        else
        {
            NGUITools.SetActive(btn_buybutton, true);
            // The button carries its ProtoShopItem so OnBuyItem can read price and contents.
            GetUIData(btn_buybutton).data = data;
            UIEventListener.Get(btn_buybutton).onClick = OnBuyItem;
            NGUITools.SetActive(GetChild(currentitem, "btn_getted"), false);
        }
        
        GameObject goodsItem = GetChild(currentitem, "goodsItem");
        ShowGoodsItem(channel, goodsItem, itemId, itemNum);
		}
    }

    void OnBuyItem(GameObject obj)
    {
        ProtoShopItem data = (ProtoShopItem)GetUIData(obj).data;
        // If the price is above the user's shancoin, only an alert is shown and no purchase state
        // changes.
        if (data.price > userBussiness.gameUserProto.shancoin)
        {
            Alert.Show(60023, Alert.YES, null, null, null, true, "确定", "取消");
            return;
        }
        readyBuyId = data.Id;
        string[] itemsitem = data.iteminfo.Split(',');
        int _itemId = int.Parse(itemsitem[0]);

        int type = Util.GetExcelType(_itemId);
        // Owned gear (anything but items and slots) records its current rank, and the rank is
        // compared against the config maxBreak.
        if (type != (int)SystemDataEnumType.item && type != (int)SystemDataEnumType.newslot && itemBusiness.GetItemByID(int.Parse(itemsitem[0])) != null)
        {
            isNew = false;
            rankLevel = itemBusiness.GetItemByID(int.Parse(itemsitem[0])).Rank;
            var objItem = channel.PostCommand("getSystemData", type, int.Parse(itemsitem[0]));
            if (objItem != null)
            {

                switch (type)
                {
                    case (int)SystemDataEnumType.weapon:
                        if (rankLevel == ((WeaponData)objItem).maxBreak)
                        {
                            // -1 marks max rank, so RefreshShopInfo shows the plain success
                            // message instead of the break-through panel.
                            rankLevel = -1;//表示已经是最大阶级了
                        }
                        break;
                    case (int)SystemDataEnumType.outfit:
                        if (rankLevel == ((OutfitData)objItem).maxBreak)
                        {
                            rankLevel = -1;//表示已经是最大阶级了
                        }
                        break;
                    case (int)SystemDataEnumType.plugin:
                        if (rankLevel == ((AddonsData)objItem).maxBreak)
                        {
                            rankLevel = -1;//表示已经是最大阶级了
                        }
                        break;

                }
            }
        }
        else
        {
            isNew = true;
        }

        int _tip = 60055;
        int _falg = Alert.YES | Alert.CANCEL;
        // Confirm text takes the price and the goods name; the name lookup needs RefreshShopItem
        // to have stored it.
        string[] _param = { data.price.ToString(), shopNames[int.Parse(data.iteminfo.Split(',')[0])] };
        Alert.Show(_tip, _falg, _param, OkBuy, null, true, "确定", "取消");
    }
    void OkBuy()
    {
        channel.Net.HTTP_MERITSHOP_BUY(readyBuyId);
    }
    object RefreshShopInfo(object[] objs)
    {
        // Reads the item bought in OnBuyItem; its iteminfo gives the id and count shown in the
        // result.
        ProtoShopItem data = viewItemBusiness.GetShopItemById(readyBuyId);
        string[] itemsitem = data.iteminfo.Split(',');

        ShowShopList();
        if (Util.GetExcelType(int.Parse(itemsitem[0])) != (int)SystemDataEnumType.item && Util.GetExcelType(int.Parse(itemsitem[0])) != (int)SystemDataEnumType.newslot)
        {//如果不是道具
            // Example: an owned weapon at rank 2 below max gives rankLevel 2 and opens
            // BreakThough. Rank 0 or max rank (-1) falls through to the message.
            if (isNew || rankLevel > 0)//如果是对品质有影响的武装才弹出这个界面
            {
                GameObject go = AddChild(gameObject, "BreakThough");
                BreakThoughMono mono = go.AddComponent<BreakThoughMono>();
                mono.InitView(channel, int.Parse(itemsitem[0]), int.Parse(itemsitem[1]), isNew, rankLevel, null);
            }
            else//如果是强化石的话。直接提示已经购买成功了
            {
                FloatPanelManager.Instance.Show(GameTools.ToLanguage("购买") + " " + shopNames[int.Parse(itemsitem[0])] + " X " + itemsitem[1] + " "+GameTools.ToLanguage("成功"));
            }
        }
        else//如果是道具
        {
            FloatPanelManager.Instance.Show(GameTools.ToLanguage("购买") + " " + shopNames[int.Parse(itemsitem[0])] + " X " + itemsitem[1] + " "+ GameTools.ToLanguage("成功"));
        }

        return null;
    } 



    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

    void OnClose(GameObject btn)
    {
        SoundManager.PlaySound(4115);

        // The shop module is removed before the background Live2D that Start removed is rebuilt.
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_SHOP);

        GirlBusinessObject girlBusiness = channel.PostCommand("getBusiness", "girl") as GirlBusinessObject;
        List<int> keyList  = new List<int>(girlBusiness.girlsDutyStatue.Keys);

        int firstDutyGirl = -1;
        // Takes the first on-duty girl in the dictionary's enumeration order; -1 means none is on
        // duty.
        for (int i = 0; i < keyList.Count; i++)
        {
            if (girlBusiness.girlsDutyStatue[keyList[i]] == ProtoDutyStatus.OnDuty)
            {
                firstDutyGirl = keyList[i];
                break;
            }
        }

        if (firstDutyGirl == -1)
        {
            // With no on-duty girl, Live2D is created with id -1 and no cloth argument.
            channel.PostCommand("createLive2D", -1, 1, .11f);
            return;
        }

        string currentCloth = girlBusiness.GetCurrentClothById(firstDutyGirl);

        channel.PostCommand("createLive2D", firstDutyGirl, 1, .11f, currentCloth);
    }
    void OnClickItem(GameObject btn)
    {
        SoundManager.PlaySound(4132);
        int itemId = (int)GetUIData(btn).data;
        // The button's UI data must hold an int item id for this cast.
        ItemViewer.Channel.PostCommand("ShowItemTip", itemId, false);
    }


    void OnDestroy()
    {
        // Unregisters the purchase listener so a late "shop_buy_back" does not reach a destroyed
        // panel.
        channel.RemoveDataListener("shop_buy_back", RefreshShopInfo);
    }

}
