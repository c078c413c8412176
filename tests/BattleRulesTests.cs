using System.Collections.Generic;
using BattleScript;
using UnityEngine;
using Xunit;

public class BattleRulesTests
{
    /// <summary>A bare unit: the game's RoleProxy without the scene's role data (InitData reads only move speeds).</summary>
    class BareRole : RoleProxy
    {
        public BareRole(CommandChannel channel) : base(new Combatant(channel)) { }
        public override void InitData() { }
    }

    /// <summary>Counts how often the buff runs its effect and with which stack ratio.</summary>
    class CountingEffect : GameEffect
    {
        public List<float> ratios = new List<float>();
        public CountingEffect(RoleProxy role) : base(role, role) { }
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
        while (Time.time - start < 2.9f) { EngineLoop.Tick(0.1f); target.buffManager.Update(0.1f); }
        Assert.True(target.buffManager.HasBuffOfID(7));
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
        Script_Function func = script.RunScript("Record(1); Wait(2); Record(hero);");
        Assert.Equal(new List<object> { 1f }, calls);
        Assert.True(func.running);
        EngineLoop.Run(1.5f);
        Assert.Single(calls);
        EngineLoop.Run(1f);
        Assert.Equal(new List<object> { 1f, "girl" }, calls);
        Assert.False(func.running);
    }
}
