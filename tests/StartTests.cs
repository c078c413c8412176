using UnityEngine;
using Xunit;

// The engine stand-in is one global scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void TheStartOpensTheLoginScreen()
    {
        EngineLoop.Reset();
        Program.StartGame();
        EngineLoop.Run(5);
        Assert.NotNull(GameObject.Find("UI Root/Camera/uiLayer/Startview/Startview_btn"));
        Assert.NotNull(GameObject.Find("UI Root/Camera/uiLayer/Startview/serverPanel"));
        Assert.Equal("v" + SDKMono.localClientVersion, GameObject.Find("UI Root/Camera/uiLayer/Startview/AnchorBottomDown/lbl_version").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/Preload"));
    }

    // The server button opens the list in its place; a server picked from it closes the list.
    [Fact]
    public void AServerPickedFromTheListClosesTheList()
    {
        Play.Start();
        Play.Tap("UI Root/Camera/uiLayer/Startview/serverPanel/btn_currentServer");
        Assert.Null(GameObject.Find("btn_currentServer"));
        Assert.Equal("Local", Play.Label("lbl_serverName"));
        Play.Tap("serverItem(Clone)");
        Assert.Null(GameObject.Find("serverItem(Clone)"));
        Assert.Equal("Local", Play.Label("lbl_currentName"));
    }

    // The notice stays closed until its button opens it in the video button's place; its OK closes it.
    [Fact]
    public void TheNoticeShowsOnlyWhenItsButtonOpensIt()
    {
        Play.Start();
        const string View = "UI Root/Camera/uiLayer/Startview/";
        Assert.Null(GameObject.Find("lbl_notify"));
        Play.Tap(View + "btn_showNotify");
        Assert.Equal("No announcement.", Play.Label(View + "notify/lbl_notify"));
        Assert.Null(GameObject.Find("btn_playVideo"));
        Play.Tap(View + "notify/btn_ok");
        Assert.Null(GameObject.Find("btn_ok"));
        Assert.NotNull(GameObject.Find(View + "btn_playVideo"));
    }
}
