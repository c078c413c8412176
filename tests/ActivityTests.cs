using UnityEngine;
using Xunit;

public class ActivityTests
{
    const string Panel = "UI Root/Camera/uiLayer/ActivityPanel/";
    const string Stage = Panel + "subChapterGrid/spr_SubChapter_item";
    const string Alert = "UI Root/Camera/alertLayer/Alert/";

    internal static void OpenActivities()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_strike");
        EngineLoop.Run(2);
        Play.Tap("UI Root/Camera/uiLayer/ChapterInfo/activeBtn");
        EngineLoop.Run(2);
    }

    // The list's item of the chapter of that name (the list runs from the highest chapter id down).
    static Transform Chapter(string name)
    {
        foreach (Transform item in GameObject.Find(Panel + "ChapterGrid").transform)
        {
            if (item.Find("lbl_AvtiveName").GetComponent<UILabel>().text == name)
            {
                return item;
            }
        }
        return null;
    }

    internal static void OpenChapter(string name)
    {
        UICamera.Click(Chapter(name).gameObject);
        EngineLoop.Run(2);
    }

    // The open chapter's first stage, fought and won; the win screen leads back to the activity
    // list, which opens the stage's chapter again.
    static void WinTheStage()
    {
        Play.Tap(Stage);
        EngineLoop.Run(3);
        Play.Tap("UI Root/Camera/uiLayer/readyPanel/btn_goAttack");
        Assert.True(FightResultTests.RunUntil(() => GameObject.Find("BattleField") != null && GameObject.Find("BattleField").GetComponent<scene.sceneMissions.SceneMission>().IsRunning, 30));
        UICamera.Press(GameObject.Find("MainWeapon"), true);
        Assert.True(FightResultTests.RunUntil(() => GameObject.Find("UI Root/Camera/uiLayer/fightWinPanel") != null, 60));
        EngineLoop.Run(8);
        Play.Tap("UI Root/Camera/uiLayer/fightWinPanel/mask");
        EngineLoop.Run(4);
    }

    [Fact]
    public void TheStageMapsActivityButtonListsTheOpenEventAndItsPlayedStage()
    {
        OpenActivities();
        // Activity 1 opens chapter 2001 (an event chapter, not daily) with 172800 s left: 2 days.
        Assert.Equal("活动", Play.Label(Panel + "lbl_title"));
        Assert.Equal("2", Chapter("Event: Supply Run").Find("lbl_time").GetComponent<UILabel>().text);
        OpenChapter("Event: Supply Run");
        // Stage 200101 is played once (one star); its battle scene 10101 gives 300 coin for 6 energy.
        string stage = Stage + "/";
        Assert.Equal("Supply Depot", Play.Label(stage + "lbl_Topic"));
        Assert.Equal("300", Play.Label(stage + "lbl_Gold"));
        Assert.Equal("6", Play.Label(stage + "lbl_Cost"));
        Assert.Equal("checkpoint_star1", GameObject.Find(stage + "spr_Star").GetComponent<UISprite>().spriteName);
    }

    // Kind 1: the player holds 9 cards and bought one today, so the next costs 100 diamonds; the
    // bought tenth fills the cap. A stage takes a card: after the win the balance reply's user holds
    // none, and the stage is refused.
    [Fact]
    public void TrainingCardsAreBoughtUpToTheCapAndAStageNeedsOne()
    {
        OpenActivities();
        OpenChapter("Training Ground");
        Assert.Equal("9", Play.Label(Panel + "TopInfo/lbl_TickCurrent"));
        Assert.Equal("Target Range", Play.Label(Stage + "/lbl_Topic"));
        Play.Tap(Panel + "btn_Buy");
        Assert.Equal("1", Play.Label(Panel + "BuyTrain/TxtRemain"));
        Assert.Equal("100", Play.Label(Panel + "BuyTrain/DiamondCount"));
        Play.Tap(Panel + "BuyTrain/ConfirmBtn");
        Assert.Equal("buy_traincard", ioo.GetBusiness<GameUserBusinessObject>("user").cacheRequestData.op);
        EngineLoop.Run(1);
        Assert.Null(GameObject.Find(Panel + "BuyTrain"));
        Assert.Equal("10", Play.Label(Panel + "TopInfo/lbl_TickCurrent"));
        Play.Tap(Panel + "btn_Buy");
        EngineLoop.Run(1);
        Assert.Equal("You already hold the most training cards (10).", Play.Label(Alert + "lab_text"));
        Play.Tap(Alert + "btn_submit");

        WinTheStage();
        Assert.Equal("0", Play.Label(Panel + "TopInfo/lbl_TickCurrent"));
        Play.Tap(Stage);
        EngineLoop.Run(1);
        Assert.Equal("No training cards left.", Play.Label(Alert + "lab_text"));
    }

    // Kind 4: activity 3 allows 3 plays counted under count 920, of which 2 are used; the win's
    // reply counts the third, and the stage is refused.
    [Fact]
    public void ALimitedStageShowsItsAttemptsLeftAndIsRefusedWithNoneLeft()
    {
        OpenActivities();
        OpenChapter("Limited: Mountain Temple");
        Assert.Equal("50", Play.Label(Panel + "LimitInfo/lbl_specoin"));
        Assert.Equal("1", Play.Label(Panel + "LimitInfo/lbl_limitcurrent"));
        Assert.Equal("/3", Play.Label(Panel + "LimitInfo/lbl_limitmax"));
        Assert.Null(GameObject.Find(Panel + "TopInfo"));

        WinTheStage();
        Assert.Equal("0", Play.Label(Panel + "LimitInfo/lbl_limitcurrent"));
        Play.Tap(Stage);
        EngineLoop.Run(1);
        Assert.Equal("No attempts left today.", Play.Label(Alert + "lab_text"));
    }
}
