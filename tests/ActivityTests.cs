using UnityEngine;
using Xunit;

public class ActivityTests
{
    const string Panel = "UI Root/Camera/uiLayer/ActivityPanel/";

    [Fact]
    public void TheStageMapsActivityButtonListsTheOpenEventAndItsPlayedStage()
    {
        DefenceTests.OpenActivity("Event: Supply Run");
        // Activity 1 opens chapter 2001 (an event chapter, not daily) with 172800 s left: 2 days.
        Assert.Equal("活动", Play.Label(Panel + "lbl_title"));
        Assert.Equal("2", GameObject.Find(Panel + "ChapterGrid").transform.GetChild(1).Find("lbl_time").GetComponent<UILabel>().text);
        // Stage 200101 is played once (one star); its battle scene 10101 gives 300 coin for 6 energy.
        string stage = Panel + "subChapterGrid/spr_SubChapter_item/";
        Assert.Equal("Supply Depot", Play.Label(stage + "lbl_Topic"));
        Assert.Equal("300", Play.Label(stage + "lbl_Gold"));
        Assert.Equal("6", Play.Label(stage + "lbl_Cost"));
        Assert.Equal("checkpoint_star1", GameObject.Find(stage + "spr_Star").GetComponent<UISprite>().spriteName);
    }
}
