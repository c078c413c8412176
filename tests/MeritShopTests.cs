/*
 * Opens the merit shop with 50 merit and checks that a 200-merit daily good is refused with an
 * alert. Then it buys the 30-merit weekly good through a confirm alert and checks the merit left
 * and the good's bought mark.
 */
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
        Play.Tap("UI Root/Camera/alertLayer/Alert/btn_submit");

        // A good within the merit is bought after the confirm; the reply marks it bought.
        Play.Tap(Shop + "/weekitem1/btn_buybutton");
        // The confirm alert is already up after the one frame Play.Tap runs, with no
        // EngineLoop.Run before reading it.
        Assert.Equal("Spend 30 merit on Coin Pouch?", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
        Play.Tap("UI Root/Camera/alertLayer/Alert/btn_submit");
        EngineLoop.Run(1);
        // 50 merit less the 30 paid leaves 20; the good's buy button gives way to its bought mark.
        Assert.Equal("20", Play.Label(Shop + "/lbl_Featsnum"));
        Assert.Null(GameObject.Find(Shop + "/weekitem1/btn_buybutton"));
        Assert.NotNull(GameObject.Find(Shop + "/weekitem1/btn_getted"));
        Assert.Equal("购买 Coin Pouch X 1 成功", Play.Label("UI Root/Camera/uiLayer/FloatPanel/Content"));
    }
}
