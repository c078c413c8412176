using UnityEngine;
using Xunit;

public class SlotTests
{
    [Fact]
    public void EnhancingAPluginShowsTheLevelOfTheReply()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_equi");
        EngineLoop.Run(1);
        Play.Tap("UI Root/Camera/uiLayer/Warehouse/btnSlot");
        EngineLoop.Run(1);
        string view = "UI Root/Camera/uiLayer/SlotPanel/";
        Assert.Equal("Attack Chip", Play.Label(view + "slotinfowig/lbl_slottitle"));
        Assert.Equal("2/5", Play.Label(view + "lbl_slotcapacity"));
        Play.Tap(view + "btn_slotintensify");
        EngineLoop.Run(1);
        Play.Tap(view + "SlotEnhancePanel/btn_addkey");
        Assert.Equal("80", Play.Label(view + "SlotEnhancePanel/lbl_needfee"));
        Play.Tap(view + "SlotEnhancePanel/btn_enhance");
        EngineLoop.Run(1);
        Assert.Equal("强化等级：2", Play.Label(view + "slotinfowig/lbl_slotlvl"));
        Assert.Equal("[c2f6e1]攻  击:[-]60", Play.Label(view + "SlotEnhancePanel/lbl_slotp1before"));
    }

    // The storage grid (the warehouse's way in) shows none of a girl's slots, and an empty cell
    // hides the last plugin's name and levels with the info.
    [Fact]
    public void AnEmptyCellOfTheStorageShowsNoPluginInfo()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_equi");
        EngineLoop.Run(1);
        Play.Tap("UI Root/Camera/uiLayer/Warehouse/btnSlot");
        EngineLoop.Run(1);
        Assert.Null(GameObject.Find("slotwig1"));
        Assert.Null(GameObject.Find("slotlock2"));
        UICamera.Click(GameObject.Find("UI Root/Camera/uiLayer/SlotPanel/slotstoregrid").transform.GetChild(2).Find("img_goods").gameObject);
        Assert.Null(GameObject.Find("lbl_slottitle"));
        Assert.Null(GameObject.Find("lbl_slotlvl"));
        // With no plugin chosen there is none to reset.
        Assert.Null(GameObject.Find("btn_format"));
    }
}
