using RalriBex.ArmorGirl.Protocol;
using UnityEngine;
using Xunit;

public class EquipEnhanceTests
{
    const string View = "UI Root/Camera/uiLayer/EquipUP/";
    const string Setting = "UI Root/Camera/uiLayer/UIEquipSetting/";

    [Fact]
    public void EnhanceRaisesTheLevelShownAndAtTheTopLevelAlertsWithoutSending()
    {
        // From the equip setting's empty second weapon slot: the third row listed (the rows share
        // one name, so it is clicked by index) is the worn rifle, and the property panel's enhance
        // button opens its enhance screen.
        Play.LogIn();
        EquipSettingTests.OpenFromHall();
        Play.Tap(Setting + "mainEquipType/tableItem/1");
        EngineLoop.Run(2);
        UICamera.Click(GameObject.Find(Setting + "agEquipListScrollView/EquipItemListGrid").transform.GetChild(2).gameObject);
        Play.Tap(Setting + "equipProperty/btnConsolidate");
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

    [Fact]
    public void AnOutfitsAdvanceViewShowsItsPassiveNowAndAtTheNextRank()
    {
        Play.LogIn();
        EquipSettingTests.OpenFromHall();
        // The worn Combat Suit, rank 0: its passive is Toughness at each rank; the line of now
        // without the highlight, the next rank's with it.
        Play.Tap(Setting + "mainEquipType/tableItem/2");
        EngineLoop.Run(2);
        Play.Tap(Setting + "equipProperty/btnConsolidate");
        EngineLoop.Run(1);
        Play.Tap(View + "btn_break");
        EngineLoop.Run(1);
        Assert.Equal("Toughness: damage taken -5%", Play.Label(View + "breakwig/lab_addoutbefore"));
        Assert.Equal("Toughness: damage taken [6bef58]-5%[-]", Play.Label(View + "breakwig/lab_addoutafter"));
    }
}
