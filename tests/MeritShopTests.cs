using UnityEngine;
using Xunit;

public class MeritShopTests
{
    const string Shop = "UI Root/Camera/uiLayer/FeatsPanel";

    [Fact]
    public void ABuyWithTooLittleMeritIsRefused()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btn_shop");
        EngineLoop.Run(1);
        Assert.Equal("50", Play.Label(Shop + "/lbl_Featsnum"));
        Assert.Equal("Coin Pouch", Play.Label(Shop + "/weekitem1/lbl_name"));
        Assert.Equal("200", Play.Label(Shop + "/dayitem1/lbl_itemprice"));

        Play.Tap(Shop + "/dayitem1/btn_buybutton");
        EngineLoop.Run(1);
        Assert.Equal("Not enough merit.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
    }
}
