/*
 * Checks that signing from the sign-in screen raises the count from 0 to 1, marks day 1 only and
 * removes the home menu's sign badge.
 */
using UnityEngine;
using Xunit;

public class SignInTests
{
    [Fact]
    public void SigningMarksTheDayAndClearsTheHomeBadge()
    {
        Play.LogIn();
        string badge = "UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btnSignIn/newSignIcon";
        // The badge must be present before signing, or the final null check would prove nothing.
        Assert.NotNull(GameObject.Find(badge));
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btnSignIn");
        EngineLoop.Run(1);
        string view = "UI Root/Camera/uiLayer/SignIn/";
        Assert.Equal("0", Play.Label(view + "labCount"));
        Assert.Equal("2", Play.Label(view + "grid/day1/lbl_goodsNum"));
        Assert.Equal("1", Play.Label(view + "grid/day2/lbl_goodsNum"));
        Assert.Null(GameObject.Find(view + "grid/day1/spr_signed"));
        Play.Tap(view + "btnSign");
        EngineLoop.Run(1);
        Assert.Equal("1", Play.Label(view + "labCount"));
        Assert.NotNull(GameObject.Find(view + "grid/day1/spr_signed"));
        Assert.Null(GameObject.Find(view + "grid/day2/spr_signed"));
        Assert.Null(GameObject.Find(badge));
    }
}
