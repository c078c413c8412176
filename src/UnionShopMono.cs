using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 联盟商店UI: lists the union shop goods (Sociatyshop) with their price in union coin; a good
/// already bought today is marked. A good's buy sends buy_uniongood, unless it is locked (its open
/// level above the union's) or bought today. Redrawn on "refresh_union_shop".
/// </summary>
public class UnionShopMono : BaseMono
{
    private CommandChannel channel;
    private UnionBusinessObject unionbusin;
    private GameUserBusinessObject gameuser;

    private GameObject btn_closeunionshop;//关闭button
    private GameObject shopgrid;
    private UILabel lbl_shopunicoin;

    void Start()
    {
        unionbusin = channel.PostCommand("getBusiness", "union") as UnionBusinessObject;
        gameuser = channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;

        btn_closeunionshop = GetChild(self, "btn_closeunionshop");
        shopgrid = GetChild(self, "shopgrid");
        lbl_shopunicoin = this.GetChildComponent<UILabel>(self, "lbl_shopunicoin");

        UIEventListener.Get(btn_closeunionshop).onClick = CloseUnionShop;

        channel.AddDataListener("refresh_union_shop", InitShop);
        InitShop(null);
    }

    private object InitShop(object[] value)
    {
        lbl_shopunicoin.text = gameuser.gameUserProto.UnionCoin.ToString();

        while (shopgrid.transform.childCount > 0)
        {
            NGUITools.Destroy(shopgrid.transform.GetChild(0));
        }
        Dictionary<int, SociatyshopData> goods = channel.PostCommand("getSystemDataList", 66) as Dictionary<int, SociatyshopData>;
        foreach (SociatyshopData data in goods.Values)
        {
            GameObject tmp = AddChild(shopgrid, "UnionShopItem");
            this.GetChildComponent<UILabel>(tmp, "lbl_price").text = data.price.ToString();
            // A good opens at its union level and can be bought once a day: only then does its
            // buy send.
            bool locked = unionbusin.unioninfo.Level < data.openlevel;
            bool bought = unionbusin.unionbuylist.Contains(data.id);
            NGUITools.SetActive(GetChild(tmp, "spr_lock"), locked);
            NGUITools.SetActive(GetChild(tmp, "spr_bought"), bought);
            if (!locked && !bought)
            {
                GameObject btn_buy = GetChild(tmp, "btn_buy");
                GetUIData(btn_buy).data = data.id;
                UIEventListener.Get(btn_buy).onClick = BuyGood;
            }
        }
        shopgrid.GetComponent<UIGrid>().Reposition();
        return null;
    }

    private void BuyGood(GameObject btn)
    {
        // The union coin is left to the server, as the donation's cost is.
        channel.Net.HTTP_BUY_UNIONGOOD((int)GetUIData(btn).data);
    }

    private void CloseUnionShop(GameObject btn)
    {
        NGUITools.Destroy(gameObject);
    }

    /// <summary>
    /// 指令链接
    /// </summary>
    public void SetChannel(CommandChannel _channel)
    {
        this.channel = _channel;
    }

    private void OnDestroy()
    {
        channel.RemoveDataListener("refresh_union_shop", InitShop);
    }
}
