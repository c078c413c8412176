/*
 * The player is chosen only once the FriendConfirm view has loaded, from the static MODULETYPE and
 * the data it names. That player's name and level fill the panel. Either button removes the
 * module, which destroys the panel.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// The friend-confirm module: MODULETYPE says which player it shows, the searched player
/// (FriendInfo) or the player who assisted in the last battle; its ok button asks that player to be
/// a friend (add_newfriend).
/// </summary>
public class FriendConfirmModule : BaseModule
{
    /// <summary>
    /// Must be set before the module is added; ViewLoadComplete reads it once the view has loaded.
    /// </summary>
    public static ShowFriendConfirmModuleType MODULETYPE;

    private GameObject _panel;
    private ProtoUserFriend _player;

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
        if (MODULETYPE == ShowFriendConfirmModuleType.SEARCHFRIEND)
        {
            _player = FriendInfo.RRIENDINFO;
        }
        else
        {
            EmployBusinessObject employBusiness = channel.PostCommand("getBusiness", "employ") as EmployBusinessObject;
            // The assisting player is looked up among the employ records by the current employ id.
            _player = employBusiness.GetEmployById(employBusiness.currentEmployID);
        }
        _panel.transform.Find("lbl_name").GetComponent<UILabel>().text = _player.nickName;
        _panel.transform.Find("lbl_rank").GetComponent<UILabel>().text = "Rank." + _player.level;
        UIEventListener.Get(_panel.transform.Find("btn_close").gameObject).onClick = OnClickClose;
        UIEventListener.Get(_panel.transform.Find("btn_ok").gameObject).onClick = OnClickAdd;
    }

    private void OnClickAdd(GameObject btn)
    {
        SoundManager.PlaySound(4132);
        // Removes the module right after sending the request, without waiting for the reply.
        channel.Net.HTTP_ADD_NEWFRIEND(_player.friendID);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_FRIENDCONFIRM);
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
