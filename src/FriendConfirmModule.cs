using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// The friend-confirm module: MODULETYPE says which player it shows, the searched player
/// (FriendInfo) or the player who assisted in the last battle.
/// </summary>
public class FriendConfirmModule : BaseModule
{
    public static ShowFriendConfirmModuleType MODULETYPE;

    private GameObject _panel;

    public FriendConfirmModule(CommandChannel c) : base(c)
    {
        StartPreLoad(new string[] { "FriendConfirm" });
    }

    public override void Init()
    {
        AddChild("FriendConfirm", ViewLoadComplete, LayerType.LAYER_UI);
    }

    private void ViewLoadComplete(GameObject obj)
    {
        _panel = obj;
        ProtoUserFriend player;
        if (MODULETYPE == ShowFriendConfirmModuleType.SEARCHFRIEND)
        {
            player = FriendInfo.RRIENDINFO;
        }
        else
        {
            EmployBusinessObject employBusiness = channel.PostCommand("getBusiness", "employ") as EmployBusinessObject;
            player = employBusiness.GetEmployById(employBusiness.currentEmployID);
        }
        _panel.transform.Find("lbl_name").GetComponent<UILabel>().text = player.nickName;
        _panel.transform.Find("lbl_rank").GetComponent<UILabel>().text = "Rank." + player.level;
        UIEventListener.Get(_panel.transform.Find("btn_close").gameObject).onClick = OnClickClose;
    }

    private void OnClickClose(GameObject btn)
    {
        SoundManager.PlaySound(4115);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_FRIENDCONFIRM);
    }

    public override void Destroy()
    {
        NGUITools.Destroy(_panel);
        _panel = null;
    }
}
