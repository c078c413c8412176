/*
 * Logs in through Play and checks two hall actions. The advert web view is loaded and shown after
 * login, and its close button removes the panel and hides the view. The share button opens the
 * community link picked by the static SDKMono.areaversion.
 */
using UnityEngine;
using Xunit;

public class AdvertTests
{
    [Fact]
    public void TheHallOpensTheAdvertPageOfTheLoginReplyAndItsCloseButtonShutsIt()
    {
        Play.LogIn();
        // Takes the first UniWebView in the scene, so the test needs the login to have created
        // one.
        UniWebView webView = (UniWebView)Object.FindObjectsOfType(typeof(UniWebView))[0];
        Assert.Equal("http://127.0.0.1/notice", webView.currentUrl);
        Assert.True(webView.visible);

        Play.Tap("UI Root/Camera/uiLayer/AdvertisePanel/messageclose");
        // The close takes effect only as the engine loop runs, so the panel and view are checked
        // after a short run.
        EngineLoop.Run(0.1f);
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/AdvertisePanel"));
        Assert.False(webView.visible);
    }

    [Fact]
    public void TheShareButtonOpensTheCommunityPageOfTheAreaVersion()
    {
        Play.LogIn();
        // The area version is set by the build; area 1 has a community page.
        SDKMono.areaversion = 1;
        try
        {
            Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btn_share");
            Assert.Equal("https://community.example/page-tw/", Application.lastOpenedURL);
        }
        finally
        {
            // The area version is static and shared by later tests, so finally puts it back to 0
            // even when the assertion throws.
            SDKMono.areaversion = 0;
        }
    }
}
