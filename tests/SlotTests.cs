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
        Assert.Equal("Attack Chip", Play.Label(view + "lbl_slottitle"));
        Assert.Equal("2/5", Play.Label(view + "lbl_slotcapacity"));
        Play.Tap(view + "btn_slotintensify");
        EngineLoop.Run(1);
        Play.Tap(view + "SlotEnhancePanel/btn_addkey");
        Assert.Equal("80", Play.Label(view + "SlotEnhancePanel/lbl_needfee"));
        Play.Tap(view + "SlotEnhancePanel/btn_enhance");
        EngineLoop.Run(1);
        Assert.Equal("强化等级：2", Play.Label(view + "lbl_slotlvl"));
        Assert.Equal("[c2f6e1]攻  击:[-]60", Play.Label(view + "SlotEnhancePanel/lbl_slotp1before"));
    }
}
