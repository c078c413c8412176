/*
 * Logs in, opens the coin purchase view and checks its cost and coin labels, then buys. It checks
 * the main view's new coin and diamond totals, and that the view closes and the button opens it
 * again.
 */
using UnityEngine;
using Xunit;

public class BuyCoinTests
{
    [Fact]
    public void BuyingCoinShowsThePriceAndTheReplysCoin()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btnBuyCoin");
        EngineLoop.Run(1);
        string view = "UI Root/Camera/uiLayer/BuyCoin/";
        Assert.Equal("10", Play.Label(view + "labCost"));
        Assert.Equal("5000", Play.Label(view + "labCoin"));
        Play.Tap(view + "btnBuy");
        // One second of game time lets the purchase reply update the main view.
        EngineLoop.Run(1);
        Assert.Equal("17000", Play.Label("UI Root/Camera/uiLayer/ViewMain/labCoin"));
        Assert.Equal("290", Play.Label("UI Root/Camera/uiLayer/ViewMain/labDiamond"));
        // The purchase closes the module, so the button opens it again.
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/BuyCoin"));
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btnBuyCoin");
        EngineLoop.Run(1);
        Assert.NotNull(GameObject.Find("UI Root/Camera/uiLayer/BuyCoin"));
    }
}
