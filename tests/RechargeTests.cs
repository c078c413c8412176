/*
 * Both tests open the recharge screen from the left menu and tap the first-charge reward popup's
 * mask before using the view. One taps the single listed product and expects the diamonds, VIP
 * level and alert layer to be unchanged. The other opens the privilege page and reads the next
 * level and what is still to pay.
 */
using UnityEngine;
using Xunit;

public class RechargeTests
{
    [Fact]
    public void APurchaseTheBillingStandInRefusesGrantsNothing()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btnRecharge");
        EngineLoop.Run(1);
        Play.Tap("UI Root/Camera/uiLayer/FirstChargeReward/mask");
        EngineLoop.Run(1);
        const string Item = "UI Root/Camera/uiLayer/ViewRecharge/GridList/RechargeItem";
        Assert.Equal("60 Diamonds", Play.Label(Item + "/ItemNameTxt"));
        Assert.Equal("$0.99", Play.Label(Item + "/ItemPriceTxt"));
        Assert.Null(GameObject.Find(Item + "/BuyFlag"));

        // After the tap and one run of the loop, 300 diamonds (the count the player starts with),
        // VIP0 and no Alert under alertLayer show that nothing was granted and no error was
        // raised.
        Play.Tap(Item);
        EngineLoop.Run(1);
        Assert.Equal("300", Play.Label("UI Root/Camera/uiLayer/ViewMain/labDiamond"));
        Assert.Equal("VIP0", Play.Label("UI Root/Camera/uiLayer/ViewRecharge/VIPLabel"));
        Assert.Null(GameObject.Find("UI Root/Camera/alertLayer/Alert"));
    }
}

public class VipPageTests
{
    [Fact]
    public void ThePrivilegePageShowsTheNextLevelAndWhatItStillCosts()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btnRecharge");
        EngineLoop.Run(1);
        Play.Tap("UI Root/Camera/uiLayer/FirstChargeReward/mask");
        EngineLoop.Run(1);
        Play.Tap("UI Root/Camera/uiLayer/ViewRecharge/BtnCheckRight");
        EngineLoop.Run(1);
        const string Page = "UI Root/Camera/uiLayer/ViewSpecialRight/";
        Assert.Equal("VIP0", Play.Label(Page + "VIPLabel"));
        Assert.Equal("VIP1", Play.Label(Page + "TxtNextVIP"));
        // The 100 sits inside NGUI colour markup, where [95ffa1] opens the colour and [-] closes
        // it.
        Assert.Equal("再充值[95ffa1]100[-]", Play.Label(Page + "DiamondTxt"));
        // A reward that is no choice shows no pick mark.
        Assert.NotNull(GameObject.Find(Page + "Rewards/0/name"));
        Assert.Null(GameObject.Find(Page + "Rewards/0/selectBg"));
    }
}
