using UnityEngine;
using Xunit;

public class ReadyFightTests
{
    const string UI = "UI Root/Camera/uiLayer/";
    const string Brief = UI + "BriefReport/";
    const string Ready = UI + "readyPanel/";

    // Stage 101 of chapter 1, the first marker on the map.
    static void OpenBriefingOfFirstStage()
    {
        Play.LogIn();
        Play.Tap(UI + "ViewMain/btn_strike");
        EngineLoop.Run(2);
        UICamera.Click(GameObject.Find(UI + "StrikeLevelSelected_Test/moveBgContainer").transform.GetChild(0).Find("headerIcon").gameObject);
        EngineLoop.Run(1);
    }

    [Fact]
    public void AStageLeadsThroughTheBriefingAndTheReadyScreenToTheBattleStart()
    {
        OpenBriefingOfFirstStage();
        Assert.Equal("Abandoned Road", Play.Label(Brief + "TxtMission"));
        Assert.Equal("难度:1", Play.Label(Brief + "LevelLabels/0"));
        Assert.Equal("难度:5", Play.Label(Brief + "LevelLabels/2"));
        Assert.Equal("6", Play.Label(Brief + "PowerTxts/0"));
        // Three difficulties and one drop: the fourth button and the other drop slots stay hidden.
        Assert.Null(GameObject.Find(Brief + "BtnLevels/3"));
        Assert.Null(GameObject.Find(Brief + "DropContainers/1"));

        Play.Tap(Brief + "BtnLevels/0");
        EngineLoop.Run(2);
        Assert.Equal("Nio", Play.Label(Ready + "lbl_grilName"));
        Assert.Equal("Alice", Play.Label(Ready + "lbl_friendName"));
        // Nio's totals, as she fights (1800 hp on the battle's bar); the stage can't be swept.
        Assert.Equal("1800", Play.Label(Ready + "lbl_hp"));
        Assert.Equal("510", Play.Label(Ready + "lbl_attack"));
        Assert.Null(GameObject.Find(Ready + "btn_rePress"));
        // No supporter piece is being bought, no second girl fights, and no tap is blocked.
        Assert.Null(GameObject.Find(Ready + "BuySupportPanel"));
        Assert.Null(GameObject.Find(Ready + "btn_buyOk"));
        Assert.Null(GameObject.Find(Ready + "lbl_grilName2"));
        Assert.Null(GameObject.Find(Ready + "Mask"));
        // The stage's two goals and their award; the labels of goals it lacks stay hidden.
        Assert.Equal("◆Take no more than 300 damage", Play.Label(Ready + "lbl_task2"));
        Assert.Null(GameObject.Find(Ready + "lbl_task3"));
        Assert.Equal("1", Play.Label(Ready + "goodsItem/lbl_goodsNum"));

        // The replies of set_girlstatues, set_employfriend and start_battle each raise their notify.
        int answered = 0;
        CommandChannel channel = ioo.gameManager.channel;
        CommandChannel.CommandHandler count = values => { answered++; return null; };
        channel.AddDataListener("setGirlNotify", count);
        channel.AddDataListener("setEmployNotify", count);
        channel.AddDataListener("startBattleNotify", count);
        Play.Tap(Ready + "btn_goAttack");
        EngineLoop.Run(2);
        Assert.Equal(3, answered);
        // One second after start_battle the ready screen and the hall's bar are gone for the battle.
        Assert.Null(GameObject.Find(UI + "readyPanel"));
        Assert.Null(GameObject.Find(UI + "ViewMain"));
    }

    [Fact]
    public void ADifficultyCostingMoreEnergyThanThePlayerHasOpensTheEnergyScreen()
    {
        OpenBriefingOfFirstStage();
        // The third difficulty costs 80; the player has 60.
        Play.Tap(Brief + "BtnLevels/2");
        EngineLoop.Run(1);
        Assert.NotNull(GameObject.Find(UI + "BuyEnergy"));
        Assert.Null(GameObject.Find(UI + "readyPanel"));
        // Bought up to 120, the same difficulty leads on to the ready screen, with the helpers
        // fetched as the buy's reply keeps the player past the story's start.
        Play.Tap(UI + "BuyEnergy/btnBuy");
        EngineLoop.Run(1);
        Play.Tap(Brief + "BtnLevels/2");
        EngineLoop.Run(2);
        Assert.Equal("Alice", Play.Label(Ready + "lbl_friendName"));
    }
}
