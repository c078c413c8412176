/*
 * Both tests open the Strike tab from the hall. One reads chapter 1's info panel, its first chest
 * icon and the first three markers on the stage map. The other taps that chest and lists the
 * rewards shown in the AwardBox dialog.
 */
using UnityEngine;
using Xunit;

public class StageMapTests
{
    const string Map = "UI Root/Camera/uiLayer/StrikeLevelSelected_Test/moveBgContainer";
    const string Info = "UI Root/Camera/uiLayer/ChapterInfo/";

    [Fact]
    public void TheStrikeTabShowsChapterOneWithItsReachedStagesAndChests()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_strike");
        EngineLoop.Run(2);
        Assert.Equal("CHAPTER:1", Play.Label(Info + "labChapterIndex"));
        Assert.Equal("Chapter 1: The Outskirts", Play.Label(Info + "labChapterName"));
        // Stage 101 won on two difficulties of four stars in the chapter; the first chest needs 2.
        Assert.Equal("2/4", Play.Label(Info + "labStep"));
        // The chest's sprite is the openable one because the 2 stars in labStep reach the 2 it
        // needs.
        Assert.Equal("btn_box_can_open", GameObject.Find(Info + "box/BoxItem/boxIcon").GetComponent<UISprite>().spriteName);
        // 101 (played), 102 (new: its previous stage is won) and the emergency stage 103, locked
        // below 30 gold stars.
        Transform map = GameObject.Find(Map).transform;
        Assert.Equal("Abandoned Road", map.GetChild(0).Find("labName").GetComponent<UILabel>().text);
        Assert.Equal("Old Factory", map.GetChild(1).Find("labName").GetComponent<UILabel>().text);
        // The third marker is read through its NeededStarNum label rather than a name label.
        Assert.Equal("30", map.GetChild(2).Find("NeededStarNum").GetComponent<UILabel>().text);
        Assert.NotNull(GameObject.Find(Map + "/checkpoint_arrowMv"));
    }

    [Fact]
    public void AChestsDialogListsItsRewardsFromTheChapterRow()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_strike");
        EngineLoop.Run(2);
        Play.Tap(Info + "box/BoxItem/boxIcon");
        EngineLoop.Run(1);
        // Chest 1 of chapter 1: "40000001,2;40000002,1".
        string rewards = "";
        // Each reward item adds its name, a space, its count and a semicolon, so the string also
        // checks their order and the trailing separator.
        foreach (UIRewardItem item in GameObject.Find("UI Root/Camera/uiLayer/AwardBox").GetComponentsInChildren<UIRewardItem>())
            rewards += item.transform.Find("labName").GetComponent<UILabel>().text + " " + item.transform.Find("labCount").GetComponent<UILabel>().text + ";";
        Assert.Equal("Energy Drink x2;Coin Pouch x1;", rewards);
    }
}
