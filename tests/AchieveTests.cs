/*
 * Each test logs in through Play, taps the award button on the main menu and runs engine frames so
 * the achievement panel can fill in. It then reads labels and objects by their hierarchy paths
 * under Panel. The second test uses the user business object's cacheRequestData, which holds the
 * last request sent, to tell whether a tap sent anything.
 */
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;
using Xunit;

public class AchieveTests
{
    const string Panel = "UI Root/Camera/uiLayer/AchievePanel";

    [Fact]
    public void TheAwardButtonOpensTheDailyQuestsThenTheAchievementsInTheirOrder()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/awardBtn");
        // Runs one frame so the panel can fill in from its data before its labels are checked.
        EngineLoop.Run(1);
        Assert.Equal("40/100", Play.Label(Panel + "/dayrequest/Daypros/lbl_score"));
        Transform quests = GameObject.Find(Panel + "/dayrequest/dailycoursegird").transform;
        Assert.Equal("Daily Battle(2/3)", quests.GetChild(0).Find("lbl_dailyname").GetComponent<UILabel>().text);
        Assert.Equal("Check In(1/1)", quests.GetChild(2).Find("lbl_dailyname").GetComponent<UILabel>().text);
        // The Check In quest is complete (1/1), so its btn_sub button is hidden.
        Assert.False(quests.GetChild(2).Find("btn_sub").gameObject.activeSelf);
        // Its go label sits on the hidden button.
        Assert.DoesNotContain(quests.GetChild(2).GetComponentsInChildren<UILabel>(), label => label.name == "lbl_complete");

        Play.Tap(Panel + "/btn_achievetab");
        Transform rows = GameObject.Find(Panel + "/achrequest/gird_achievegird").transform;
        string[] names = { "First Steps", "Collector", "Friendly" };
        // The expected state label of each row, matched by index with names; row 0 is also
        // expected to show 10/10 below.
        string[] states = { "领取", "未达成", "已达成" };
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal(names[i], rows.GetChild(i).Find("lbl_achname").GetComponent<UILabel>().text);
            Assert.Equal(states[i], rows.GetChild(i).Find("lbl_statelab").GetComponent<UILabel>().text);
        }
        Assert.Equal("10/10", rows.GetChild(0).Find("lbl_ratelab").GetComponent<UILabel>().text);
    }

    [Fact]
    public void AScoreBoxIsClaimedOnlyOnceItsScoreIsReached()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/awardBtn");
        EngineLoop.Run(1);
        // cacheRequestData on this object holds the last request sent, so its op shows whether a
        // tap sent a new one.
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        string bar = Panel + "/dayrequest/Daypros/";
        Play.Tap(bar + "box50");
        // The score is still below 50, so tapping the box sends nothing and op stays at the
        // panel's opening request.
        Assert.Equal("get_user_achievements", user.cacheRequestData.op);
        // The day's quests reach 60 points: the 50 box can be claimed, the 100 box not yet.
        AchievementBusinessObject achievement = (AchievementBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "achievement");
        achievement.RefreshQuestsObject(new ProtoUserQuests { Scores = 60 });
        Play.Tap(bar + "box100");
        // At 60 points the 100 box is still out of reach, so this tap also sends nothing.
        Assert.Equal("get_user_achievements", user.cacheRequestData.op);
        Play.Tap(bar + "box50");
        // One frame for the reward reply, which is expected to mark the 50 box with spr_got.
        EngineLoop.Run(1);
        Assert.Equal("get_questreward", user.cacheRequestData.op);
        // The claim request carries the box's threshold as its questScore.
        Assert.Equal(50, user.cacheRequestData.questScore);
        Assert.NotNull(GameObject.Find(bar + "box50/spr_got"));
        Assert.Null(GameObject.Find(bar + "box100/spr_got"));
    }
}

