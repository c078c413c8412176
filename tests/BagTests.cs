/*
 * Logs in, opens the warehouse's box bag and uses one Supply Box through the use and submit
 * buttons. It checks the granted item and amount on the treasure panel and that the box count
 * drops from 2 to 1.
 */
using UnityEngine;
using Xunit;

public class BagTests
{
    [Fact]
    public void OpeningABoxShowsWhatTheReplyGrants()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_equi");
        EngineLoop.Run(1);
        Play.Tap("UI Root/Camera/uiLayer/Warehouse/btnBox");
        EngineLoop.Run(1);
        // Shared prefix for every bag panel path below.
        string bag = "UI Root/Camera/uiLayer/bagPanel/";
        Assert.Equal("Supply Box", Play.Label(bag + "boxGrid/boxBagItem/lbl_itemName"));
        Assert.Equal("2", Play.Label(bag + "boxGrid/boxBagItem/lbl_goodsNum"));
        Play.Tap(bag + "boxGrid/boxBagItem/btn_use");
        Play.Tap(bag + "usingpanel/btn_submit");
        // Two seconds of game time let the use reply arrive and fill the treasure panel.
        EngineLoop.Run(2);
        Assert.Equal("Energy Drink", Play.Label(bag + "TreasurePanel/grid_roll/TreaItem/lbl_treaname"));
        Assert.Equal("3", Play.Label(bag + "TreasurePanel/grid_roll/TreaItem/lbl_treaNum"));
        Assert.Equal("1", Play.Label(bag + "boxGrid/boxBagItem/lbl_goodsNum"));
    }
}
