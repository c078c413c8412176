using System.Diagnostics;
using UnityEngine;
using Xunit;

public class ActivityTests
{
    const string Panel = "UI Root/Camera/uiLayer/ActivityPanel/";
    const string Stage = Panel + "subChapterGrid/spr_SubChapter_item";
    const string Alert = "UI Root/Camera/alertLayer/Alert/";

    internal static void OpenActivities(bool loggedIn = false)
    {
        if (!loggedIn) Play.LogIn();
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

    // The open chapter's first stage (or the stage its start button starts), fought and won; the win screen leads back to the activity
    // list, which opens the stage's chapter again.
    static void WinTheStage(string start = Stage)
    {
        Play.Tap(start);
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

    // Kind 1: the newcomer holds no card, so a stage is refused; she bought one today, so the next
    // costs 100 diamonds and its reply's tenth fills the cap. A stage takes a card: after the win the
    // balance reply's user holds 8.
    [Fact]
    public void TrainingCardsAreBoughtUpToTheCapAndAStageNeedsOne()
    {
        Process server = Play.LogInOn("newcomer.json");
        try
        {
            OpenActivities(true);
            OpenChapter("Training Ground");
            Assert.Equal("0", Play.Label(Panel + "TopInfo/lbl_TickCurrent"));
            Assert.Equal("Target Range", Play.Label(Stage + "/lbl_Topic"));
            Play.Tap(Stage);
            EngineLoop.Run(1);
            Assert.Equal("No training cards left.", Play.Label(Alert + "lab_text"));
            Play.Tap(Alert + "btn_submit");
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
            Assert.Equal("8", Play.Label(Panel + "TopInfo/lbl_TickCurrent"));
        }
        finally
        {
            Play.Stop(server);
        }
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

    static string Op()
    {
        return ioo.GetBusiness<GameUserBusinessObject>("user").cacheRequestData.op;
    }

    // Kind 5: the tower's run stands at stage 20, dead, with 300 points; the first score award is
    // reached and claimed. The start button offers the revive (60 diamonds); the revived run is fought
    // through the random-scene mission, and the win shows its score (120 x 1.25) and the new total.
    [Fact]
    public void TheTowerShowsItsRunClaimsAScoreAwardRevivesADeadRunAndScoresAWin()
    {
        OpenActivities();
        OpenChapter("Event: Endless Tower");
        string tower = Panel + "TowerActivity/";
        Assert.Equal("[93ffd8]20", Play.Label(tower + "wig_tower/lbl_nowDifficulty"));
        Assert.Equal("[f9f9b0]300", Play.Label(tower + "wig_tower/lbl_nowScore"));
        Assert.Equal("重置([00ff00]1[-]/1)", Play.Label(tower + "wig_tower/lbl_reset"));
        Assert.NotNull(GameObject.Find(tower + "wig_tower/icon_canGet"));
        Play.Tap(tower + "wig_tower/btn_scoreAward");
        EngineLoop.Run(1);
        Transform award = GameObject.Find(Panel + "ScoreRewardPanel/rankGrid").transform.GetChild(0);
        Assert.Equal("获得100积分", award.Find("lbl_score").GetComponent<UILabel>().text);
        UICamera.Click(award.Find("btn_get").gameObject);
        Assert.Equal("get_scoreaward", Op());
        EngineLoop.Run(1);
        Assert.Equal("tex_holiday_reward_3", award.Find("btn_get/spr_state").GetComponent<UISprite>().spriteName);
        Assert.Null(GameObject.Find(tower + "wig_tower/icon_canGet"));
        Play.Tap(Panel + "ScoreRewardPanel/Btn_Close");
        EngineLoop.Run(1);

        Assert.Equal("复活", Play.Label(tower + "btn_start/lbl_startlabel"));
        Play.Tap(tower + "btn_start");
        EngineLoop.Run(1);
        Assert.Equal("Spend 60 diamonds to revive and go on?", Play.Label(Alert + "lab_text"));
        Play.Tap(Alert + "btn_submit");
        Assert.Equal("reset_randomscene", Op());
        Assert.Equal(1, ioo.GetBusiness<GameUserBusinessObject>("user").cacheRequestData.isRelive);
        EngineLoop.Run(1);
        Assert.Equal("开始", Play.Label(tower + "btn_start/lbl_startlabel"));

        WinTheStage(tower + "btn_start");
        string score = "UI Root/Camera/uiLayer/fightWinPanel/scoreResult/";
        Assert.Equal("150", Play.Label(score + "lbl_finalScore"));
        Assert.Equal("450", Play.Label(score + "lbl_totalScore"));
        Play.Tap("UI Root/Camera/uiLayer/fightWinPanel/mask");
        EngineLoop.Run(4);
        Assert.Equal("[93ffd8]21", Play.Label(tower + "wig_tower/lbl_nowDifficulty"));

        // At 450 points the claimed award and the locked one (1000) send nothing, nor does the pick-one
        // award (400) before a pick; it is claimed with the reward picked.
        Play.Tap(tower + "wig_tower/btn_scoreAward");
        EngineLoop.Run(1);
        Transform awards = GameObject.Find(Panel + "ScoreRewardPanel/rankGrid").transform;
        object sent = ioo.GetBusiness<GameUserBusinessObject>("user").cacheRequestData;
        string[] answers = { "You have already claimed this reward.", "Pick one of the rewards first.", "Your score is not high enough for this reward yet." };
        for (int i = 0; i < 3; i++)
        {
            UICamera.Click(awards.GetChild(i).Find("btn_get").gameObject);
            EngineLoop.Run(1);
            Assert.Equal(answers[i], Play.Label(Alert + "lab_text"));
            Play.Tap(Alert + "btn_submit");
        }
        Assert.Same(sent, ioo.GetBusiness<GameUserBusinessObject>("user").cacheRequestData);
        UICamera.Click(awards.GetChild(1).Find("goodsGrid/1/img_goods").gameObject);
        Assert.True(awards.GetChild(1).Find("goodsGrid/spr_choose").gameObject.activeSelf);
        UICamera.Click(awards.GetChild(1).Find("btn_get").gameObject);
        Assert.Equal(1, ioo.GetBusiness<GameUserBusinessObject>("user").cacheRequestData.randomSceneAwardIndex);
    }

    // Kind 8: the climber stands before floor 1 with floor 12 reached, so the start button sweeps;
    // both of today's challenges are used, so after the sweep it offers a bought one (Sysconf 49).
    [Fact]
    public void TheClimbListsItsFloorsSweepsBuysAChallengeAndClimbsAFloor()
    {
        OpenActivities();
        OpenChapter("Event: Sky Climb");
        string climb = Panel + "TowerActivity/wig_credit/";
        string floors = climb + "Scroll View/creditgrid";
        Assert.Equal("Floor 1", Play.Label(climb + "lbl_creditfloor"));
        Assert.Equal("Floor 12", Play.Label(climb + "lbl_topfloor"));
        Assert.Equal(6, GameObject.Find(floors).transform.childCount);
        Assert.Equal("credit_img_empty", GameObject.Find(climb + "chancewig/0").GetComponent<UISprite>().spriteName);
        UICamera.Click(GameObject.Find(floors).transform.GetChild(4).Find("btn_awardbox").gameObject);
        Assert.Equal("1", Play.Label(climb + "awardpan/creditawardgrid/1/lbl_goodsNum"));
        Play.Tap(climb + "awardpan/btn_hidecreditaward");
        Assert.Null(GameObject.Find(climb + "awardpan"));
        Play.Tap(Panel + "btn_rule");
        EngineLoop.Run(1);
        Assert.Equal("11+", GameObject.Find(Panel + "RankDetailPanel/detailgrid").transform.GetChild(2).Find("lbl_rankrange").GetComponent<UILabel>().text);
        Play.Tap(Panel + "RankDetailPanel/spr_closedetail");
        Play.Tap(climb + "btn_creditrank");
        EngineLoop.Run(1);
        Assert.Equal("get_ranking", Op());
        Assert.Equal("Ranked by the highest floor reached in the event.", Play.Label("UI Root/Camera/uiLayer/RankPanel/lbl_ranktips"));
        Play.Tap("UI Root/Camera/uiLayer/RankPanel/btn_closeranking");
        EngineLoop.Run(1);

        Assert.Equal("扫荡", Play.Label(Panel + "TowerActivity/btn_start/lbl_startlabel"));
        Play.Tap(Panel + "TowerActivity/btn_start");
        Assert.Equal("mopup_climbtower", Op());
        EngineLoop.Run(1);
        Assert.Equal("Floor 11", Play.Label(climb + "lbl_creditfloor"));
        Play.Tap(Panel + "TowerActivity/btn_start");
        Assert.Equal("50", Play.Label(Panel + "BuyTrain/DiamondCount"));
        Play.Tap(Panel + "BuyTrain/ConfirmBtn");
        Assert.Equal("buy_climbtowercount", Op());
        EngineLoop.Run(1);
        Assert.Equal("credit_img_full", GameObject.Find(climb + "chancewig/0").GetComponent<UISprite>().spriteName);

        WinTheStage(Panel + "TowerActivity/btn_start");
        Assert.Equal("Floor 12", Play.Label(climb + "lbl_creditfloor"));
    }
}
