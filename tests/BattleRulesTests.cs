/*
 * Checks battle rules on objects built by hand: HurtControl.GetHarm damage from attack and
 * defence, StateBuff stacking and expiry in a unit's buff manager, and a Script whose calls wait
 * in game time. The first three tests reset the engine loop and join their objects through one
 * fresh CommandChannel. The last two enter the first stage through BattleTests. They check
 * criticals and dodge on a bullet hit, and the drone's AI walking into its attack band.
 */
using System.Collections.Generic;
using BattleScript;
using UnityEngine;
using Xunit;

public class BattleRulesTests
{
    /// <summary>A bare unit: the game's RoleProxy without the scene's role data (InitData reads only move speeds).</summary>
    class BareRole : RoleProxy
    {
        /// <summary>
        /// Builds the proxy on a new Combatant bound to the test's channel, the same one the
        /// properties and buffs use.
        /// </summary>
        public BareRole(CommandChannel channel) : base(new Combatant(channel)) { }
        public override void InitData() { }
    }

    /// <summary>Counts how often the buff runs its effect and with which stack ratio.</summary>
    class CountingEffect : GameEffect
    {
        public List<float> ratios = new List<float>();
        public CountingEffect(RoleProxy role) : base(role, role) { }
        /// <summary>
        /// Records the ratio of each call and returns this same effect.
        /// </summary>
        public override GameEffect Execute(string script = null, float ratio = 1) { ratios.Add(ratio); return this; }
    }

    [Fact]
    public void DefenceLowersBulletDamage()
    {
        EngineLoop.Reset();
        CommandChannel channel = new CommandChannel();
        BareRole target = new BareRole(channel);
        CombatantProperty attacker = new CombatantProperty(null, channel);
        CombatantProperty defender = new CombatantProperty(null, channel);
        attacker.AddBasicPropertyValue("physicalAttack", "test", 100);
        defender.AddBasicPropertyValue("physicalDefence", "test", 30);
        // (attack 100 - defence 30) * powerMul 1 * power 2 = 140; attack ratio 1.5 (weak attack): (150-30)*2 = 240.
        Assert.Equal(140, target.hurtControl.GetHarm((int)BulletDamageType.Physical, 2f, attacker, defender));
        Assert.Equal(240, target.hurtControl.GetHarm((int)BulletDamageType.Physical, 2f, attacker, defender, 1.5f));
        // Defence above attack still leaves at least 1 damage.
        defender.AddBasicPropertyValue("physicalDefence", "wall", 500);
        Assert.Equal(1, target.hurtControl.GetHarm((int)BulletDamageType.Physical, 2f, attacker, defender));
    }

    [Fact]
    public void StateBuffStacksUpToItsLimitAndEndsAfterItsDuration()
    {
        EngineLoop.Reset();
        CommandChannel channel = new CommandChannel();
        BareRole target = new BareRole(channel);
        CountingEffect effect = new CountingEffect(target);
        StateBuff first = new StateBuff();
        first.Init(7, channel, "slow", effect, null, target, 3f, 0, 0, 2, null);
        for (int i = 0; i < 2; i++)
            new StateBuff().Init(7, channel, "slow", new CountingEffect(target), null, target, 3f, 0, 0, 2, null);
        Assert.Single(target.buffManager.Buffs);
        Assert.Equal(2, first.NumSuperPosition);
        Assert.Equal(new List<float> { 1, 2, 2 }, effect.ratios);
        float start = Time.time;
        // Each step moves the engine clock and the buff manager by the same 0.1 s. At about 2.9 s
        // of game time the 3 s duration is not yet spent.
        while (Time.time - start < 2.9f) { EngineLoop.Tick(0.1f); target.buffManager.Update(0.1f); }
        Assert.True(target.buffManager.HasBuffOfID(7));
        // Three more steps carry game time past 3 s, so the buff is removed and marked completed.
        for (int i = 0; i < 3; i++) { EngineLoop.Tick(0.1f); target.buffManager.Update(0.1f); }
        Assert.False(target.buffManager.HasBuffOfID(7));
        Assert.True(first.IsCompleted);
    }

