/*
 * Opens the limited-time shop from the left menu and checks the offers as the server's state lists
 * them. Each cell's remain label reads left/limit, and a zero left shows the sold-out mark. The
 * second test uses the cached request op to tell a tap that sends nothing from one that buys.
 */
using UnityEngine;
using Xunit;

public class TimeShopTests
{
    const string Grid = "UI Root/Camera/uiLayer/TimeShop/Grid";

    [Fact]
    public void TheTimeShopListsTheServersOffersWithTheirLimits()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/btn_timeShop");
        EngineLoop.Run(1);
        Assert.Equal("Energy Drink", Play.Label(Grid + "/item1/lbl_name"));
        Assert.Equal("3/5", Play.Label(Grid + "/item1/lbl_remain"));
        Assert.Null(GameObject.Find(Grid + "/item1/spr_soldout"));
        // 0 of 2 left, so spr_soldout shows, unlike item1 at 3/5.
        Assert.Equal("0/2", Play.Label(Grid + "/item2/lbl_remain"));
        Assert.NotNull(GameObject.Find(Grid + "/item2/spr_soldout"));
    }

    [Fact]
    public void ACellBuysFromTheOpenStoreAndASoldOutCellDoesNot()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/btn_timeShop");
        EngineLoop.Run(1);
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        Play.Tap(Grid + "/item2");
        EngineLoop.Run(1);
        // The cached op is still the shop's get_limitedstores, so tapping the sold-out cell sent
        // no buy.
        Assert.Equal("get_limitedstores", user.cacheRequestData.op);
        Play.Tap(Grid + "/item1");
        EngineLoop.Run(1);
        Assert.Equal("buy_limitedstores", user.cacheRequestData.op);
        Assert.Equal(1, user.cacheRequestData.itemID);
        // One bought from the 3 of 5 left gives 2/5.
        Assert.Equal("2/5", Play.Label(Grid + "/item1/lbl_remain"));
    }
}
