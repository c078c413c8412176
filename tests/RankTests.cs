/*
 * Logs in, opens the rank panel from the left menu and checks its tips line. It then walks the
 * cell grid, expecting names and ranks to match the arrays index by index. The first row should
 * have the gold background and the player's row, last, the player's own background.
 */
using UnityEngine;
using Xunit;

public class RankTests
{
    [Fact]
    public void TheRankButtonListsTheBoardInItsOrderWithThePlayersRowLast()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btn_rank");
        EngineLoop.Run(1);
        Assert.Equal("Ranked by battle power, refreshed hourly.", Play.Label("UI Root/Camera/uiLayer/RankPanel/lbl_ranktips"));
        Transform cells = GameObject.Find("UI Root/Camera/uiLayer/RankPanel/rankcellgrid").transform;
        string[] names = { "Alice", "Bob", "Carol", "Dave", "Tester" };
        string[] ranks = { "1", "2", "3", "4", "12" };
        // The counts are compared first, so a missing or extra row fails here instead of at
        // GetChild.
        Assert.Equal(names.Length, cells.childCount);
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal(names[i], cells.GetChild(i).Find("lbl_username1").GetComponent<UILabel>().text);
            Assert.Equal(ranks[i], cells.GetChild(i).Find("lbl_rank").GetComponent<UILabel>().text);
        }
        Assert.Equal("rank_img_cellbggold", cells.GetChild(0).GetComponent<UISprite>().spriteName);
        Assert.Equal("rank_img_cellbgmine", cells.GetChild(4).GetComponent<UISprite>().spriteName);
    }
}
