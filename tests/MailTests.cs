/*
 * Opens the mail list and reads the first mail, whose claim reply marks it read. Then it reopens
 * the list, claims the gift mail and checks the reward shown, the list emptying and the floating
 * notice of the award.
 */
using UnityEngine;
using Xunit;

public class MailTests
{
    const string Mail = "UI Root/Camera/uiLayer/mail";

    [Fact]
    public void TheMailListShowsBothMailsAndClaimingTheGiftShowsItsAward()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btnMail");
        EngineLoop.Run(1);
        Transform grid = GameObject.Find(Mail + "/uiGrid").transform;
        Assert.Equal("Welcome", grid.GetChild(0).Find("labTitle").GetComponent<UILabel>().text);
        Assert.Equal("Gift", grid.GetChild(1).Find("labTitle").GetComponent<UILabel>().text);

        // Reading the first mail: the claim reply marks it read, so the list reopens with the gift.
        Play.Tap(Mail + "/uiGrid/mailItem/btnDetails");
        // The details dialog is already up after the single frame that Play.Tap runs, so no
        // EngineLoop.Run is needed before tapping its btnOK2.
        Play.Tap("UI Root/Camera/uiLayer/mailRewardDetail/btnOK2");
        EngineLoop.Run(1);
        Play.Tap(Mail + "/btnClose");
        EngineLoop.Run(1);
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btnMail");
        EngineLoop.Run(1);
        Play.Tap(Mail + "/uiGrid/mailItem/btnDetails");
        EngineLoop.Run(1);
        Assert.Equal("Energy Drink", Play.Label("UI Root/Camera/uiLayer/mailRewardDetail/item/RewardItem/labName"));
        Assert.Equal("x2", Play.Label("UI Root/Camera/uiLayer/mailRewardDetail/item/RewardItem/labCount"));

        Play.Tap("UI Root/Camera/uiLayer/mailRewardDetail/btnOK1");
        EngineLoop.Run(1);
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/mailRewardDetail"));
        // No mailItem is left once the gift is claimed.
        Assert.Null(GameObject.Find(Mail + "/uiGrid/mailItem"));
        Assert.Equal("获取2个Energy Drink", Play.Label("UI Root/Camera/uiLayer/FloatPanel/Content"));
    }
}
