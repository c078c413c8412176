/*
 * Tests the player-info panel opened from the top bar, and its exchange-code input. The first test
 * checks the labels and the static UIUserInfo.isInfoFlag, which is set while the panel is open and
 * cleared when btnClose shuts it. SendCode opens the panel, sets the code and taps exchange. The
 * caller must already be logged in. The refused-code test runs on its own server started from
 * newcomer.json.
 */
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class UserInfoTests
{
    [Fact]
    public void TheTopBarOpensThePlayersInfo()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btnUserInfo");
        EngineLoop.Run(1);
        string view = "UI Root/Camera/uiLayer/UIUserInfo/";
        Assert.Equal("Tester", Play.Label(view + "labNickName"));
        Assert.Equal("10001", Play.Label(view + "labUserId"));
        Assert.Equal("Rank.5", Play.Label(view + "labLevel"));
        Assert.Equal("0/500", Play.Label(view + "labExp"));
        Assert.Equal("VIP.0", Play.Label(view + "labVip"));
        // isInfoFlag is static, so it outlives the panel object. Its clearing on close is checked
        // below.
        Assert.True(UIUserInfo.isInfoFlag);
        Play.Tap(view + "btnClose");
        EngineLoop.Run(1);
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/UIUserInfo"));
        Assert.False(UIUserInfo.isInfoFlag);
    }

    const string Code = "UI Root/Camera/uiLayer/UIUserInfo/ExchangeCodeInput";

    static void SendCode(string code)
    {
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btnUserInfo");
        EngineLoop.Run(1);
        // The value is set on the UIInput directly rather than typed key by key.
        GameObject.Find(Code + "/inputCode").GetComponent<UIInput>().value = code;
        Play.Tap(Code + "/btnExchange");
        EngineLoop.Run(1);
    }

    // The code goes to the server; its yes shows the alert, hides the input and brings the mail.
    [Fact]
    public void AnExchangeCodeIsRedeemedAndItsRewardsComeByMail()
    {
        Play.LogIn();
        SendCode("GIFT-2026");
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        // cardNo in the cached request shows the exact code was sent.
        Assert.Equal("GIFT-2026", user.cacheRequestData.cardNo);
        Assert.Equal("Code redeemed. The rewards are in your mail.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
        Assert.Null(GameObject.Find(Code));
        MailBusinessObject mail = (MailBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "mail");
        // The reward mail arrives under id "3" in the mail business object.
        Assert.Equal("Exchange code", mail.GetMailByID("3").title);
    }

    // newcomer.json's server refuses the code (ret 60003): its alert shows and the input stays.
    [Fact]
    public void ARefusedCodeShowsItsErrorAndTheInputStays()
    {
        // LogInOn returns the server's process. The finally block stops it even when an assert
        // throws.
        Process server = Play.LogInOn("newcomer.json");
        try
        {
            SendCode("USED-0001");
            Assert.Equal("This code is not valid or has already been used.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
            Assert.NotNull(GameObject.Find(Code));
        }
        finally
        {
            Play.Stop(server);
        }
    }
}
