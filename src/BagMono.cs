/*
 * Drives the bag screen, which shows either a usable-item list or a fragment list depending on the
 * item business object's isBox flag. Start caches child widgets, wires button handlers and
 * registers the usebox listener, then ShowItem builds the chosen list. Each row button stores its
 * proto record in UIData, and a click copies the item id and stack count into currentselectid and
 * selectnum before opening the shared quantity panel. The quantity buttons clamp usingnum, submit
 * sends it over HTTP, and UseBoxBack reads the same fields to show the result and rebuild the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class BagMono : BaseMono
{
    /// <summary>
    /// Set by SetChannel right after AddComponent and before Unity runs Start, so Start and every
    /// handler can use it.
    /// </summary>
    private CommandChannel channel;
    private GameObject btn_close;
    private GameObject bagGrid;
    private GameObject bagScrollView;
    private GameObject boxGrid;
    private ItemBusinessObject itemBusiness;
    private float panelPos;
    private GameObject matwig;
    private GameObject bagwig;
    private GameObject btn_sell;
    private UILabel lbl_bagname;

    /// <summary>
    /// Item id and stack count of the row whose button opened the quantity panel; UseBoxBack reads
    /// currentselectid again once the server replies.
    /// </summary>
    private int currentselectid;
    private int selectnum;
    /// <summary>
    /// Selling mode for the fragment list; btn_sell toggles it, and it survives rebuilds, so
    /// CreatMaterialItem shows row buttons only while it is true.
    /// </summary>
    private bool isselling;
    private GameUserBusinessObject gameuser;

    private GameObject usingpanel;
    private GameObject btn_cancel;
    private GameObject btn_submit;
    private GameObject btn_minone;
    private GameObject btn_pluone;
    private GameObject btn_pluten;
    private UILabel lbl_usingnum;

    private UILabel lbl_techptlab;

    private List<ProtoUserItem> items = new List<ProtoUserItem>();

    List<GameObject> instGames = new List<GameObject>();

    /// <summary>
    /// Quantity chosen in the panel; reset to 1 each time the panel opens and moved by the step
    /// buttons within 1 and min(10, selectnum).
    /// </summary>
    private int usingnum = 1;
    void Start()
    {
        // Paired with the createLive2D post in OnClose.
        channel.PostCommand("removeAllLive2D");

        btn_close = GetChild(self, "btn_close");
        bagGrid = GetSelfChild("bagGrid");
        bagScrollView = GetSelfChild("bagScrollView");

        lbl_bagname = GetChildComponent<UILabel>(self, "lbl_bagname");
        boxGrid = GetSelfChild("boxGrid");
        matwig = GetChild(self, "matwig");
        bagwig = GetChild(self, "bagwig");
        btn_sell = GetChild(self, "btn_sell");

        usingpanel = GetChild(self, "usingpanel");
        btn_cancel = GetChild(usingpanel, "btn_cancel");
        btn_submit = GetChild(usingpanel, "btn_submit");
        btn_minone = GetChild(usingpanel, "btn_minone");
        btn_pluone = GetChild(usingpanel, "btn_pluone");
        btn_pluten = GetChild(usingpanel, "btn_pluten");
        lbl_usingnum = GetChildComponent<UILabel>(usingpanel, "lbl_usingnum");
        lbl_techptlab = GetChildComponent<UILabel>(self, "lbl_techptlab");

        // Stays hidden until a row button opens it through ShowSellPanel.
        usingpanel.SetActive(false);

        UIEventListener.Get(btn_sell).onClick = ShowSellButton;
        UIEventListener.Get(btn_cancel).onClick = OnClickCancelUse;
        UIEventListener.Get(btn_submit).onClick = OnClickSubmitUse;
        UIEventListener.Get(btn_minone).onClick = ItemMinusOne;
        UIEventListener.Get(btn_pluone).onClick = ItemPlusOne;
        UIEventListener.Get(btn_pluten).onClick = ItemPlusTen;
        UIEventListener.Get(btn_close).onClick = OnClose;
        // Both business objects are fetched before ShowItem, which reads them.
        itemBusiness = channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
        gameuser = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
        // Removed again in OnDestroy.
        channel.AddDataListener("usebox", UseBoxBack);
        ShowItem();
    }

    void ShowItem()
    {
        // isBox picks the list; only the item list is taken and sorted here, while the fragment
        // list is sorted inside CreatMaterialItem.
        if (itemBusiness.isBox)
        {
            items = itemBusiness.itemsGeted;
            // Sort reorders the business object's own list in place, putting usable items first.
            items.Sort(SortItem);
        }
        else
        {

        }

        if (itemBusiness.isBox)
        {
            CreatBoxItem();
        }
        else
        {
            CreatMaterialItem();
        }
    }


    //  =========道具========

    //创建道具背包
    void CreatBoxItem()
    {
        NGUITools.SetActive(bagwig, true);
        bagwig.SetActive(true);
        matwig.SetActive(false);

        lbl_bagname.text = GameTools.ToLanguage("道具仓库");
        // Clears old rows first; the loop ends because each NGUITools.Destroy takes the child out
        // of the grid at once, lowering childCount.
        while (boxGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(boxGrid.transform.GetChild(0));
        }

        foreach (ProtoUserItem data in items)
        {
            // Table 30 holds the static item definitions, looked up by itemID.
            ItemData itemdata = channel.PostCommand("getSystemData", 30, data.itemID) as ItemData;
            GameObject itemobj = AddChild(boxGrid, "boxBagItem");

            GetChildComponent<UILabel>(itemobj, "lbl_itemName").text = itemdata.name;
            GetChildComponent<UILabel>(itemobj, "lbl_descript").text = itemdata.descript;
            InitGoodsItem(itemobj, itemdata.icon, itemdata.starLevel, data.stackNum, 30);
            // The row keeps the item id for its tooltip, while the use button below keeps the
            // whole proto record.
            GetUIData(itemobj).data = itemdata.id;

            UIEventListener.Get(itemobj).onClick = OnClickItem;

            GameObject useButton = GetChild(itemobj, "btn_use");

            // isCanUse 0 hides the button; any other value shows it.
            if (itemdata.isCanUse == 0)
                useButton.SetActive(false);
            else
                useButton.SetActive(true);

            UILabel useButtonLable = GetChildComponent<UILabel>(useButton, "lbl_btnname");
            useButtonLable.text = GameTools.ToLanguage("使用");

            GetUIData(useButton).data = data;
            UIEventListener.Get(useButton).onClick = OnClickUsebtn;
        }
        // Lays out the rows that were just added.
        boxGrid.GetComponent<UIGrid>().Reposition();
    }

    //使用道具
    void OnClickUsebtn(GameObject btn)
    {
        // Records the row's id and stack count; ShowSellPanel then resets usingnum to 1.
        ProtoUserItem protoitem = (ProtoUserItem)GetUIData(btn).data;
        currentselectid = protoitem.itemID;
        selectnum = protoitem.stackNum;
        ShowSellPanel();

    }

    void OnClickSellbtn(GameObject btn)
    {
        // Fragment rows open the same quantity panel, so selectnum caps their count the same way.
        ProtoUserFragment data = (ProtoUserFragment)GetUIData(btn).data;
        currentselectid = data.itemID;
        selectnum = data.stackNum;

        ShowSellPanel();
    }

    //使用道具
    void OnClickSubmitUse(GameObject btn)
    {
        usingpanel.SetActive(false);
        // The reply comes through the usebox listener, which reads currentselectid and usingnum,
        // so both must stay unchanged until then.
        channel.Net.HTTP_USEBOX(currentselectid, usingnum);
    }
    //使用道具回调
    object UseBoxBack(object[] values)
    {
        ItemData itemdata = channel.PostCommand("getSystemData", 30, currentselectid) as ItemData;
        // Types 4 and 23 float property times usingnum, for example property 20 and usingnum 3
        // give 60; type 21 opens a treasure panel instead of a message.
        if (itemdata.type == 4)
        {
            FloatPanelManager.Instance.Show(GameTools.ToLanguage("体力") + " + " + itemdata.property * usingnum);
        }
        else if (itemdata.type == 23)
        {
            FloatPanelManager.Instance.Show(GameTools.ToLanguage("科技点") + " x " + itemdata.property * usingnum);
        }
        else if (itemdata.type == 21)
        {
            GameObject treasure = AddChild(self, "TreasurePanel");
            treasure.AddComponent<TreasureMono>().SetChannel(channel);
        }
        // Rebuilds whichever list is active, then notifies listeners to refresh the energy
        // display.
        ShowItem();
        channel.Notify("refresh_user_energy");

        return null;
    }

    //  ========碎片========

    //创建碎片背包
    void CreatMaterialItem()
    {

        matwig.SetActive(true);
        bagwig.SetActive(false);

        lbl_bagname.text = GameTools.ToLanguage("碎片仓库");
        // The technology point total is shown only in the fragment view.
        lbl_techptlab.text = gameuser.gameUserProto.TechnologyPoint.ToString();
        while (bagGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(bagGrid.transform.GetChild(0));
        }

        List<ProtoUserFragment> frags = itemBusiness.fragmentlist;
        // Orders fragments by ascending itemID, sorting the business object's list in place.
        frags.Sort(SortFrag);
        foreach (ProtoUserFragment data in frags)
        {
            ItemData itemdata = channel.PostCommand("getSystemData", 30, data.itemID) as ItemData;
            GameObject itemobj = AddChild(bagGrid, "boxBagItem");

            GetChildComponent<UILabel>(itemobj, "lbl_itemName").text = itemdata.name;
            GetChildComponent<UILabel>(itemobj, "lbl_descript").text = itemdata.descript;
            InitGoodsItem(itemobj, itemdata.icon, itemdata.starLevel, data.stackNum, 30);
            GetUIData(itemobj).data = itemdata.id;

            UIEventListener.Get(itemobj).onClick = OnClickItem;

            GameObject useButton = GetChild(itemobj, "btn_use");

            // Buttons follow the current selling mode, so a rebuild keeps the toggle's state.
            if (isselling == true)
            {
                useButton.SetActive(true);
            }
            else
            {
                useButton.SetActive(false);
            }
            UILabel useButtonLable = GetChildComponent<UILabel>(useButton, "lbl_btnname");
            useButtonLable.text = GameTools.ToLanguage("分解");
            GetUIData(useButton).data = data;
            UIEventListener.Get(useButton).onClick = OnClickSellbtn;
        }
        bagGrid.GetComponent<UIGrid>().Reposition();
    }

    void OnClickItem(GameObject btn)
    {
        SoundManager.PlaySound(4132);
        // The row's UIData holds the item id stored when the row was built.
        ItemViewer.Channel.PostCommand("ShowItemTip", (int)GetUIData(btn).data, false);
    }


    void ShowSellButton(GameObject btn)
    {
        // Flips selling mode and sets every fragment row's button to match without rebuilding;
        // only bagGrid rows are touched.
        channel.Notify("showTransLoading");
        if (isselling == true)
        {
            isselling = false;
            for (int i = 0; i < bagGrid.transform.childCount; i++)
            {
                GetChild(bagGrid.transform.GetChild(i).gameObject, "btn_use").SetActive(false);
            }
        }
        else
        {
            isselling = true;
            for (int i = 0; i < bagGrid.transform.childCount; i++)
            {
                GetChild(bagGrid.transform.GetChild(i).gameObject, "btn_use").SetActive(true);
            }
        }

        channel.Notify("hideTransLoading");
    }

    void ItemPlusOne(GameObject btn)
    {
        // Example: selectnum 7 with usingnum 7 stays at 7; selectnum 30 with usingnum 10 stays at
        // 10.
        if (usingnum + 1 <= 10 && usingnum + 1 <= selectnum)
        {
            usingnum++;
        }
        else
        {
        }
        GetUseNum();
    }

    void ItemPlusTen(GameObject btn)
    {
        // Jumps to min(10, selectnum): a stack of 4 gives 4, a stack of 25 gives 10.
        if (selectnum >= 10)
        {
            usingnum = 10;
        }
        else
        {
            usingnum = selectnum;
        }
        GetUseNum();
    }

    void ItemMinusOne(GameObject btn)
    {
        // Never lets usingnum drop below 1.
        if (usingnum - 1 > 0)
        {
            usingnum--;
        }
        else
        {
        }
        GetUseNum();
    }


    void ShowSellPanel()
    {
        usingpanel.SetActive(true);
        // Each opening starts from 1 so an earlier choice doesn't carry over.
        usingnum = 1;
        GameObject goodsobj = GetChild(usingpanel, "goodsItem");


        ItemData itemdata = channel.PostCommand("getSystemData", 30, currentselectid) as ItemData;

        // The preview shows the whole stack count, not usingnum.
        InitGoodsItem(goodsobj, itemdata.icon, itemdata.starLevel, selectnum, 30);
        UILabel lblname = GetChildComponent<UILabel>(goodsobj, "lbl_name");
        lblname.text = itemdata.name;

        GetUseNum();
    }

    void OnClickCancelUse(GameObject btn)
    {
        usingpanel.SetActive(false);
    }

    public void SetChannel(CommandChannel _channel)
    {
        this.channel = _channel;
    }

    /// <summary>
    /// Usable items (isCanUse 1) come first. The result depends on both items.
    /// </summary>
    private int SortItem(ProtoUserItem data1, ProtoUserItem data2)
    {
        ItemData itemdata1 = channel.PostCommand("getSystemData", 30, data1.itemID) as ItemData;
        ItemData itemdata2 = channel.PostCommand("getSystemData", 30, data2.itemID) as ItemData;
        // Maps isCanUse 1 to rank 0 and any other value to rank 1, so ascending order puts usable
        // items first; two items of equal rank compare as 0.
        int rank1 = itemdata1.isCanUse == 1 ? 0 : 1;
        int rank2 = itemdata2.isCanUse == 1 ? 0 : 1;
        return rank1.CompareTo(rank2);

    }

    private int SortFrag(ProtoUserFragment data1, ProtoUserFragment data2)
    {
        return (data1.itemID).CompareTo(data2.itemID);
    }

    void OnClose(GameObject btn)
    {
        SoundManager.PlaySound(4115);
        // Removes the bag module through the channel and restores the Live2D display removed in
        // Start.
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_BAG);
        channel.PostCommand("createLive2D", -2, 1, 0.3f);
    }

    void GetUseNum()
    {
        // Called after every change to usingnum so the label matches it.
        lbl_usingnum.text = usingnum.ToString();
    }

    void OnDestroy()
    {
        // Unregisters the usebox listener added in Start.
        channel.RemoveDataListener("usebox", UseBoxBack);
    }
}
