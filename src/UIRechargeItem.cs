/*
 * Displays one recharge package as a clickable grid cell and reports clicks back to its owner. The
 * owning view fills itemData and the purchase flags, then calls SetChannel and then Init, because
 * Init fetches the user business object through the channel. A click plays a sound and hands
 * itemData to itemClickFun.
 */
using System;
using UnityEngine;

public class UIRechargeItem : BaseMono
{
    public UILabel ItemCountTxt;

    public UILabel ItemNameTxt;

    public UILabel ItemPriceTxt;

    public UILabel ItemDesTxt;

    public UITexture RechargeReward;

    public GameObject BuyFlag;

    public GameObject DoubleFlag;

    public RechargeData itemData;

    public Action<RechargeData> itemClickFun;

    public bool ismonthcardbuy;

    public bool ismenbercrdbuy;

    public bool isfakemenbercrdbuy;
    public bool notfirstbuy;

    /// <summary>
    /// Days left on a time-limited card; stays -1 unless the view found a positive count.
    /// </summary>
    public int oddDays = -1;

    private CommandChannel channel;

    private GameUserBusinessObject _userBusinessObject;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(gameObject).onClick = BuyRechargeItem;
    }

    public void Init()
    {
        _userBusinessObject =
            (GameUserBusinessObject)channel.PostCommand("getBusiness", new object[] { "user" });

        ItemCountTxt.text = itemData.diamondGetedCount + GameTools.ToLanguage("钻");
        ItemNameTxt.text = itemData.rechargeName;
        // rechargeCost is scaled by 0.01, so a cost of 600 shows as $6.
        ItemPriceTxt.text = "$" + itemData.rechargeCost * 0.01 + "";
        if (notfirstbuy)
        {
            ItemDesTxt.text = itemData.boughtDes;
            DoubleFlag.SetActive(false);
        }else{
            ItemDesTxt.text = itemData.rechargeDes;
            DoubleFlag.SetActive(true);
        }
        SetUITexture(RechargeReward, itemData.rechargeIcon);
        // For types 2, 4 and 5 this replaces the description chosen above: with ismonthcardbuy set
        // it shows a remaining-days text built from oddDays, otherwise rechargeDes.
        if (itemData.type == 2)
        {
            ItemDesTxt.text = ismonthcardbuy ? GameTools.ToLanguage("剩余") + oddDays + GameTools.ToLanguage("天") : itemData.rechargeDes;
        }
        else if (itemData.type == 5)
        {
            ItemDesTxt.text = ismonthcardbuy ? GameTools.ToLanguage("剩余") + oddDays + GameTools.ToLanguage("天") : itemData.rechargeDes;
        }
        else if (itemData.type == 4)
        {
            ItemDesTxt.text = ismonthcardbuy ? GameTools.ToLanguage("剩余") + oddDays + GameTools.ToLanguage("天") : itemData.rechargeDes;
        }
        else if (itemData.type == 3)
        {
            BuyFlag.SetActive(ismenbercrdbuy);
            // The lifetime flag wins; otherwise the fake-card flag kept on the user object decides
            // whether the bought mark shows.
            if (!ismenbercrdbuy&&_userBusinessObject!=null)
            {
                BuyFlag.SetActive(_userBusinessObject.FakeMemberCardInUserItem);
            }
            if (BuyFlag.activeSelf)
            {
                ItemDesTxt.gameObject.SetActive(false);
            }
            else
            {
                ItemDesTxt.text = itemData.rechargeDes;
            }
        }
    }

    private void BuyRechargeItem(GameObject obj)
    {
        SoundManager.PlaySound(4132);
        itemClickFun(itemData);
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

    /// <summary>
    /// Listener for the fake-card change: stores the bool in the first argument on the user object
    /// and on this cell, then returns null.
    /// </summary>
    public object SetIsFakeMemberCard(object[] fakemember)
    {
        _userBusinessObject.FakeMemberCardInUserItem = (bool)fakemember[0];
        isfakemenbercrdbuy = (bool)fakemember[0];
        return null;
    }

    void OnDestroy()
    {
        channel.RemoveDataListener("change_is_fake_member_card", SetIsFakeMemberCard);
    }
}
