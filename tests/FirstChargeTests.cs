/*
 * Checks that the recharge button of a logged-in player who never charged opens the first-charge
 * reward panel, with its four goods, and not the recharge view.
 */
using UnityEngine;
using Xunit;

public class FirstChargeTests
{
    [Fact]
    public void APlayerWhoNeverChargedGetsTheFirstChargeOffer()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btnRecharge");
        EngineLoop.Run(1);
        Transform grid = GameObject.Find("UI Root/Camera/uiLayer/FirstChargeReward/Grid").transform;
        Assert.Equal(4, grid.childCount);
        Assert.Equal("bg_equip_level_a", grid.GetChild(0).Find("spr_star").GetComponent<UISprite>().spriteName);
        Assert.Equal("200k", grid.GetChild(2).Find("lbl_goodsNum").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/ViewRecharge"));
    }
}
