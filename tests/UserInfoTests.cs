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
        string view = "UI Root/Camera/uiLayer/UserInfo/";
        Assert.Equal("Tester", Play.Label(view + "labNickName"));
        Assert.Equal("10001", Play.Label(view + "labUserId"));
        Assert.Equal("Rank.5", Play.Label(view + "labLevel"));
        Assert.Equal("0/500", Play.Label(view + "labExp"));
        Assert.Equal("VIP.0", Play.Label(view + "labVip"));
        Assert.True(UIUserInfo.isInfoFlag);
        Play.Tap(view + "btnClose");
        EngineLoop.Run(1);
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/UserInfo"));
        Assert.False(UIUserInfo.isInfoFlag);
    }
}
