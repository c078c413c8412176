/*
 * Enters the first stage and checks the pause panel. While paused, the battle countdown stays
 * fixed; going on lets it run again and closes the panel. Quitting after the confirm shows the
 * fail screen, then returns to the chapter map with no battlefield left.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
    const string UI = "UI Root/Camera/uiLayer/";

    static string CountDown()
    {
        return GameObject.Find("countdownText").GetComponent<UILabel>().text;
    }

    static void PressPause()
    {
        // A press and a release together make one tap on the pause pad; one second of game time
        // then lets the pause panel open.
        UICamera.Press(GameObject.Find("PADpause"), true);
        UICamera.Press(GameObject.Find("PADpause"), false);
        EngineLoop.Run(1);
    }

    // The pause panel's button: shown, though PauseMono hides the rows of the goals a stage lacks.
    static GameObject PauseButton(string name)
    {
        return GameObject.Find(UI + "pausePanel/" + name);
    }

    [Fact]
    public void PauseStopsTheBattlesClockAndGoingOnRunsItAgain()
    {
        FightResultTests.EnterFirstStage();
        EngineLoop.Run(1);
        PressPause();
        string paused = CountDown();
        EngineLoop.Run(3);
        Assert.Equal(paused, CountDown());

        UICamera.Click(PauseButton("btn_goon"));
        EngineLoop.Run(3);
        Assert.NotEqual(paused, CountDown());
        // The panel is looked up through the layer's transform rather than GameObject.Find, so
        // this fails if it is merely hidden: it must be gone.
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer").transform.Find("pausePanel"));
    }

    [Fact]
    public void QuittingFromThePauseShowsTheFailScreenThenTheStageMap()
    {
        FightResultTests.EnterFirstStage();
        PressPause();
        UICamera.Click(PauseButton("btn_quite"));
        EngineLoop.Run(1);
        Assert.Equal("Give up this battle?", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
        Play.Tap("UI Root/Camera/alertLayer/Alert/btn_submit");
        EngineLoop.Run(2);
        Assert.NotNull(GameObject.Find(UI + "fightFailPanel"));
        Play.Tap(UI + "fightFailPanel/btn_quit");
        EngineLoop.Run(3);
        Assert.Null(GameObject.Find(UI + "fightFailPanel"));
        Assert.Null(GameObject.Find("BattleField"));
        Assert.Equal("CHAPTER:1", Play.Label(UI + "ChapterInfo/labChapterIndex"));
    }
}
