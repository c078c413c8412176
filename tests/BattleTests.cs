using System.Collections.Generic;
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

        // The rifle's bullet: (attack - defence) * power, as HurtControl reckons it.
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
}
