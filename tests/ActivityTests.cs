using UnityEngine;
using Xunit;

public class ActivityTests
{
    const string Panel = "UI Root/Camera/uiLayer/ActivityPanel/";

    [Fact]
    public void TheStageMapsActivityButtonListsTheOpenEventAndItsPlayedStage()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_strike");
        EngineLoop.Run(2);
        Play.Tap("UI Root/Camera/uiLayer/ChapterInfo/activeBtn");
        EngineLoop.Run(2);
        // Activity 1 opens chapter 2001 (an event chapter, not daily) with 172800 s left: 2 days;
        // the list runs from the highest chapter down, the maze's 7001 first.
        Assert.Equal("活动", Play.Label(Panel + "lbl_title"));
        Transform item = GameObject.Find(Panel + "ChapterGrid").transform.GetChild(1);
        Assert.Equal("Event: Supply Run", item.Find("lbl_AvtiveName").GetComponent<UILabel>().text);
        Assert.Equal("2", item.Find("lbl_time").GetComponent<UILabel>().text);
        UICamera.Click(item.gameObject);
        EngineLoop.Tick(EngineLoop.FrameTime);
        EngineLoop.Run(2);
        // Stage 200101 is played once (one star); its battle scene 10101 gives 300 coin for 6 energy.
        string stage = Panel + "subChapterGrid/spr_SubChapter_item/";
        Assert.Equal("Supply Depot", Play.Label(stage + "lbl_Topic"));
        Assert.Equal("300", Play.Label(stage + "lbl_Gold"));
        Assert.Equal("6", Play.Label(stage + "lbl_Cost"));
        Assert.Equal("checkpoint_star1", GameObject.Find(stage + "spr_Star").GetComponent<UISprite>().spriteName);
    }
}
