/*
 * Checks logging in from the start screen. The hall then shows the player's name, rank and coin
 * from the server state. The loading tip is absent before the start tap and after the hall opens.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
    [Fact]
    public void TheStartButtonLogsInToTheHallWithThePlayersState()
    {
        Play.LogIn();
        Assert.Null(GameObject.Find(Play.StartButton));
        Assert.Equal("Tester", Play.Label("UI Root/Camera/uiLayer/ViewMain/labNickName"));
        Assert.Equal("Rank.5", Play.Label("UI Root/Camera/uiLayer/ViewMain/labLevel"));
        Assert.Equal("12000", Play.Label("UI Root/Camera/uiLayer/ViewMain/labCoin"));
        Assert.NotNull(GameObject.Find("UI Root/Camera/uiLayer/MainMenuLeft/uigrid"));
    }

    // The loading screen shows its tip while the hall loads and goes once the hall has opened.
    [Fact]
    public void TheLoadingScreenShowsWhileTheHallLoadsThenGoes()
    {
        // Play.Start only starts the game without tapping start, so the screen can be checked
        // before the tap.
        Play.Start();
        Assert.Null(GameObject.Find("Label_tips"));
        Play.Tap(Play.StartButton);
        EngineLoop.Run(0.2f);
        Assert.StartsWith("Tip:", Play.Label("UI Root/Camera/uiLayer/TurnPreLoading/activeManager/Label_tips"));
        EngineLoop.Run(3);
        Assert.NotNull(GameObject.Find("UI Root/Camera/uiLayer/ViewMain"));
        Assert.Null(GameObject.Find("Label_tips"));
    }
}
