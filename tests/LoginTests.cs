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
}
