using System.Threading;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;
using Xunit;

public class StoryTests
{
    const string UI = "UI Root/Camera/uiLayer/";
    const string Chat = "UI Root/Camera/messageLayer/ChatPanel/";
    const string Guide = "UI Root/Camera/alertLayer/UIGuide/";

    // The main task (2) ends on the first stage: its story plays as the battle starts; won, the
    // home screen plays its end, takes the award and accepts the next task (3) with its story and
    // its guide step.
    [Fact]
    public void TheStagesStoryPlaysAtTheBattleStartAndTheWonTaskIsRewardedAndTheNextAccepted()
    {
        FightResultTests.EnterFirstStage();
        Assert.NotNull(GameObject.Find(Chat + "chatBig"));
        Assert.Equal("Commander", Play.Label(Chat + "chatBig/lbl_name"));
        Assert.Equal("Drones hold the road out of the city. Nobody gets through until they are gone.", Play.Label(Chat + "chatBig/lbl_dialogue"));
        // A tap on the mask steps to the next line once the line is typed; after the last it ends.
        Play.Tap(Chat + "chatBig/mask");
        Assert.Equal("Then I clear the road. Stay behind me.", Play.Label(Chat + "chatBig/lbl_dialogue"));
        // Nio's portrait shows once her face has loaded, the face on it.
        EngineLoop.Run(0.5f);
        AssertShows(Chat + "chatBig/ch3image", "exp_nio_png");
        AssertShows(Chat + "chatBig/ch3face", "exp_nio_face_smile_png");
        Play.Tap(Chat + "chatBig/mask");
        Assert.Null(GameObject.Find(Chat + "chatBig"));

        UICamera.Press(GameObject.Find("MainWeapon"), true);
        Assert.True(FightResultTests.RunUntil(() => GameObject.Find(UI + "fightWinPanel") != null, 60));
        EngineLoop.Run(8);
        FightResultTests.Review();
        Play.Tap(UI + "fightWinPanel/mask");
        EngineLoop.Run(3);

        // MainModule takes a tab tap only 400 ms (wall clock) after the last.
        Thread.Sleep(450);
        Play.Tap(UI + "ViewMain/btn_main");
        EngineLoop.Run(2);
        Assert.NotNull(GameObject.Find(Chat + "chatBig"));
        Assert.Equal("The road is open again. Good work out there.", Play.Label(Chat + "chatBig/lbl_dialogue"));
        AssertShows(Chat + "chatBig/ch3image", "exp_nio_png");
        AssertShows(Chat + "chatBig/ch3face", "exp_nio_face_normal_png");
        Play.Tap(Chat + "chatBig/btn_skip");
        EngineLoop.Run(1);
        // The award (500 coins), then the next task's story.
        Assert.Equal("12500", Play.Label(UI + "ViewMain/labCoin"));
        Assert.Equal("Next, the old factory. Something is still running in there.", Play.Label(Chat + "chatBig/lbl_dialogue"));
        Play.Tap(Chat + "chatBig/btn_skip");
        EngineLoop.Run(1);
        ProtoUserTask task = ioo.GetBusiness<TaskBusinessObject>("task").GetMainTask();
        Assert.Equal(3, task.taskID);
        Assert.Equal(ProtoTaskStatus.Received, task.status);

        // The accepted task's guide step points at its target; its tap ends the step.
        Assert.Equal("The old factory waits on the stage map.", Play.Label(Guide + "labChatMessage"));
        Play.Tap(Guide + "touchTargetUI");
        EngineLoop.Run(1);
        Assert.Null(GameObject.Find(Guide.TrimEnd('/')));
    }

    static void AssertShows(string path, string picture)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go.activeInHierarchy);
        Assert.Equal(picture, go.GetComponent<UITexture>().mainTexture.name);
    }
}
