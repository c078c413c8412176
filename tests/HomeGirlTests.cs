using System.Threading;
using UnityEngine;
using Xunit;

public class HomeGirlTests
{
    const string Live2D = "UI Root/Live2DCamera/";
    const string Main = "UI Root/Camera/uiLayer/ViewMain/";

    [Fact]
    public void TheHallShowsTheHomeGirlWhoLeavesForPanelsAndComesBackWithTheHome()
    {
        Play.LogIn();
        // Nobody is on duty in the state file, so the home shows the default model.
        Assert.NotNull(GameObject.Find(Live2D + "broadcaster(Clone)"));

        Play.Tap(Main + "btnUserInfo");
        EngineLoop.Run(1);
        Assert.Null(GameObject.Find(Live2D + "broadcaster(Clone)"));
        Play.Tap("UI Root/Camera/uiLayer/UIUserInfo/btnClose");
        EngineLoop.Run(1);
        Assert.NotNull(GameObject.Find(Live2D + "broadcaster(Clone)"));

        // The frame ignores tab taps closer than 400 ms of wall-clock time.
        Thread.Sleep(450);
        Play.Tap(Main + "btn_equi");
        EngineLoop.Run(1);
        Assert.NotNull(GameObject.Find(Live2D + "blacksmith(Clone)"));

        Thread.Sleep(450);
        Play.Tap(Main + "btn_main");
        EngineLoop.Run(1);
        Assert.Null(GameObject.Find(Live2D + "blacksmith(Clone)"));
        Assert.NotNull(GameObject.Find(Live2D + "broadcaster(Clone)"));
    }
}
