using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// Buying energy with diamonds: the purchases left today (the VIP row's buyEnergyTime less the
/// purchase count 901), and the price and energy of the next purchase from its Buyenergy row.
/// Buying sends "buy_energy"; its reply refreshes the user and so the top bar.
/// </summary>
public class EnergyModule : BaseModule
{
    private UIBuyEnergy _uiBuyEnergy;
    private CountListBusinessObject _countListBusinessObject;
    private GameUserBusinessObject _gameUserBusinessObject;

    public EnergyModule(CommandChannel c) : base(c)
    {
        _countListBusinessObject = (CountListBusinessObject)channel.PostCommand("getBusiness", "countList");
        _gameUserBusinessObject = (GameUserBusinessObject)channel.PostCommand("getBusiness", "user");
        StartPreLoad(new string[] { "BuyEnergy" });
    }

    public override void Init()
    {
        EnableModal = true;
        AddChild("BuyEnergy", ViewLoadComplete, LayerType.LAYER_UI);
    }

    private void ViewLoadComplete(GameObject obj)
    {
        _uiBuyEnergy = obj.GetComponent<UIBuyEnergy>();
        ProtoUserCount proto = _countListBusinessObject.GetCountByID(901);
        int buyTimes = proto != null ? proto.num : 0;
        VipData vipData = (VipData)channel.PostCommand("getSystemData", 73, _gameUserBusinessObject.gameUserProto.vipLevel + 1);
        // The next purchase is number buyTimes + 1.
        BuyenergyData buyenergyData = (BuyenergyData)channel.PostCommand("getSystemData", 9, buyTimes + 1);
        _uiBuyEnergy.labRemain.text = vipData.buyEnergyTime - buyTimes + "/" + vipData.buyEnergyTime;
        _uiBuyEnergy.labCost.text = buyenergyData.cost + "";
        _uiBuyEnergy.labEnergy.text = buyenergyData.recover + "";
        _uiBuyEnergy.buyEnergy = BuyEnergy;
        _uiBuyEnergy.onClickCancelBtn = OnClose;
    }

    private void BuyEnergy()
    {
        SoundManager.PlaySound(4132);
        RequestDataPack data = new RequestDataPack();
        data.op = "buy_energy";
        channel.PostCommand("sendMessage", data);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_ENERGY);
    }

    private void OnClose()
    {
        SoundManager.PlaySound(4115);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_ENERGY);
    }

    public override void Destroy()
    {
        EnableModal = false;
        if (_uiBuyEnergy != null)
        {
            Object.DestroyObject(_uiBuyEnergy.gameObject);
        }
    }
}
