/*
 * Plays stages of the Supply Run event, each of which must start under its own mission class, and
 * checks how each is won or lost. Survival is won by outlasting the clock, reach by walking far
 * enough, timed waves by the clock running out, and the double-dragon stage by downing both
 * drones. The helpers open a stage through DefenceTests and read the HUD and result panels.
 * FightResultTests.RunUntil runs game time until a condition holds within the given seconds.
 */
using UnityEngine;
using Xunit;

// The Supply Run event's stages 2-5, each fought under the mission of its battle type.
public class MissionTests
{
    const string UI = DefenceTests.UI;
    const string Hud = "BattleUI(Clone)/Camera/";

    /// <summary>
    /// Clicks the subchapter at index in the activity panel and gives the stage three seconds to
    /// load. Then it attacks, and fails the test unless the started mission's class name is the
    /// expected one.
    /// </summary>
    static scene.sceneMissions.SceneMission StartEventStage(int index, string mission)
    {
        DefenceTests.OpenActivity("Event: Supply Run");
        UICamera.Click(GameObject.Find(UI + "ActivityPanel/subChapterGrid").transform.GetChild(index).gameObject);
        EngineLoop.Run(3);
        scene.sceneMissions.SceneMission started = DefenceTests.Attack();
        Assert.Equal(mission, started.GetType().Name);
        return started;
    }

    /// <summary>
    /// Holds the main weapon's button down with true and lets it go with false.
    /// </summary>
    static void Fire(bool down)
    {
        UICamera.Press(GameObject.Find("MainWeapon"), down);
    }

    // The HUD's count-down, m:ss, in seconds.
    static int CountDown()
    {
        string[] time = Play.Label(Hud + "AnchorTop/TimeCountBar/countdownText").Split(':');
        // For example "1:05" splits into 1 and 5, giving 65.
        return int.Parse(time[0]) * 60 + int.Parse(time[1]);
    }

    /// <summary>
    /// True once the named panel exists under the UI layer within the given seconds of game time.
    /// </summary>
    static bool Shown(string panel, float seconds)
    {
        return FightResultTests.RunUntil(() => GameObject.Find(UI + panel) != null, seconds);
    }

    [Fact]
    public void SurvivalIsNotWonByKillingButByOutlastingTheTime()
    {
        scene.sceneMissions.SceneMission mission = StartEventStage(1, "MissionSurvival");
        Fire(true);
        Assert.True(FightResultTests.RunUntil(() => mission.enemyManager.deadEnemyNum == 1, 15));
        Fire(false);
        EngineLoop.Run(1);
        Assert.False(mission.IsOver);
        Assert.True(Shown("fightWinPanel", 25));
    }

    [Fact]
    public void ReachIsWonByWalkingToTheReachDistance()
    {
        StartEventStage(2, "MIssionReach");
        Combatant girl = BattleTests.Field.ActiveCombant;
        // Pushing the joystick right walks the active girl along x until she is at 12 or beyond.
        GameObject.Find("BattleUI(Clone)").GetComponent<EasyJoystick>().JoystickTouch = new Vector2(1, 0);
        Assert.True(Shown("fightWinPanel", 30));
        Assert.True(girl.GetPosition().x >= 12);
        // The drone far down the road is still up: reaching, not killing, won.
        Assert.Equal(0, BattleTests.Field.GetComponent<scene.sceneMissions.SceneMission>().enemyManager.deadEnemyNum);
    }

    [Fact]
    public void ReachIsLostWhenTheTimeRunsOutShortOfIt()
    {
        StartEventStage(2, "MIssionReach");
        Assert.True(Shown("fightFailPanel", 45));
        Assert.False(BattleTests.Field.ActiveCombant.roleProxy.isDead);
    }

    [Fact]
    public void TimedWavesGainTimeAndLevelEachWaveAndTheTimeOutStillEndsAsAWin()
    {
        scene.sceneMissions.SceneMission mission = StartEventStage(3, "MissionActivitySurvival");
        float start = Time.time;
        Fire(true);
        // The second wave's drone comes once the first is down: 10 s more on the 10 s clock, and a level up.
        Assert.True(FightResultTests.RunUntil(() => BattleTests.Field.MonsterHash.ContainsKey(20001), 9));
        Fire(false);
        // The expected reading is 20 s less the game time since start, with one second of slack
        // each way: 4 s in allows 15 to 17.
        Assert.InRange(CountDown(), 19 - (Time.time - start), 21 - (Time.time - start));
        Assert.Equal(2, BattleTests.Field.MonsterHash[20001].info.level);
        EngineLoop.Run(1);
        Assert.Equal("WAVE 2/2", Play.Label(Hud + "AnchorTop/WaveBar/waveText"));

        // Time out with the second wave up: an end, not a loss; the first wave's award (500 of 1000).
        Assert.True(Shown("fightWinPanel", 25));
        EngineLoop.Run(3);
        Assert.Equal("text_end_battle", GameObject.Find(UI + "fightWinPanel/spr_Title").GetComponent<UISprite>().spriteName);
        Assert.Equal("150", Play.Label(UI + "fightWinPanel/lbl_gold"));
    }

    [Fact]
    public void TheDoubleDragonStageIsWonWhenBothDronesAreDown()
    {
        scene.sceneMissions.SceneMission mission = StartEventStage(4, "MissionActivityDoubleDragon");
        Fire(true);
        Assert.True(FightResultTests.RunUntil(() => mission.enemyManager.deadEnemyNum == 1, 30));
        // Half a second after the first drone falls, the stage must still be running; only the
        // second drone's fall ends it.
        EngineLoop.Run(0.5f);
        Assert.False(mission.IsOver);
        Assert.True(Shown("fightWinPanel", 30));
        Assert.Equal(2, mission.enemyManager.deadEnemyNum);
    }
}