    [Fact]
    public void ScriptCallsMethodsWithVariablesAndWaitsForGameTime()
    {
        EngineLoop.Reset();
        Script script = new Script();
        List<object> calls = new List<object>();
        script.AddMethod("Record", p => calls.Add(p[0]));
        script.AddVariable("hero", "girl");
        // RunScript runs up to the first Wait and returns. Record(1) has already run, with the
        // literal passed as the float 1f.
        Script_Function func = script.RunScript("Record(1); Wait(2); Record(hero);");
        Assert.Equal(new List<object> { 1f }, calls);
        Assert.True(func.running);
        // At 1.5 s into the 2 s wait, the second Record has not run yet.
        EngineLoop.Run(1.5f);
        Assert.Single(calls);
        // At 2.5 s the wait is over: hero resolves to its variable value "girl" and the function
        // stops running.
        EngineLoop.Run(1f);
        Assert.Equal(new List<object> { 1f, "girl" }, calls);
        Assert.False(func.running);
    }

    [Fact]
    public void ABulletHitIsCriticalAtACriticalRateOf100AndMissesAtADodgeRateOf100()
    {
        // The first wave's drone is the target and the active girl the attacker.
        Combatant drone = BattleTests.EnterFirstStage();
        Combatant girl = BattleTests.Field.ActiveCombant;
        HurtControl hurt = drone.roleProxy.hurtControl;
        OtakuWeaponInfo rifle = girl.info.GetWeaponInfo(0);
        // Base harm of the rifle against the drone; the critical multiplier below scales this
        // value.
        int harm = hurt.GetHarm(rifle.localFileData.damageType, rifle.Power, girl.combatantProperty, drone.combatantProperty);
        // The rifle's bullet as the girl fires it; it is still at her side, far from the drone.
        Assets.gameSystem.bullet.ReuseBulletFactory factory = Assets.gameSystem.bullet.ReuseBulletFactory.GetReuseBulletFactory(ioo.gameManager.channel);
        Assets.gameSystem.bullet.BaseBullet bullet = factory.FireOnBone(rifle.bulletID, girl.useOutfit.FindBone("fire_1"), girl.roleProxy, null, rifle);
        BulletBehaviour hit = bullet.GetComponent<BulletBehaviour>();

        // One roll of 1..100 against dodge 0, weak 0, critical 100: always critical, harm * (1 + harmCritical).
        girl.combatantProperty.AddBasicPropertyValue("critical", "test", 100);
        int life = hurt.life;
        // With ratio 1 the expected loss is round((1 + HarmCritical) * harm). For example, harm 70
        // with HarmCritical 0.5 gives 105.
        hurt.Hurt(hit, 1);
        Assert.Equal(life - Mathf.RoundToInt((1 + girl.combatantProperty.HarmCritical) * harm), hurt.life);

        // Dodge 100 comes first in the roll: the bullet does nothing.
        drone.combatantProperty.AddBasicPropertyValue("ratioDodge", "test", 100);
        life = hurt.life;
        // The same bullet again, now with dodge 100 on the drone.
        hurt.Hurt(hit, 1);
        Assert.Equal(life, hurt.life);
    }

    [Fact]
    public void AnEnemyWalksUpToItsAttackBandAndThenAttacks()
    {
        // The drone's AI row has one skill, cast from at most 3 away in x; it starts 5 away.
        Combatant drone = BattleTests.EnterFirstStage();
        RoleProxy girl = BattleTests.Field.ActiveCombant.roleProxy;
        RoleProxy ai = drone.roleProxy;
        float start = Time.time;
        while (ai.actionControl.actionName != "move" && Time.time - start < 6) EngineLoop.Tick(EngineLoop.FrameTime);
        Assert.Equal("move", ai.actionControl.actionName);
        Assert.True(Mathf.Abs(ai.px - girl.px) > 3);
        while (ai.actionControl.action.actionType != "skill" && Time.time - start < 12) EngineLoop.Tick(EngineLoop.FrameTime);
        Assert.Equal("skill", ai.actionControl.action.actionType);
        Assert.True(Mathf.Abs(ai.px - girl.px) <= 3);
    }
}
