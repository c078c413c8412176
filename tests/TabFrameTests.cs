/*
 * Checks that each bottom tab of the main view switches GameState.currentScene to its module and
 * moves the spr_select mark onto itself. The tabs and modules arrays are paired by index, so both
 * must keep the same order. Every switch away from home hides the left menu. A final tap on
 * btn_main brings home and the menu back.
 */
using System.Threading;
using UnityEngine;
using Xunit;

public class TabFrameTests
{
    const string Main = "UI Root/Camera/uiLayer/ViewMain/";

    [Fact]
    public void EachTabSelectsItselfAndSwitchesTheModule()
    {
        Play.LogIn();
        string[] tabs = { "strike", "armgrils", "equi", "dev", "friend" };
        ModuleConst[] modules = { ModuleConst.MODULE_STRIKE, ModuleConst.MODULE_MAINGIRLS, ModuleConst.MODULE_WAREHOUSE, ModuleConst.MODULE_DEVELOP, ModuleConst.MODULE_FRIEND };
        for (int i = 0; i < tabs.Length; i++)
        {
            // The frame ignores tab taps closer than 400 ms of wall-clock time.
            Thread.Sleep(450);
            Play.Tap(Main + "btn_" + tabs[i]);
            EngineLoop.Run(1);
            Assert.Equal(modules[i], GameState.currentScene);
            Assert.NotNull(GameObject.Find(Main + "btn_" + tabs[i] + "/spr_select"));
            Assert.Null(GameObject.Find(Main + "btn_main/spr_select"));
            // The left main menu exists only on the home module.
            Assert.Null(GameObject.Find("UI Root/Camera/uiLayer/MainMenuLeft"));
        }
        // The same 400 ms gap is needed before the last tap, or btn_main would be ignored.
        Thread.Sleep(450);
        Play.Tap(Main + "btn_main");
        EngineLoop.Run(1);
        Assert.Equal(ModuleConst.MODULE_HOME, GameState.currentScene);
        Assert.NotNull(GameObject.Find(Main + "btn_main/spr_select"));
        Assert.NotNull(GameObject.Find("UI Root/Camera/uiLayer/MainMenuLeft/uigrid"));
    }
}
