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
        Play.Tap(UI + "ViewMain/btn_strike");
        EngineLoop.Run(2);
        UICamera.Click(GameObject.Find(UI + "StrikeLevelSelected_Test/moveBgContainer").transform.GetChild(0).Find("headerIcon").gameObject);
        EngineLoop.Run(1);
        Play.Tap(UI + "BriefReport/BtnLevels/0");
        EngineLoop.Run(2);
        Play.Tap(UI + "readyPanel/btn_goAttack");
        Assert.True(RunUntil(() => GameObject.Find("BattleField") != null && GameObject.Find("BattleField").GetComponent<scene.sceneMissions.SceneMission>().IsRunning, 30));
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
        // The girl's and the team's bars fill, then the drops come one by one.
        EngineLoop.Run(8);
        Assert.Equal("300", Play.Label(Win + "lbl_gold"));
        Assert.Equal("60", Play.Label(Win + "lbl_exp"));
        Assert.Equal("60/500", Play.Label(Win + "lbl_expNow"));
        Assert.Equal("2", Play.Label(Win + "goodsGrid/goodsItem/lbl_goodsNum"));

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
}
