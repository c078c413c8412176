using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;
using Xunit;

public class BattleTests
{
    const string Hud = "BattleUI(Clone)/Camera/";
    const string Fire = Hud + "AnchorBottomRight/Weapons/MainWeapon";

    /// <summary>The battle's units.</summary>
    internal static SpriteManager Field
    {
        get { return GameObject.Find("BattleField").GetComponent<SpriteManager>(); }
    }

    /// <summary>Game time until the first monster of the field has the wanted id, at most 15 s.</summary>
    static Combatant WaitForMonster(int id)
    {
        for (int i = 0; i < 150; i++)
        {
            if (GameObject.Find("BattleField") != null && Field.MonsterHash != null)
                foreach (Combatant m in Field.MonsterHash.Values)
                    if (m.info.id == id) return m;
            EngineLoop.Run(0.1f);
        }
        return null;
    }

    /// <summary>
    /// The first stage of chapter 1, easy (scene 10101: two waves of one drone), started from the
    /// ready screen; returns the drone of the first wave once it is on the field.
    /// </summary>
    internal static Combatant EnterFirstStage()
    {
        FightResultTests.EnterFirstStage();
        return WaitForMonster(20000);
    }

    [Fact]
    public void FiringKillsTheFirstWaveAndTheSecondComes()
    {
        // The drone is under fire when its AI starts, without an index fault of its action list.
        List<string> errors = new List<string>();
        Debug.onError += errors.Add;
        Combatant first = EnterFirstStage();
        Assert.NotNull(first);
        Combatant girl = Field.ActiveCombant;
        Assert.Equal("[ffffff]1800[-]/1800", Play.Label(Hud + "AnchorTopLeft/Girl1/CharHPBar1/RedBar/TxtHP"));
        Assert.Equal("WAVE 1/2", Play.Label(Hud + "AnchorTop/WaveBar/waveText"));
        // No supporter was picked: no Support button.
        Assert.Null(GameObject.Find(Hud + "AnchorBottomRight/Support"));

        // The rifle's bullet: (attack - defence) * power, as HurtControl reckons it.
        // The drone as high as its attack band lets it stand above her (AI band dis_z 0.5): in range.
        first.roleProxy.moveControl.SetPos_fitZ(first.roleProxy.px, girl.roleProxy.py + 0.5f);
        int life = first.roleProxy.hurtControl.life;
        int harm = first.roleProxy.hurtControl.GetHarm(girl.info.GetWeaponInfo(0).localFileData.damageType, girl.info.GetWeaponInfo(0).Power, girl.combatantProperty, first.combatantProperty);
        UICamera.Press(GameObject.Find(Fire), true);
        while (first.roleProxy.hurtControl.life == life && Time.time < 60) EngineLoop.Tick(EngineLoop.FrameTime);
        // Every unit has a base critical rate of 5: the hit is that harm or its critical.
        Assert.Contains(life - first.roleProxy.hurtControl.life, new[] { harm, Mathf.RoundToInt((1 + girl.combatantProperty.HarmCritical) * harm) });

        Combatant second = WaitForMonster(20001);
        Assert.True(first.roleProxy.isDead);
        Assert.NotNull(second);
        UICamera.Press(GameObject.Find(Fire), false);
        EngineLoop.Run(1);
        Assert.Equal("WAVE 2/2", Play.Label(Hud + "AnchorTop/WaveBar/waveText"));
        Debug.onError -= errors.Add;
        Assert.DoesNotContain(errors, e => e.StartsWith("数组越界"));
    }

    static void Push(string button)
    {
        UICamera.Press(GameObject.Find(Hud + "AnchorBottomRight/" + button), true);
        UICamera.Press(GameObject.Find(Hud + "AnchorBottomRight/" + button), false);
        EngineLoop.Run(1);
    }

    static float Cooling(string button)
    {
        return GameObject.Find(Hud + "AnchorBottomRight/" + button + "/SkillBar").GetComponent<UISprite>().fillAmount;
    }

    // A monster whose skill preloads the monster itself is loaded once, and the stage starts.
    [Fact]
    public void AMonsterWhoseSkillPreloadsItselfStillComesOnTheField()
    {
        Play.LogIn();
        ((SkillData)ioo.gameManager.channel.PostCommand("getSystemData", 64, 60101)).preloadUnitIds = "60001";
        FightResultTests.StartFirstStage();
        Assert.NotNull(WaitForMonster(20000));
    }

    [Fact]
    public void TheSkillButtonsCastTheAddonAndOutfitSkillsThatThenCoolDown()
    {
        Combatant drone = EnterFirstStage();
        Combatant girl = Field.ActiveCombant;
        int life = drone.roleProxy.hurtControl.life;
        float defence = girl.combatantProperty.GetPropertyValue("defence");
        Assert.Equal(0, Cooling("Skill"));

        // The add-on's Drone Shot strikes the drone, and its button cools down for 8 s: a second
        // press meanwhile casts nothing.
        Push("Skill");
        int struck = drone.roleProxy.hurtControl.life;
        Assert.True(struck < life);
        Assert.InRange(Cooling("Skill"), 0.8f, 0.9f);
        Push("Skill");
        Assert.Equal(struck, drone.roleProxy.hurtControl.life);

        // The outfit's Iron Skin: defence +10% while its buff lasts, then a 20 s cooldown.
        Push("Skill2");
        Assert.Equal(defence * 1.1f, girl.combatantProperty.GetPropertyValue("defence"), 3);
        Assert.InRange(Cooling("Skill2"), 0.9f, 1f);
    }

