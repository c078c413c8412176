using System.Threading;
using UnityEngine;
using Xunit;

public class FloatTextTests
{
    [Fact]
    public void AReplysMessageShowsAsFloatingTextFromItsErrorcodeRow()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_friend");
        EngineLoop.Run(1);
        // MainModule takes a second tab tap only 400 ms of wall-clock time after the first.
        Thread.Sleep(450);
        // Back on the main tab the game sends "refresh"; its reply carries msg "60130#...".
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_main");
        EngineLoop.Run(2);
        Assert.Equal("Notice: Server maintenance at 04:00", Play.Label("UI Root/Camera/uiLayer/FloatPanel/Content"));
        // Once it has floated, it is gone.
        EngineLoop.Run(2);
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/FloatPanel"));
    }
}
