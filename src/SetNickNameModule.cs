/*
 * Shows the nickname entry screen. The constructor subscribes to "user_notify" and preloads the
 * "SetNickName" asset, and Init creates the UI and hooks up its submit callback. Submitting sends
 * the name over HTTP. When "user_notify" fires afterwards, the user's name and levels are reported
 * to the SDK, the module removes itself and guide step 3001 is marked ended.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;


//输入用户名界面
public class SetNickNameModule : BaseModule
{
    private UISetNickName _setNickName;
    private GameUserBusinessObject _userInfo;
    private GameUserBusinessObject _gameUserBusinessObject;

    public SetNickNameModule(CommandChannel c) : base(c)
    {
        channel.AddDataListener("user_notify", UpdateNickName);
        StartPreLoad(new string[] { "SetNickName" });
    }

    public object UpdateNickName(object[] values)
    {
        _gameUserBusinessObject = (GameUserBusinessObject)channel.PostCommand("getBusiness", "user");
        SDKMono.CreateRole(_gameUserBusinessObject.gameUserProto.nickName, _gameUserBusinessObject.gameUserProto.level, _gameUserBusinessObject.gameUserProto.vipLevel);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_SET_NICKNAME);
        channel.Notify("guideEnd", 3001, true);

        return null;
    }
    public override void Init()
    {
        _setNickName = AddChild("SetNickName", LayerType.LAYER_UI).GetComponent<UISetNickName>();

        _setNickName.OnSetNameEvt = OnSetNameEvt;
    }

    void OnSetNameEvt(string name)
    {
        // Newlines are stripped before both the check and the send, so the name always goes out on
        // a single line.
        name = name.Replace("\n", string.Empty);

        // The request is sent only if the name contains neither localized term; otherwise alert
        // 60043 is shown instead.
        if (name.IndexOf(GameTools.ToLanguage("钓鱼岛")) < 0 && name.IndexOf(GameTools.ToLanguage("尖阁列岛")) < 0)
        {
            channel.Net.HTTP_SET_NICKNAME(name);
        }
        else
        {
            Alert.Show(60043, 1, null, null, null, true, "确定", "取消");
        }
    }
    public override void Destroy()
    {
        Object.DestroyObject(_setNickName.gameObject);

        channel.RemoveDataListener("user_notify", UpdateNickName);
    }
}
