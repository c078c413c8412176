using System.Diagnostics;
using UnityEngine;
using Xunit;

/// <summary>
/// The player of vip5.json (laid over the shared state on a server stand-in of her own): VIP 5
/// with the rewards of VIP 1 and 2 claimed, 30 gold stars, chapter 1 won on every difficulty with
/// two chests claimed, the Iron Suit on and the Attack Chip at level 3.
/// </summary>
public class VipPlayerTests
{
    const string UI = "UI Root/Camera/uiLayer/";

    // The stage map's stage (0 Abandoned Road, 1 Old Factory, 2 the emergency) on a difficulty,
    // up to the battle's start.
    static void EnterStage(int stage, int difficulty)
    {
        Play.Tap(UI + "ViewMain/btn_strike");
        EngineLoop.Run(2);
        UICamera.Click(GameObject.Find(UI + "StrikeLevelSelected_Test/moveBgContainer").transform.GetChild(stage).Find("headerIcon").gameObject);
        EngineLoop.Run(1);
        Play.Tap(UI + "BriefReport/BtnLevels/" + difficulty);
        EngineLoop.Run(2);
        Play.Tap(UI + "readyPanel/btn_goAttack");
        Assert.True(FightResultTests.RunUntil(() => GameObject.Find("BattleField") != null && GameObject.Find("BattleField").GetComponent<scene.sceneMissions.SceneMission>().IsRunning, 30));
    }

    // The page opens on her own level; two pages back, VIP 3's reward is hers to claim, and the
    // reply's mark shows it claimed; VIP 2's was claimed before.
    [Fact]
    public void AVipFivePlayerClaimsTheRewardOfALevelReached()
    {
        Process server = Play.LogInOn("vip5.json");
        try
        {
            Assert.Equal("VIP.5", Play.Label(UI + "ViewMain/vip"));
            // She has paid, so the recharge button opens the recharge list, not the first-charge offer.
            Play.Tap(UI + "MainMenuLeft/uigrid/btnRecharge");
            EngineLoop.Run(1);
            Assert.Null(GameObject.Find(UI + "FirstChargeReward"));
            Play.Tap(UI + "ViewRecharge/BtnCheckRight");
            EngineLoop.Run(1);
            const string Page = UI + "ViewSpecialRight/";
            Assert.Equal("VIP5", Play.Label(Page + "TxtNextVIP2"));
            Assert.Equal("再充值[95ffa1]800[-]", Play.Label(Page + "DiamondTxt"));
            Play.Tap(Page + "ButtonLeftArrow");
            Play.Tap(Page + "ButtonLeftArrow");
            Assert.Equal("VIP3", Play.Label(Page + "TxtNextVIP2"));
            Assert.Equal("领取奖励", Play.Label(Page + "ButtonLabel"));
            Play.Tap(Page + "ButtonGetAward");
            EngineLoop.Run(1);
            Assert.Equal("已领取", Play.Label(Page + "ButtonLabel"));
            Assert.Equal("您获取了 3 个 Crystal Shard", Play.Label(UI + "FloatPanel/Content"));
            Play.Tap(Page + "ButtonLeftArrow");
            Assert.Equal("VIP2", Play.Label(Page + "TxtNextVIP2"));
            Assert.Equal("已领取", Play.Label(Page + "ButtonLabel"));
        }
        finally
        {
            Play.Stop(server);
        }
    }

    // Each stage loads its own scene file: its enemies and bosses, all beaten.
    [Theory]
    [InlineData(1, 0, 4, 0)]
    [InlineData(0, 1, 5, 0)]
    [InlineData(2, 0, 2, 1)]
    public void EachStageIsFoughtOnItsOwnWavesAndWon(int stage, int difficulty, int enemies, int bosses)
    {
        Process server = Play.LogInOn("vip5.json");
        try
        {
            EnterStage(stage, difficulty);
            EnemyManager field = BattleTests.Field.enemyManager;
            Assert.Equal(enemies, field.totalEnemyNum);
            Assert.Equal(bosses, field.totalBossNum);
            UICamera.Press(GameObject.Find("MainWeapon"), true);
            // The boss's bar shows without its hit-recover flash, which BossHPBar shows only on a full gauge.
            if (bosses > 0)
            {
                Assert.True(FightResultTests.RunUntil(() => GameObject.Find("BossHPBar") != null, 60));
                Assert.Null(GameObject.Find("BattleUI(Clone)/Camera/AnchorTop/BossHPBar/Hitrecover/0"));
            }
            Assert.True(FightResultTests.RunUntil(() => GameObject.Find(UI + "fightWinPanel") != null, 120));
            Assert.Equal(enemies, field.deadEnemyNum);
            Assert.Equal(bosses, field.deadBossNum);
        }
        finally
        {
            Play.Stop(server);
        }
    }

