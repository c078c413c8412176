using UnityEngine;

/// <summary>
/// The player's info, opened from the top bar: nickname, id, rank, experience against the level
/// row's upgradeExp (Exp) and the VIP level (Vip), and the exchange code input: a code is sent
/// (active_code), and the server's yes goes to the mail (its rewards come by mail).
/// </summary>
public class UserInfoModule : BaseModule
{
    private UIUserInfo _uiUserInfo;
    private GameUserBusinessObject _gameUserBusinessObject;

    public UserInfoModule(CommandChannel c) : base(c)
    {
        _gameUserBusinessObject = (GameUserBusinessObject)channel.PostCommand("getBusiness", "user");
        channel.AddDataListener("active_code_notify", ActiveCodeNotify);
        StartPreLoad(new string[] { "UIUserInfo" });
    }

    public override void Init()
    {
        AddChild("UIUserInfo", ViewLoadComplete, LayerType.LAYER_UI);
    }

    private void ViewLoadComplete(GameObject obj)
    {
        _uiUserInfo = obj.GetComponent<UIUserInfo>();
        ExpData expData = (ExpData)channel.PostCommand("getSystemData", 23, _gameUserBusinessObject.gameUserProto.level);
        VipData vipData = (VipData)channel.PostCommand("getSystemData", 73, _gameUserBusinessObject.gameUserProto.vipLevel + 1);
        _uiUserInfo.labNickName.text = _gameUserBusinessObject.gameUserProto.nickName;
        _uiUserInfo.labUserId.text = _gameUserBusinessObject.userId + "";
        _uiUserInfo.labLevel.text = "Rank." + _gameUserBusinessObject.gameUserProto.level;
        _uiUserInfo.labExp.text = _gameUserBusinessObject.gameUserProto.experience + "/" + expData.upgradeExp;
        _uiUserInfo.labVip.text = "VIP." + vipData.level;
        UIEventListener.Get(_uiUserInfo.btnClose).onClick = OnCloseEvt;
        UIEventListener.Get(_uiUserInfo.btnExchange).onClick = OnExchangeEvt;
    }

    private void OnExchangeEvt(GameObject obj)
    {
        channel.Net.HTTP_ACTIVE_CODE(_uiUserInfo.inputCode.value);
    }

    private object ActiveCodeNotify(object[] values)
    {
        MailBusinessObject mailBusinessObject = (MailBusinessObject)channel.PostCommand("getBusiness", "mail");
        mailBusinessObject.RefreshBusinessObjectbySystem();
        return null;
    }

    private void OnCloseEvt(GameObject obj)
    {
        SoundManager.PlaySound(4115);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_USERINFO);
    }

    public override void Destroy()
    {
        channel.RemoveDataListener("active_code_notify", ActiveCodeNotify);
        channel.Notify("closeModule");
        if (_uiUserInfo != null)
        {
            Object.DestroyObject(_uiUserInfo.gameObject);
        }
    }
}
