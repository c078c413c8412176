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
        EngineLoop.Run(1);
        Assert.Equal("40/100", Play.Label(Panel + "/dayrequest/Daypros/lbl_score"));
        Transform quests = GameObject.Find(Panel + "/dayrequest/dailycoursegird").transform;
        Assert.Equal("Daily Battle(2/3)", quests.GetChild(0).Find("lbl_dailyname").GetComponent<UILabel>().text);
        Assert.Equal("Check In(1/1)", quests.GetChild(2).Find("lbl_dailyname").GetComponent<UILabel>().text);
        Assert.False(quests.GetChild(2).Find("btn_sub").gameObject.activeSelf);

        Play.Tap(Panel + "/btn_achievetab");
        Transform rows = GameObject.Find(Panel + "/achrequest/gird_achievegird").transform;
        string[] names = { "First Steps", "Collector", "Friendly" };
        string[] states = { "领取", "未达成", "已达成" };
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal(names[i], rows.GetChild(i).Find("lbl_achname").GetComponent<UILabel>().text);
            Assert.Equal(states[i], rows.GetChild(i).Find("lbl_statelab").GetComponent<UILabel>().text);
        }
        Assert.Equal("10/10", rows.GetChild(0).Find("lbl_ratelab").GetComponent<UILabel>().text);
    }
}
