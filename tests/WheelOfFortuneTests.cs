/*
 * Opens the wheel of fortune from the left menu and checks its one-spin and ten-spin prices, a
 * slot's prize count and the lucky broadcast. It then opens and closes the price tip. Finally it
 * spins once and checks the lit slot and the prize shown in the treasure panel.
 */
using UnityEngine;
using Xunit;

public class WheelOfFortuneTests
{
    const string Panel = "UI Root/Camera/uiLayer/FortunePanel";

    [Fact]
    public void TheWheelShowsItsPrizesAndASpinRevealsThePrizeOfTheServersIndex()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/btn_fwheel");
        EngineLoop.Run(1);
        Assert.Equal("50", Play.Label(Panel + "/lbl_oneprice"));
        Assert.Equal("450", Play.Label(Panel + "/lbl_tenprice"));
        Assert.Equal("10", Play.Label(Panel + "/wheelwidgt/11/lbl_goodsNum"));
        Assert.Equal("Alice won Crystal Shard [2] on the wheel!", Play.Label(Panel + "/lbl_luckylab"));
        // The price tip and its close button show only once a price icon is tapped.
        Assert.Null(GameObject.Find("btn_hidetip"));
        Play.Tap(Panel + "/btn_costicon1");
        Play.Tap(Panel + "/costtip/btn_hidetip");
        Assert.Null(GameObject.Find(Panel + "/costtip"));

        Play.Tap(Panel + "/btn_rollone");
        // The engine loop is advanced long enough for the spin to settle before the result is
        // read.
        EngineLoop.Run(6);
        // Light 4 being active marks the slot the server's index chose, whose prize is the Coin
        // Pouch.
        Assert.True(GameObject.Find(Panel + "/lightwidgt/4").activeSelf);
        Assert.Equal("Coin Pouch", Play.Label(Panel + "/TreasurePanel/grid_roll/TreaItem/lbl_treaname"));
    }
}
