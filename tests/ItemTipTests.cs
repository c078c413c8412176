/*
 * Opens the holiday rewards panel and taps a reward's image. Checks the item tip's name,
 * description and the count the player holds, then that tapping the tip's backdrop closes it.
 */
using UnityEngine;
using Xunit;

public class ItemTipTests
{
    [Fact]
    public void TappingARewardItemShowsItsTipAndTappingTheTipClosesIt()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btn_holiday");
        EngineLoop.Run(1);
        // The first reward of the first day shown (day 3) is 40000001, of which the player has 5.
        Play.Tap("UI Root/Camera/uiLayer/HolidayRewards/holigrid/HolidayItem/awardgrid/goodsItem/img_goods");
        EngineLoop.Run(1);
        Assert.Equal("Energy Drink", Play.Label("UI Root/Camera/uiLayer/Tip/ItemTip/ItemName"));
        Assert.Equal("Restores 10 energy.", Play.Label("UI Root/Camera/uiLayer/Tip/ItemTip/ItemDesc"));
        Assert.Equal("5", Play.Label("UI Root/Camera/uiLayer/Tip/ItemTip/Count"));

        Play.Tap("UI Root/Camera/uiLayer/Tip");
        // Only a tenth of a second of game time runs before the tip must be gone.
        EngineLoop.Run(0.1f);
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/Tip"));
    }
}
