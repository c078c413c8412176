using System;
using UnityEngine;

/// <summary>
/// View of the energy purchase (BuyEnergy): purchases left today, the diamond price and the
/// energy gained, with the buy and cancel buttons. EnergyModule fills the labels and callbacks.
/// </summary>
public class UIBuyEnergy : BaseMono
{
    public UILabel labRemain;
    public UILabel labCost;
    public UILabel labEnergy;
    public Action buyEnergy;
    public Action onClickCancelBtn;

    void Awake()
    {
        labRemain = GetSelfChildComponent<UILabel>("labRemain");
        labCost = GetSelfChildComponent<UILabel>("labCost");
        labEnergy = GetSelfChildComponent<UILabel>("labEnergy");
        UIEventListener.Get(GetSelfChild("btnBuy")).onClick = OnBuyBtnClick;
        UIEventListener.Get(GetSelfChild("btnCancel")).onClick = OnCancelBtnClick;
    }

    private void OnBuyBtnClick(GameObject btn)
    {
        if (buyEnergy != null)
        {
            buyEnergy();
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
