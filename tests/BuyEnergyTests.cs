/*
 * Logs in and opens the energy purchase view, checking its remaining buys, cost and energy labels.
 * Buying closes the view, and the main view then shows energy 120 and diamonds 250.
 */
using UnityEngine;
using Xunit;

public class BuyEnergyTests
{
    [Fact]
    public void BuyingEnergyShowsThePriceAndTheReplysEnergy()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btnBuyEnergy");
        EngineLoop.Run(1);
        string view = "UI Root/Camera/uiLayer/BuyEnergy/";
        Assert.Equal("2/2", Play.Label(view + "labRemain"));
        Assert.Equal("50", Play.Label(view + "labCost"));
        Assert.Equal("60", Play.Label(view + "labEnergy"));
        Play.Tap(view + "btnBuy");
        EngineLoop.Run(1);
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/BuyEnergy"));
        // Only the current energy before the slash is checked; the part after it is not.
        Assert.StartsWith("120/", Play.Label("UI Root/Camera/uiLayer/ViewMain/labEnergy"));
        Assert.Equal("250", Play.Label("UI Root/Camera/uiLayer/ViewMain/labDiamond"));
    }
}
