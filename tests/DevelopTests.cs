/*
 * Checks one development run from the hall. Before the run, the standard card shows its name and a
 * cost of 30, and neither effect object exists. After its develop button, the item got is named in
 * both the pick-up view and the weapon name label, with no rank-up part shown.
 */
using UnityEngine;
using Xunit;

public class DevelopTests
{
    [Fact]
    public void ADevelopmentShowsTheNewItemOfTheReply()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_dev");
        EngineLoop.Run(2);
        string card = "UI Root/Camera/uiLayer/dev/Menu/Cards/Wrap/TempDev/";
        Assert.Equal("Standard Development", Play.Label(card + "name"));
        Assert.Equal("30", Play.Label(card + "cost/lbl_cost"));
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/dev/thunder_cylinder/cylinder"));
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/dev/LightStar"));
        Play.Tap(card + "btnDev");
        EngineLoop.Run(3);
        Assert.Equal("Plasma Cannon", Play.Label("UI Root/Camera/uiLayer/dev/getSingleItem/items/item/name"));
        Assert.Equal("Plasma Cannon", Play.Label("UI Root/Camera/uiLayer/BreakThough/lab_Weapon_NameInfo"));
        // A new item shows no rank-up part.
        Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/BreakThough/Container"));
        Assert.Null(GameObject.Find("lab_Info_TopLab"));
    }
}
