using UnityEngine;

/// <summary>
/// The player's info, opened from the top bar: nickname, id, rank, experience against the level
/// row's upgradeExp (Exp) and the VIP level (Vip).
/// </summary>
public class UserInfoModule : BaseModule
{
    private UIUserInfo _uiUserInfo;
    private GameUserBusinessObject _gameUserBusinessObject;

    public UserInfoModule(CommandChannel c) : base(c)
    {
        _gameUserBusinessObject = (GameUserBusinessObject)channel.PostCommand("getBusiness", "user");
        StartPreLoad(new string[] { "UserInfo" });
    }

    public override void Init()
    {
        AddChild("UserInfo", ViewLoadComplete, LayerType.LAYER_UI);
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
    }

    private void OnCloseEvt(GameObject obj)
    {
        SoundManager.PlaySound(4115);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_USERINFO);
    }

    public override void Destroy()
    {
        channel.Notify("closeModule");
        if (_uiUserInfo != null)
        {
            Object.DestroyObject(_uiUserInfo.gameObject);
        }
    }
}