    [Fact]
    public void PushingTheJoystickMovesTheGirlThatWayUntilLetGo()
    {
        EnterFirstStage();
        Combatant girl = Field.ActiveCombant;
        Vector3 start = girl.GetPosition();
        EasyJoystick pad = GameObject.Find("BattleUI(Clone)").GetComponent<EasyJoystick>();
        pad.JoystickTouch = new Vector2(1, 1);
        EngineLoop.Run(0.5f);
        pad.JoystickTouch = Vector2.zero;
        EngineLoop.Run(0.1f);
        Vector3 moved = girl.GetPosition();
        Assert.True(moved.x > start.x + 0.5f && moved.y > start.y + 0.5f);
        EngineLoop.Run(0.5f);
        Assert.Equal(moved, girl.GetPosition());
    }

    [Fact]
    public void EachGirlFightsWithTheRowOfHerOwnLevel()
    {
        EnterFirstStage();
        Combatant girl = Field.ActiveCombant;
        // The friend's girl (Alice's, level 12) takes her place as the friend skill calls her in.
        Combatant friend = (Combatant)ioo.gameManager.channel.PostCommand("useEmployPlayer");
        Assert.Same(friend, Field.ActiveCombant);
        Assert.Equal(5, girl.info.roleLevelData.level);
        Assert.Equal(12, friend.info.roleLevelData.level);
    }

    [Fact]
    public void UnderAThirdOfHerLifeTheEmployButtonCallsTheFriendForHerTimeAndThenTheGirlComesBack()
    {
        EnterFirstStage();
        Combatant girl = Field.ActiveCombant;
        // The drone's shots bring her under 30%: the Employ button shows.
        Assert.True(FightResultTests.RunUntil(() => GameObject.Find(Hud + "AnchorBottomRight/Employ") != null, 30));
        Push("Employ");
        Combatant friend = Field.ActiveCombant;
        Assert.Equal(12, friend.info.level);
        Assert.Equal("LV12", Play.Label(Hud + "AnchorTopLeft/Girl1/CharHPBar1/Name"));
        Assert.Equal("19:00", Play.Label(Hud + "AnchorBottomRight/EmployCountTimer"));
        // The skill row's 20 s later she leaves and the girl fights on, the button gone.
        Assert.True(FightResultTests.RunUntil(() => Field.ActiveCombant == girl, 21));
        Assert.False(Field.PlayerCombatantHash.ContainsValue(friend));
        Assert.Equal("LV5", Play.Label(Hud + "AnchorTopLeft/Girl1/CharHPBar1/Name"));
        Assert.Null(GameObject.Find(Hud + "AnchorBottomRight/Employ"));
    }

    // Rena, picked on the ready screen's supporter list, joins the first stage: set_fight_supporter sends her
    // id, the HUD's Support button shows her head, and a press plays her feature movie, whose hit (Snipe)
    // strikes the drone; cast once, her button greys out (it hides).
    [Fact]
    public void TheSupporterPickedOnTheReadyScreenStrikesOnceFromTheSupportButton()
    {
        const string UI = "UI Root/Camera/uiLayer/";
        System.Diagnostics.Process server = Play.LogInWith("{\"player\": {\"supporters\": [{\"supporterId\": 1, \"pieceCount\": 5, \"unlocked\": true, \"status\": 0}, {\"supporterId\": 2, \"pieceCount\": 3, \"unlocked\": true, \"status\": 0}]}}");
        try
        {
            FightResultTests.OpenFirstStagesReadyScreen();
            Play.Tap(UI + "readyPanel/supportGirl/btn_callGirls");
            UICamera.Click(GameObject.Find(UI + "readyPanel/callSupportGirls/ScrollView/supportGrid").transform.GetChild(1).Find("Sprite_Support_bg").gameObject);
            Assert.Equal("Rena", Play.Label(UI + "readyPanel/supportGirl/showSupportItem/lbl_supportName"));
            UICamera.Click(GameObject.Find(UI + "readyPanel/btn_goAttack"));
            RequestDataPack sent = ioo.GetBusiness<GameUserBusinessObject>("user").cacheRequestData;
            Assert.Equal("set_fight_supporter", sent.op);
            Assert.Equal(2, sent.girlID);
            Combatant drone = WaitForMonster(20000);
            Assert.Equal("support_battle_2_png", GameObject.Find(Hud + "AnchorBottomRight/Support/Head").GetComponent<UITexture>().mainTexture.name);

            int life = drone.roleProxy.hurtControl.life;
            UICamera.Press(GameObject.Find(Hud + "AnchorBottomRight/Support"), true);
            EngineLoop.Run(0.2f);
            Assert.NotNull(GameObject.Find("BattleField/BattleCamera/FeatureContainer/6003(Clone)"));
            EngineLoop.Run(1);
            Assert.True(drone.roleProxy.hurtControl.life < life);
            Assert.Null(GameObject.Find(Hud + "AnchorBottomRight/Support"));
            Assert.NotNull(GameObject.Find(Fire));
        }
        finally
        {
            Play.Stop(server);
        }
    }
}
