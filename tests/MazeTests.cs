using UnityEngine;
using Xunit;

public class MazeTests
{
    const string Panel = "UI Root/Camera/uiLayer/ActivityPanel/";
    const string Detail = Panel + "TowerActivity/";
    const string Maze = Detail + "wig_maze/";
    const string Alert = "UI Root/Camera/alertLayer/Alert/";

    // Activity 6 opens chapter 7001, the maze (kind 7).
    static void OpenMaze()
    {
        ActivityTests.OpenActivities();
        ActivityTests.OpenChapter("Event: Cat-Ear Maze");
    }

    /// <summary>
    /// Reads the sprite drawn for the grid cell named by its position; the sprite name is how a
    /// cell's kind (trap, guard, box) and its revealed or cleared state are told apart.
    /// </summary>
    static string Cell(int position)
    {
        return GameObject.Find(Maze + "mazegrid/" + position + "/spr_maze").GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void TheMazeShowsItsFloorAndACellSpendsAStepOrStartsItsBattle()
    {
        OpenMaze();
        // The user business object keeps the last request sent in cacheRequestData, so comparing
        // its op after a tap shows whether that tap sent anything.
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        // Floor 1 of the maze table, its awards, and the player's cells: the trap, the guard and a hidden box.
        Assert.Equal("Maze Floor 1", Play.Label(Detail + "lbl_tower_title"));
        Assert.Equal(2, GameObject.Find(Detail + "goodsGrid").transform.childCount);
        Assert.Equal("120", Play.Label(Maze + "lbl_mazescorenum"));
        Assert.Equal("2", Play.Label(Maze + "lbl_mazestepnum"));
        Assert.Equal("maze_img_trap", Cell(1));
        Assert.Equal("maze_img_fight", Cell(5));
        Assert.Equal("maze_img_random", Cell(6));

        // The trap (event type 6) shows its steps; the reply moves the player there and opens cell 2.
        Play.Tap(Maze + "mazegrid/1");
        Play.Tap(Detail + "btn_start");
        Assert.Equal("invoke_event", user.cacheRequestData.op);
        Assert.Equal(1, user.cacheRequestData.index);
        // The reply is applied only once the engine runs a frame, so the labels and cells are read
        // after Run(1), not right after the tap.
        EngineLoop.Run(1);
        Assert.Equal("触发事件，步数 -1", Play.Label("UI Root/Camera/uiLayer/FloatPanel/Content"));
        Assert.Equal("0", Play.Label(Maze + "lbl_mazestepnum"));
        Assert.Equal("125", Play.Label(Maze + "lbl_mazescorenum"));
        Assert.Equal("maze_img_black_60", Cell(1));
        Assert.Equal("maze_img_box", Cell(2));

        // No steps left: the start alerts and sends nothing.
        Play.Tap(Detail + "btn_start");
        Assert.Equal("No steps left. Buy more steps first.", Play.Label(Alert + "lab_text"));
        // Still the op of the trap's earlier request, which shows the refused start sent no new
        // one.
        Assert.Equal("invoke_event", user.cacheRequestData.op);
        Play.Tap(Alert + "btn_submit");
        // Steps cost 20 diamonds, doubled for each bought today (count 980).
        Play.Tap(Maze + "btn_buystep");
        Assert.Equal("Spend 20 diamonds on more steps?", Play.Label(Alert + "lab_text"));
        Play.Tap(Alert + "btn_submit");
        // The buy request goes out on the alert's submit; the step count shows 5 only after its
        // reply has been handled.
        EngineLoop.Run(1);
        Assert.Equal("buy_step", user.cacheRequestData.op);
        Assert.Equal("5", Play.Label(Maze + "lbl_mazestepnum"));
        Play.Tap(Maze + "btn_buystep");
        // One step buy was made, so the price of 20 is doubled once to 40; cancelling sends
        // nothing and leaves the count at 5.
        Assert.Equal("Spend 40 diamonds on more steps?", Play.Label(Alert + "lab_text"));
        Play.Tap(Alert + "btn_cancel");

        // The guard (event type 2) starts its stage's battle: the ready screen of scene 700101.
        Play.Tap(Maze + "mazegrid/5");
        Play.Tap(Detail + "btn_start");
        // Two frames are run so the guard's request can be answered and the battle's ready screen
        // opened; the scene drop business then holds the stage's scene and level.
        EngineLoop.Run(2);
        SceneDropBusinessObject drop = (SceneDropBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "sceneDrop");
        Assert.Equal(700101, drop.sceneID);
        Assert.Equal(17001, drop.currentLevelID);
        Assert.NotNull(GameObject.Find("UI Root/Camera/uiLayer/readyPanel/btn_goAttack"));
    }

    [Fact]
    public void TheScoreShopListsTheIntegralStoreAndBuysWithMazePoints()
    {
        OpenMaze();
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        const string Grid = "UI Root/Camera/uiLayer/TimeShop/Grid/";
        Play.Tap(Maze + "btn_paymazescore");
        EngineLoop.Run(1);
        Assert.Equal(2, user.TimeShopEnter);
        Assert.Equal("Energy Drink", Play.Label(Grid + "item1/lbl_name"));
        Assert.Equal("2", Play.Label(Grid + "item1/lbl_goodsNum"));
        Assert.Equal("3/5", Play.Label(Grid + "item1/lbl_remain"));
        Assert.Equal("0/1", Play.Label(Grid + "item2/lbl_remain"));
        Assert.NotNull(GameObject.Find(Grid + "item2/spr_soldout"));
        // A sold-out offer sends nothing; an open one buys from the integral store.
        Play.Tap(Grid + "item2");
        // A sold-out offer sends nothing, so the cached op is still the one sent when the shop
        // opened.
        Assert.Equal("get_integralstores", user.cacheRequestData.op);
        Play.Tap(Grid + "item1");
        Assert.Equal("buy_integralstores", user.cacheRequestData.op);
        Assert.Equal(1, user.cacheRequestData.itemID);
        EngineLoop.Run(1);
        // After a frame the reply lowers the offer's remaining count from 3 to 2 and the maze
        // score from 120 to 75.
        Assert.Equal("2/5", Play.Label(Grid + "item1/lbl_remain"));
        Assert.Equal("75", Play.Label(Maze + "lbl_mazescorenum"));
    }
}
