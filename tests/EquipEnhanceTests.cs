using RalriBex.ArmorGirl.Protocol;
using UnityEngine;
using Xunit;

public class EquipEnhanceTests
{
    const string View = "UI Root/Camera/uiLayer/EquipUP/";

    [Fact]
    public void EnhanceRaisesTheLevelShownAndAtTheTopLevelAlertsWithoutSending()
    {
        Play.LogIn();
        // What the equip setting screen's enhance button does (EquipSettingModule.EquipConsolidate).
        ItemBusinessObject items = (ItemBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "item");
        items.equipmentId = 10000001;
        items.isShowEquipInfo = false;
        ioo.gameManager.channel.PostCommand("moduleAdd", ModuleConst.MODULE_EQUIP_INFO);
        EngineLoop.Run(1);
        Assert.Equal("29/2", Play.Label(View + "equipInfo/lbl_enhanceLevel"));
        Assert.Equal("400", Play.Label(View + "lbl_new1"));

        Play.Tap(View + "btn_strengthen");
        EngineLoop.Run(1);
        Assert.Equal("30/2", Play.Label(View + "equipInfo/lbl_enhanceLevel"));
        Assert.Equal("--", Play.Label(View + "lbl_new1"));

        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        RequestDataPack sent = user.cacheRequestData;
        Play.Tap(View + "btn_strengthen");
        EngineLoop.Run(1);
        Assert.Equal("This equipment is already at the highest enhance level.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
        Assert.Same(sent, user.cacheRequestData);
    }
}
