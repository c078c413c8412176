/*
 * Opens the holiday rewards list and checks its seven rows in display order against the two
 * arrays: each row's day label and its status sprite's suffix.
 */
using UnityEngine;
using Xunit;

public class SevenDayAwardTests
{
    [Fact]
    public void TheHolidayListPutsTheClaimableDayFirstAndLocksTheDaysAhead()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btn_holiday");
        EngineLoop.Run(1);
        Transform grid = GameObject.Find("UI Root/Camera/uiLayer/HolidayRewards/holigrid").transform;
        Assert.Equal(7, grid.childCount);
        string[] days = { "登陆第3天", "登陆第4天", "登陆第5天", "登陆第6天", "登陆第7天", "登陆第1天", "登陆第2天" };
        string[] states = { "1", "2", "2", "2", "2", "3", "3" };
        for (int i = 0; i < days.Length; i++)
        {
            Transform row = grid.GetChild(i);
            Assert.Equal(days[i], row.Find("lbl_logindays").GetComponent<UILabel>().text);
            Assert.Equal("tex_holiday_reward_" + states[i], row.Find("spr_logstatus").GetComponent<UISprite>().spriteName);
            // Only the row at index 0 has its claim button active; every other row must have it
            // inactive.
            Assert.Equal(i == 0, row.Find("btn_getlogaward").gameObject.activeSelf);
        }
    }
}
