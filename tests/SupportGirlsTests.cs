/*
 * Tests for the support-girls screen that drive it with taps and check its labels and the op of
 * the last request the user business object cached. OpenSupportGirls logs in, goes through the
 * girls tab to the supporters screen and returns that user object. Tests compare its
 * cacheRequestData before and after a tap to tell whether a request went out. After each tap that
 * loads a screen or sends a request, the engine loop is run so the change can show before any
 * assert.
 */
using UnityEngine;
using Xunit;

public class SupportGirlsTests
{
    const string View = "UI Root/Camera/uiLayer/SupportGirls/";

    static GameUserBusinessObject OpenSupportGirls()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_armgrils");
        EngineLoop.Run(2);
        Play.Tap("UI Root/Camera/uiLayer/MainGirls/btn_ToSupportGirls");
        EngineLoop.Run(2);
        // The user object is fetched with the channel's getBusiness command. Tests read its
        // cacheRequestData to see what the last request carried.
        return (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
    }

    [Fact]
    public void TheSupportersShowAndUnlockAndRestSendTheirOps()
    {
        GameUserBusinessObject user = OpenSupportGirls();
        // Locked with enough pieces first, then unlocked, then locked with fewer.
        Assert.Equal("Rena", Play.Label(View + "itemGrid/0/girlNameLabel"));
        // Rena holds all 10 of the 10 pieces she needs, so she is the locked girl the Clear tap
        // can unlock. Row 2 at 3/10 has too few.
        Assert.Equal("10/10", Play.Label(View + "itemGrid/0/sliderObject/girlNowPieceLabel"));
        Assert.Equal("待命中", Play.Label(View + "itemGrid/1/girlStateLabel"));
        Assert.Equal("3/10", Play.Label(View + "itemGrid/2/sliderObject/girlNowPieceLabel"));
        Assert.Equal("Snipe: one heavy shot at the strongest enemy.", Play.Label(View + "firstSkillLabel"));

        // The unlock_supporter reply makes Rena unlocked: she can now be called.
        Play.Tap(View + "btn_Clear");
        EngineLoop.Run(2);
        // The op field names the request last sent, here the unlock triggered by btn_Clear.
        Assert.Equal("unlock_supporter", user.cacheRequestData.op);
        Assert.Equal("待命中", Play.Label(View + "itemGrid/1/girlStateLabel"));
        // No unlocked girl's row shows a piece count or unlock mark (Rena's row kept her "10/10" and mark).
        foreach (Transform row in GameObject.Find(View + "itemGrid").transform)
            if (row.GetComponent<SupportGirlsItem>().GetGirlItem().b_GirlState)
            {
                Assert.False(row.GetComponent<SupportGirlsItem>().girlNowPieceLabel.gameObject.activeInHierarchy);
                Assert.False(row.GetComponent<SupportGirlsItem>().CanbeClear.activeInHierarchy);
            }
        // With the selected girl now unlocked, the screen swaps the Clear button for Call.
        Assert.Null(GameObject.Find(View + "btn_Clear"));
        Assert.NotNull(GameObject.Find(View + "btn_Call"));

        // The unlocked tab selects Mika; calling her marks her fighting, rest sends the change.
        Play.Tap(View + "secondToggle");
        Play.Tap(View + "btn_Call");
        EngineLoop.Run(3);
        Assert.Equal("出击中", Play.Label(View + "itemGrid/0/girlStateLabel"));
        Play.Tap(View + "btn_Rest");
        EngineLoop.Run(1);
        Assert.Equal("set_fight_supporter", user.cacheRequestData.op);
        // The rest request carries girlID 0.
        Assert.Equal(0, user.cacheRequestData.girlID);
        Assert.Equal("待命中", Play.Label(View + "itemGrid/0/girlStateLabel"));
        Assert.NotNull(GameObject.Find(View + "btn_Call"));
    }

    [Fact]
    public void BuyingAPieceWithFewerThan100FriendPointsAlertsAndSendsNothing()
    {
        GameUserBusinessObject user = OpenSupportGirls();
        Play.Tap(View + "btn_FriendsBuyGirls");
        Assert.Equal("100", Play.Label(View + "buyView/buyCostLabel"));
        // The request object is kept by reference. Assert.Same below shows no new request replaced
        // it after the failed buy.
        object sent = user.cacheRequestData;
        Play.Tap(View + "buyView/btn_EnterBuyGirls");
        EngineLoop.Run(1);
        Assert.Equal("Not enough friend points.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
        Assert.Same(sent, user.cacheRequestData);
        // The buy view closes even though nothing was sent.
        Assert.Null(GameObject.Find(View + "buyView"));
    }
}
