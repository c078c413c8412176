using System;
using UnityEngine;

/// <summary>
/// View of the coin purchase (BuyCoin): purchases left today, the diamond price and the coin
/// gained, with the buy and cancel buttons. BuyCoinModule fills buyCoinInfo and the callbacks.
/// </summary>
public class UIBuyCoin : BaseMono
{
    public BuyCoinInfo buyCoinInfo;
    public Action buyCoin;
    public Action onClickCancelBtn;

    private UILabel _labRemain;
    private UILabel _labCost;
    private UILabel _labCoin;

    void Awake()
    {
        _labRemain = GetSelfChildComponent<UILabel>("labRemain");
        _labCost = GetSelfChildComponent<UILabel>("labCost");
        _labCoin = GetSelfChildComponent<UILabel>("labCoin");
        UIEventListener.Get(GetSelfChild("btnBuy")).onClick = OnBuyBtnClick;
        UIEventListener.Get(GetSelfChild("btnCancel")).onClick = OnCancelBtnClick;
    }

    public void InitView()
    {
        _labRemain.text = buyCoinInfo.strRemain;
        _labCost.text = buyCoinInfo.costDiamond.ToString();
        _labCoin.text = buyCoinInfo.GetCoin.ToString();
    }

    private void OnBuyBtnClick(GameObject btn)
    {
        if (buyCoin != null)
        {
            buyCoin();
        }
    }

    private void OnCancelBtnClick(GameObject btn)
    {
        if (onClickCancelBtn != null)
        {
            onClickCancelBtn();
        }
    }
}
