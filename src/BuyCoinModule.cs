/*
 * Builds the data for a modal silver-coin purchase dialog and handles its two buttons. The
 * constructor fetches the count list, the user record and the VIP row for the user's next VIP
 * level, then preloads the view. Once Init has attached the view and it has loaded,
 * ViewLoadComplete computes the remaining count, the diamond price and the coin yield. It then
 * hands these and two callbacks to UIBuyCoin and calls InitView. Both buttons close the module
 * through the moduleRemove command.
 */
using System;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// 购买银币信息 
/// </summary>
public class BuyCoinInfo
{
    /// <summary>
    /// These hold placeholder values until ViewLoadComplete fills them.
    /// </summary>
    public string strRemain = string.Empty;
    public int costDiamond = -1;
    public int GetCoin = -1;
}

public class BuyCoinModule : BaseModule
{
    private UIBuyCoin _uiBuyCoin;      
    private CountListBusinessObject _countListBusinessObject;
    private GameUserBusinessObject _gameUserBusinessObject;
    private BuyCoinInfo _buyCoinInfo;
    private VipData _vipData;

    public BuyCoinModule(CommandChannel channel) : base(channel)
    {
        //抽取配置表中的信息
        _buyCoinInfo = new BuyCoinInfo();
        _countListBusinessObject = (CountListBusinessObject)this.channel.PostCommand("getBusiness", new object[] { "countList" });
        _gameUserBusinessObject= (GameUserBusinessObject)this.channel.PostCommand("getBusiness", new object[] { "user" });
        _vipData = (VipData) this.channel.PostCommand("getSystemData", new object[] { 73, (_gameUserBusinessObject.gameUserProto.vipLevel + 1) });
        
        StartPreLoad(new string[] { "BuyCoin" });
    }


    public override void Init()
    {
        this.EnableModal = true;
        AddChild("BuyCoin", new Action<UnityEngine.GameObject>(ViewLoadComplete), LayerType.LAYER_UI);
    }
    
    public override void Destroy()
    {
        EnableModal = false;
        UnityEngine.Object.DestroyObject(_uiBuyCoin.gameObject);
    }

    public void OnClose()
    {
        SoundManager.PlaySound(4115);
        this.channel.PostCommand("moduleRemove", new object[] { ModuleConst.MODULE_BUY_COIN });
    }

    private void ViewLoadComplete(UnityEngine.GameObject obj)
    {
        this._uiBuyCoin = obj.GetComponent<UIBuyCoin>();
        ProtoUserCount proto = this._countListBusinessObject.GetCountByID(902);//银币买人的ID是902        
        int iRemainTimes = -1;
        if (proto != null)
        {
            // This count is subtracted from the VIP limit, so it acts as purchases already made,
            // and it is zero when no record exists.
            iRemainTimes = proto.num;
        }
        else
        {
            iRemainTimes = 0;
        }
        
        // The integer subtraction runs before the string concatenation, so a limit of 10 and a
        // count of 3 give "7/10".
        _buyCoinInfo.strRemain = _vipData.getmoney - iRemainTimes + "/" + _vipData.getmoney;

		// The price row is looked up for the next purchase, count + 1, so each purchase can cost a
		// different amount.
		MakemoneyData nMakemoneyData = (MakemoneyData)channel.PostCommand("getSystemData", new object[] { 37, iRemainTimes + 1 });
        _buyCoinInfo.costDiamond = nMakemoneyData.cost;
        
        ExpData expData = (ExpData)channel.PostCommand("getSystemData", new object[] { 23, _gameUserBusinessObject.gameUserProto.level });
        _buyCoinInfo.GetCoin = expData.createMoney;
        
        this._uiBuyCoin.buyCoinInfo = this._buyCoinInfo;
        this._uiBuyCoin.buyCoin = BuyCoin;
        this._uiBuyCoin.onClickCancelBtn = this.OnClose;
        this._uiBuyCoin.InitView();
    }

    private void BuyCoin()
    {
        SoundManager.PlaySound(4132);
        // The request is sent and the module is removed at once, without waiting for the reply.
        channel.Net.HTTP_BUY_COIN();
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_BUY_COIN);
    }
}
