using RalriBex.ArmorGirl.Protocol;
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
        Assert.Equal("Alice", Play.Label(Ready + "spr_middleDown/lbl_friendName"));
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
        Assert.Equal("Alice", Play.Label(Ready + "spr_middleDown/lbl_friendName"));
    }

    internal static string Girl(int id, int status, int outfit, int addons)
    {
        return "{\"girlID\": " + id + ", \"status\": " + status + ", \"level\": 5, \"num\": 1, \"weapon1\": 10000001, \"outfit\": " + outfit + ", \"addons\": " + addons
            + ", \"weaponInfo1\": {\"itemID\": 10000001, \"stackNum\": 1}, \"outfitInfo\": {\"itemID\": " + outfit + ", \"stackNum\": 1}, \"addonsInfo\": {\"itemID\": " + addons + ", \"stackNum\": 1}}";
    }

    // Twin Strike, the Supply Run's fifth stage, is fought by two girls: Nio, and Bella saved as the second
    // fighter, whose card opens the equip setting for the second slot, where Cora is picked in her place.
    [Fact]
    public void TwinStrikeIsFoughtByTwoGirlsWhoSwapOnTheHudsButton()
    {
        string girls = Girl(1, 1, 20000001, 30000001) + ", " + Girl(2, 2, 20000301, 30000101) + ", " + Girl(3, 0, 20000401, 30000201);
        string items = "";
        foreach (int item in new[] { 10000001, 20000001, 30000001, 20000301, 30000101, 20000401, 30000201 })
            items += (items.Length > 0 ? ", " : "") + "{\"itemID\": " + item + ", \"stackNum\": 1}";
        System.Diagnostics.Process server = Play.LogInWith("{\"player\": {\"girls\": [" + girls + "], \"items\": [" + items + "]}}");
        try
        {
            ActivityTests.OpenActivities(true);
            ActivityTests.OpenChapter("Event: Supply Run");
            UICamera.Click(GameObject.Find(UI + "ActivityPanel/subChapterGrid").transform.GetChild(4).gameObject);
            EngineLoop.Run(3);
            Assert.Equal("Bella", Play.Label(Ready + "spr_leftDown2/lbl_grilName2"));
            Assert.Null(GameObject.Find(Ready + "spr_middleDown"));
            // The tab frame takes a module change 400 ms (wall clock) after the last one.
            System.Threading.Thread.Sleep(450);
            Play.Tap(Ready + "spr_leftDown2");
            EngineLoop.Run(3);
            Assert.Equal("AG02-Bella", Play.Label(UI + "UIEquipSetting/GirlNameLabel"));
            UICamera.Click(GameObject.Find(UI + "UIEquipSetting/agScrollView/AGIconGrid").transform.GetChild(2).gameObject);
            EngineLoop.Run(2);
            System.Threading.Thread.Sleep(450);
            Play.Tap(UI + "UIEquipSetting/fightView/btn_BackToFightView");
            EngineLoop.Run(3);
            Assert.Equal("Cora", Play.Label(Ready + "spr_leftDown2/lbl_grilName2"));
            Assert.Equal("Nio", Play.Label(Ready + "lbl_grilName"));

            GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
            // The request the ready screen sends once the supporter is set: set_girlstatues with Nio and Cora.
            RequestDataPack sent = null;
            ioo.gameManager.channel.AddDataListener("set_support_notify", values => { sent = user.cacheRequestData; return null; });
            DefenceTests.Attack();
            Assert.Equal("set_girlstatues", sent.op);
            Assert.Equal(new[] { 1, 3 }, new[] { sent.girlID, sent.secondGirlId });
            SpriteManager field = BattleTests.Field;
            Assert.Equal(2, field.PlayerCombatants.Count);
            Assert.NotNull(GameObject.Find("BattleField/girl 1/AG01_body"));
            // The HUD's Employ button swaps: Cora takes Nio's place, and the button hides for its cooldown.
            UICamera.Press(GameObject.Find("Employ"), true);
            EngineLoop.Run(1);
            Assert.Equal(3, field.ActiveCombant.info.roleID);
            Assert.NotNull(GameObject.Find("BattleField/girl 3/AG03_body"));
            Assert.Null(GameObject.Find("BattleField/girl 1/AG01_body"));
            Assert.Null(GameObject.Find("Employ"));
            // Cora fires once she has stepped in.
            EngineLoop.Run(3);
            UICamera.Press(GameObject.Find("MainWeapon"), true);
            Assert.True(FightResultTests.RunUntil(() => GameObject.Find(UI + "fightWinPanel") != null, 60));
        }
        finally
        {
            Play.Stop(server);
        }
    }
}
