using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

/// <summary>
/// The girl level-up panel over the equip setting screen: shows the player's experience pool and
/// what the girl in the edited battle slot still needs for her next level, and spends the pool on
/// her through "use_exppool". The back button hands the space back to the equip setting
/// ("girlLevelUpBack").
/// </summary>
public class GirlLevelUpModule : BaseModule
{
    private UIGirlsLevelUp _uiGirlsLevelUp;
    private GirlBusinessObject _girlBusinessObject;
    private GameUserBusinessObject _gameUserBusinessObject;
    private RoleInfoBusinessObject _roleInfoBusinessObject;
    private ProtoGirlStatus _protoGirlStatus;
    private int _level;
    private Dictionary<string, int> _property;

    public GirlLevelUpModule(CommandChannel channel) : base(channel)
    {
        _girlBusinessObject = (GirlBusinessObject)channel.PostCommand("getBusiness", "girl");
        _gameUserBusinessObject = (GameUserBusinessObject)channel.PostCommand("getBusiness", "user");
        _roleInfoBusinessObject = (RoleInfoBusinessObject)channel.PostCommand("getBusiness", "roleInfo");
        // The same battle slot as the equip setting screen edits.
        _protoGirlStatus = _girlBusinessObject.isSecondGirl ? ProtoGirlStatus.SecondFighting : ProtoGirlStatus.Fighting;
        StartPreLoad(new string[] { "UIGirlsLevelUp", "LevelUpEffect" });
    }

    public override void Init()
    {
        AddChild("UIGirlsLevelUp", ViewLoadComplete, LayerType.LAYER_UI);
    }

    private void ViewLoadComplete(GameObject obj)
    {
        _uiGirlsLevelUp = obj.GetComponent<UIGirlsLevelUp>();
        _uiGirlsLevelUp.Init();
        UIEventListener.Get(_uiGirlsLevelUp.btnEnterLevelUp).onClick = OnLevelUp;
        UIEventListener.Get(_uiGirlsLevelUp.btnBackToEquipSetting).onClick = OnBack;
        channel.AddDataListener("setGirlNotify", OnLevelUpBack);
        ProtoUserGirl girl = GetGirl();
        _level = girl.level;
        _property = _roleInfoBusinessObject.getAttackDefenseHPCount(girl.level, _protoGirlStatus);
        RefreshExp(girl);
    }

    private ProtoUserGirl GetGirl()
    {
        return _girlBusinessObject.GetGirlById(_girlBusinessObject.currentBattleGirlsID[_protoGirlStatus]);
    }

    /// <summary>
    /// The pool, what the girl lacks for her next level (ExpTable's roleExp of her level) and the
    /// gauge of her experience in that level.
    /// </summary>
    private void RefreshExp(ProtoUserGirl girl)
    {
        int maxExp = ((ExpData)channel.PostCommand("getSystemData", ExpData.FILENAME, girl.level)).roleExp;
        _uiGirlsLevelUp.SetNowExpLabel(_gameUserBusinessObject.gameUserProto.poolExperience);
        _uiGirlsLevelUp.SetWantExpLabel(maxExp - girl.experience);
        _uiGirlsLevelUp.SetStartExpCount((float)girl.experience / maxExp);
    }

    private void OnLevelUp(GameObject go)
    {
        SoundManager.PlaySound(4132);
        RequestDataPack data = new RequestDataPack();
        data.op = "use_exppool";
        data.girlID = GetGirl().girlID;
        channel.PostCommand("sendMessage", data);
    }

    /// <summary>
    /// The reply has merged the girl and the pool; a new level floats the defence, hp and attack
    /// it added.
    /// </summary>
    private object OnLevelUpBack(object[] values)
    {
        ProtoUserGirl girl = GetGirl();
        if (girl.level > _level)
        {
            Dictionary<string, int> property = _roleInfoBusinessObject.getAttackDefenseHPCount(girl.level, _protoGirlStatus);
            _uiGirlsLevelUp.ChangeAnim(property["defense"] - _property["defense"], property["hp"] - _property["hp"], property["attack"] - _property["attack"]);
            _uiGirlsLevelUp.PlaySound();
            _level = girl.level;
            _property = property;
        }
        RefreshExp(girl);
        return null;
    }

    private void OnBack(GameObject go)
    {
        SoundManager.PlaySound(4115);
        channel.Notify("girlLevelUpBack");
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_GIRL_LEVELUP);
    }

    public override void Destroy()
    {
        channel.RemoveDataListener("setGirlNotify", OnLevelUpBack);
        if (_uiGirlsLevelUp != null)
        {
            Object.DestroyObject(_uiGirlsLevelUp.gameObject);
        }
    }
}
