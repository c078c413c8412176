/*
 * Logs in, opens the dev screen from the hall and switches it to the S exchange list, then checks
 * the first two offers. Exchanging the first should bring up the single-item popup and remove only
 * that offer's exchange button.
 */
using UnityEngine;
using Xunit;

public class SChangeTests
{
    [Fact]
    public void ExchangingAnSOfferShowsTheEquipmentAndTakesTheOffer()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_dev");
        EngineLoop.Run(2);
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/ChangeToS");
        string grid = "UI Root/Camera/uiLayer/dev/Menu/SChange/grid/";
        Assert.Equal("Railgun S", Play.Label(grid + "0/lbl_name"));
        Assert.Equal("100", Play.Label(grid + "0/lbl_cost"));
        Assert.Equal("Guardian Armor S", Play.Label(grid + "1/lbl_name"));
        Play.Tap(grid + "0/btn_exchange");
        EngineLoop.Run(3);
        Assert.Equal("Railgun S", Play.Label("UI Root/Camera/uiLayer/dev/getSingleItem/items/item/name"));
        Assert.Null(GameObject.Find(grid + "0/btn_exchange"));
        Assert.NotNull(GameObject.Find(grid + "1/btn_exchange"));
    }
}
