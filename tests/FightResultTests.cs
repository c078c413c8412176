using System;
using UnityEngine;
using Xunit;

public class FightResultTests
{
    const string UI = "UI Root/Camera/uiLayer/";
    const string Win = UI + "fightWinPanel/";

    // From the hall: the stage map, the first stage's briefing, its first difficulty and the ready
    // screen's attack; the battle is on once its mission runs (the start sign has shown).
    internal static void EnterFirstStage()
    {
        Play.LogIn();
        StartFirstStage();
    }

    internal static void StartFirstStage()
    {
        OpenFirstStagesReadyScreen();
        Play.Tap(UI + "readyPanel/btn_goAttack");
        Assert.True(RunUntil(() => GameObject.Find("BattleField") != null && GameObject.Find("BattleField").GetComponent<scene.sceneMissions.SceneMission>().IsRunning, 30));
    }

    internal static void OpenFirstStagesReadyScreen()
    {
        Play.Tap(UI + "ViewMain/btn_strike");
        EngineLoop.Run(2);
        UICamera.Click(GameObject.Find(UI + "StrikeLevelSelected_Test/moveBgContainer").transform.GetChild(0).Find("headerIcon").gameObject);
        EngineLoop.Run(1);
        Play.Tap(UI + "BriefReport/BtnLevels/0");
        EngineLoop.Run(2);
    }

    internal static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.5f)
        {
            EngineLoop.Run(0.5f);
        }
        return done();
    }

    [Fact]
    public void AWonBattleShowsTheDropsOfTheReplyAndGoesBackToTheStageMapWithItsStars()
    {
        EnterFirstStage();
        UICamera.Press(GameObject.Find("MainWeapon"), true);
        Assert.True(RunUntil(() => GameObject.Find(UI + "fightWinPanel") != null, 60));
        // The girl's and the team's bars fill, then the drops come one by one; only then the tap
        // sign shows. The girl gained no level: no level-up effect.
        Assert.Null(GameObject.Find(Win + "continu_ef"));
        EngineLoop.Run(8);
        Assert.NotNull(GameObject.Find(Win + "continu_ef"));
        Assert.Null(GameObject.Find(Win + "LevelUpEffect"));
        Assert.Null(GameObject.Find(Win + "lvlupText"));
        Assert.Equal("300", Play.Label(Win + "lbl_gold"));
        Assert.Equal("60", Play.Label(Win + "lbl_exp"));
        Assert.Equal("60/500", Play.Label(Win + "lbl_expNow"));
        Assert.Equal("2", Play.Label(Win + "goodsGrid/goodsItem/lbl_goodsNum"));
        Assert.Null(GameObject.Find(Win + "spr_star"));

        // Stage 101 easy's goals, won in seconds and unhurt: both ticked, the gold star, the award got.
        Review();
        Assert.Equal("Win within 60 seconds", Play.Label(Win + "lbl_work1"));
        Assert.Equal("icon_hook_right", Sprite(Win + "spr_check1"));
        Assert.Equal("icon_hook_right", Sprite(Win + "spr_check2"));
        Assert.Equal("icon_star_gold", Sprite(Win + "spr_star"));
        Assert.NotNull(GameObject.Find(Win + "spr_get"));
        Play.Tap(Win + "mask");
        EngineLoop.Run(3);
        Assert.Null(GameObject.Find(UI + "fightWinPanel"));
        Assert.Null(GameObject.Find("BattleField"));
        // The reply's stars: the first difficulty now gold, one gold and one silver star in all.
        Assert.Equal("1", Play.Label(UI + "ChapterInfo/lbl_goldnum"));
        Assert.Equal("1", Play.Label(UI + "ChapterInfo/lbl_silvernum"));
        Transform stage = GameObject.Find(UI + "StrikeLevelSelected_Test/moveBgContainer").transform.GetChild(0);
        Assert.Equal("checkpoint_sta2", stage.Find("star1").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void AWinThatLiftsTheTeamsLevelShowsTheRankUp()
    {
        EnterFirstStage();
        // A player a level lower: the reply's level 5 is a new one, and the team's bar fills to it.
        ((GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user")).gameUserProto.level = 4;
        UICamera.Press(GameObject.Find("MainWeapon"), true);
        Assert.True(RunUntil(() => GameObject.Find(UI + "fightWinPanel") != null, 60));
        EngineLoop.Run(4);
        Assert.Equal("4", Play.Label(Win + "RankLevelUp/lab_Top_preNumber"));
        Assert.Equal("5", Play.Label(Win + "RankLevelUp/lab_Top_aftNumber"));
    }

    static string Sprite(string path)
    {
        return GameObject.Find(path).GetComponent<UISprite>().spriteName;
    }

    // After the bars and drops, the mask leads to the goal review of a stage that has goals.
    internal static void Review()
    {
        Play.Tap(Win + "mask");
        EngineLoop.Run(4);
    }

    [Fact]
    public void AWinThatMissesAGoalCrossesItAndGetsTheSilverStar()
    {
        EnterFirstStage();
        // The girl lets the drone strike her past the 300 damage, then wins well within 60 s.
        Assert.True(RunUntil(() => BattleTests.Field.Statistics.BeDamage > 300, 20));
        UICamera.Press(GameObject.Find("MainWeapon"), true);
        Assert.True(RunUntil(() => GameObject.Find(UI + "fightWinPanel") != null, 60));
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        Assert.Equal("battle_balance", user.cacheRequestData.op);
        Assert.Equal(1, user.cacheRequestData.star);
        EngineLoop.Run(8);
        Review();
        Assert.Equal("Take no more than 300 damage", Play.Label(Win + "lbl_work2"));
        Assert.Equal("icon_hook_right", Sprite(Win + "spr_check1"));
        Assert.Equal("icon_wrong_wrong", Sprite(Win + "spr_check2"));
        Assert.Equal("icon_star_silver", Sprite(Win + "spr_star"));
        Assert.Null(GameObject.Find(Win + "spr_get"));
    }

    [Fact]
    public void ASecondBattleInOneSessionRunsToItsWinScreen()
    {
        // The second battle's girl is the first's body, back from the pool.
        EnterFirstStage();
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        for (int battle = 1; battle <= 2; battle++)
        {
            if (battle == 2)
            {
                UICamera.Click(GameObject.Find(UI + "StrikeLevelSelected_Test/moveBgContainer").transform.GetChild(0).Find("headerIcon").gameObject);
                EngineLoop.Run(1);
                Play.Tap(UI + "BriefReport/BtnLevels/0");
                EngineLoop.Run(2);
                Play.Tap(UI + "readyPanel/btn_goAttack");
                Assert.True(RunUntil(() => GameObject.Find("BattleField") != null && GameObject.Find("BattleField").GetComponent<scene.sceneMissions.SceneMission>().IsRunning, 30));
            }
            user.cacheRequestData = null;
            UICamera.Press(GameObject.Find("MainWeapon"), true);
            Assert.True(RunUntil(() => GameObject.Find(UI + "fightWinPanel") != null, 60));
            Assert.Equal("battle_balance", user.cacheRequestData.op);
            EngineLoop.Run(8);
            Review();
            Play.Tap(Win + "mask");
            EngineLoop.Run(3);
            Assert.Null(GameObject.Find("BattleField"));
        }
    }
}
