/*
 * Opens the girl level-up view from the equipment screen and spends the experience pool on the
 * girl. Checks the use_exppool request that is sent, and the reply's level, remaining pool and
 * attribute text on both views.
 */
using UnityEngine;
using Xunit;

public class GirlLevelUpTests
{
    const string View = "UI Root/Camera/uiLayer/UIGirlsLevelUp/";
    const string Info = "UI Root/Camera/uiLayer/UIEquipSetting/mainPlayerInfo/";

    [Fact]
    public void UsingThePoolSendsTheRequestAndTheGirlShowsTheRepliedLevel()
    {
        Play.LogIn();
        EquipSettingTests.OpenFromHall();
        Play.Tap("UI Root/Camera/uiLayer/UIEquipSetting/btn_GirlsLevelUp");
        EngineLoop.Run(1);
        // The pool of 300 and the 250 her level 5 needs.
        Assert.Equal("300", Play.Label(View + "nowExpLabel"));
        Assert.Equal("250", Play.Label(View + "wantExpLabel"));
        Assert.Equal("Lv.5", Play.Label(Info + "userLevelLabel"));

        Play.Tap(View + "btnEnterLevelUp");
        // Three seconds let the request go out and its reply update both views: the pool of 300,
        // less the 250 that level 5 needs, leaves 50.
        EngineLoop.Run(3);
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        Assert.Equal("use_exppool", user.cacheRequestData.op);
        Assert.Equal(1, user.cacheRequestData.girlID);
        Assert.Equal("Lv.6", Play.Label(Info + "userLevelLabel"));
        Assert.Equal("50", Play.Label(View + "nowExpLabel"));
        Assert.Equal("攻击+10", Play.Label(View + "labelArray/2"));

        Play.Tap(View + "btnBackToEquipSetting");
        EngineLoop.Run(1);
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/UIGirlsLevelUp"));
    }
}