    // The Iron Suit's Steel Wall: defence +15% for its 12 s, then gone, while its 25 s cooldown
    // still runs.
    [Fact]
    public void SteelWallsBuffRunsOutBeforeItsCooldown()
    {
        Process server = Play.LogInOn("vip5.json");
        try
        {
            EnterStage(0, 0);
            Combatant girl = BattleTests.Field.ActiveCombant;
            float defence = girl.combatantProperty.GetPropertyValue("defence");
            string skill2 = "BattleUI(Clone)/Camera/AnchorBottomRight/Skill2";
            UICamera.Press(GameObject.Find(skill2), true);
            UICamera.Press(GameObject.Find(skill2), false);
            EngineLoop.Run(1);
            Assert.Equal(defence * 1.15f, girl.combatantProperty.GetPropertyValue("defence"), 3);
            Assert.NotNull(girl.roleProxy.buffManager.GetBuffByKeyName("buff_skill_2101"));
            EngineLoop.Run(12);
            Assert.Equal(defence, girl.combatantProperty.GetPropertyValue("defence"), 3);
            Assert.Null(girl.roleProxy.buffManager.GetBuffByKeyName("buff_skill_2101"));
            Assert.InRange(GameObject.Find(skill2 + "/SkillBar").GetComponent<UISprite>().fillAmount, 0.4f, 0.5f);
        }
        finally
        {
            Play.Stop(server);
        }
    }

    // At level 3 with 100/120 exp, the Guard Chip's 30 exp lifts the Attack Chip to 4, and the panel
    // redraws on level 4's row.
    [Fact]
    public void APluginFedPastLevelThreeRedrawsOnTheNextLevel()
    {
        Process server = Play.LogInOn("vip5.json");
        try
        {
            Play.Tap(UI + "ViewMain/btn_equi");
            EngineLoop.Run(1);
            Play.Tap(UI + "Warehouse/btnSlot");
            EngineLoop.Run(1);
            string view = UI + "SlotPanel/";
            Play.Tap(view + "btn_slotintensify");
            EngineLoop.Run(1);
            Play.Tap(view + "SlotEnhancePanel/btn_addkey");
            Assert.Equal("4", Play.Label(view + "SlotEnhancePanel/lbl_slotlvlafter"));
            Play.Tap(view + "SlotEnhancePanel/btn_enhance");
            EngineLoop.Run(1);
            Assert.Equal("强化等级：4", Play.Label(view + "slotinfowig/lbl_slotlvl"));
            Assert.Equal("0/170", Play.Label(view + "SlotEnhancePanel/lbl_explab"));
        }
        finally
        {
            Play.Stop(server);
        }
    }

    // Chapter 1 at all of its 4 stars: the third chest opens, is claimed, and shows claimed.
    [Fact]
    public void TheThirdChestIsClaimedOnceItsStarsAreReached()
    {
        Process server = Play.LogInOn("vip5.json");
        try
        {
            Play.Tap(UI + "ViewMain/btn_strike");
            EngineLoop.Run(2);
            Assert.Equal("4/4", Play.Label(UI + "ChapterInfo/labStep"));
            Transform box = GameObject.Find(UI + "ChapterInfo/box").transform.GetChild(2).Find("boxIcon");
            Assert.Equal("btn_box_can_open", box.GetComponent<UISprite>().spriteName);
            UICamera.Click(box.gameObject);
            EngineLoop.Run(1);
            Play.Tap(UI + "AwardBox/btnSprite");
            EngineLoop.Run(1);
            box = GameObject.Find(UI + "ChapterInfo/box").transform.GetChild(2).Find("boxIcon");
            Assert.Equal("btn_box_is_open", box.GetComponent<UISprite>().spriteName);
        }
        finally
        {
            Play.Stop(server);
        }
    }
}
