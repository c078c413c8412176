/*
 * Runs the warehouse hub screen. The constructor preloads "Warehouse". Init sets the hangar
 * background, creates the UI, resets the Live2D display, wires four buttons and shows the slot
 * button only when the user's banlist lacks 1. Each button opens another module through moduleAdd.
 * Two of them open the same bag module and differ only in the isBox flag they set on the item
 * business object first. Destroy removes the UI and clears Live2D again.
 */
using UnityEngine;

public class WareHouseModule : BaseModule
{
    UIWareHouse _wareHome;
    public WareHouseModule(CommandChannel c) : base(c)
    {
        StartPreLoad(new string[] { "Warehouse" });
    }

    public override void Init()
    {
        channel.Notify("backGroundChanger", "bg_hangar");
        _wareHome = AddChild("Warehouse", LayerType.LAYER_UI).GetComponent<UIWareHouse>();
        channel.PostCommand("removeAllLive2D");
        channel.PostCommand("createLive2D", -2, 1, 0.3f);
        UIEventListener.Get(_wareHome.btnBook.gameObject).onClick = OnClickBookEvt;

        UIEventListener.Get(_wareHome.btnHome.gameObject).onClick = OnClickHomeEvt;

        UIEventListener.Get(_wareHome.btnSlot.gameObject).onClick = OnClickSlotEvt;

        UIEventListener.Get(_wareHome.btnBox.gameObject).onClick = OnClickBoxEvt;

        GameUserBusinessObject info = (GameUserBusinessObject) channel.PostCommand("getBusiness", "user");
        // An entry of 1 in the banlist hides the slot entry; any other contents leave it visible.
        if (!info.banlist.Contains(1))
        {
            _wareHome.btnSlot.gameObject.SetActive(true);
        }else{
            _wareHome.btnSlot.gameObject.SetActive(false);
        }

    }

    public void OnClickBoxEvt(GameObject btn)
    {
        SoundManager.PlaySound(4132, null, 1f);
        (channel.PostCommand("getBusiness", "item") as ItemBusinessObject).isBox = true;
        channel.PostCommand("removeAllLive2D");
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_BAG);
    }

    public void OnClickBookEvt(GameObject obj)
    {
        channel.PostCommand("removeAllLive2D");
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_EQUIPMAP);
    }

    public void OnClickHomeEvt(GameObject obj)
    {
        SoundManager.PlaySound(4132, null, 1f);
        (channel.PostCommand("getBusiness", "item") as ItemBusinessObject).isBox = false;
        channel.PostCommand("removeAllLive2D");
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_BAG);
    }

    public void OnClickSlotEvt(GameObject obj)
    {
        SoundManager.PlaySound(4132, null, 1f);
        GameUserBusinessObject info = (GameUserBusinessObject)channel.PostCommand("getBusiness", "user");
        // Written to the shared user business object before the slot module is added.
        info.SlotEnterNum = 2;
        // Unlike the other buttons, this one also sends HideMain before opening its module.
        channel.Notify("HideMain", true);
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_SLOT);
        channel.PostCommand("removeAllLive2D");
    }

    public override void Destroy()
    {
        Object.DestroyObject(_wareHome.gameObject);
        // Live2D is cleared on teardown as well as on every button path, so no model is left from
        // this screen.
        channel.PostCommand("removeAllLive2D");
    }
}
