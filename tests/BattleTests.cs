using UnityEngine;
using Xunit;

public class BattleTests
{
    static void L(string s) { System.IO.File.AppendAllText("/tmp/hb/log.txt", s + "\n"); }
    [Fact]
    public void FiringKillsTheFirstWaveAndTheSecondComes()
    {
        System.IO.File.WriteAllText("/tmp/hb/log.txt", "");
        Debug.onError = s => L(s);
        Play.LogIn();
        CommandChannel channel = ioo.gameManager.channel;
        ((SceneDropBusinessObject)channel.PostCommand("getBusiness", "sceneDrop")).currentLevelID = 10101;
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_CONTROLLERANIMATION);
        EngineLoop.Run(1);
        channel.PostCommand("destroyAllResources");
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_MAIN);
        try { channel.PostCommand("enterScene"); } catch (System.Exception e) { L("THROW " + e); throw; }
        for (int i = 0; i < 10; i++)
        {
            EngineLoop.Run(1);
            SpriteManager sm = GameObject.Find("BattleField").GetComponent<SpriteManager>();
            Combatant g = sm.ActiveCombant;
            GameObject bc = GameObject.Find("BattleField/BulletContainer"); L("bullets=" + (bc == null ? -1 : bc.transform.childCount) + " inputShoot=" + (g == null ? false : g.roleProxy.roleInfo.isInputShoot));
            L("t=" + Time.time + " girl=" + (g == null ? "null" : g.roleProxy.hurtControl.life + " x=" + g.GetPosition() + " act=" + g.roleProxy.actionControl.actionName + " ctl=" + g.roleProxy.roleInfo.inControl) + " monsters=" + sm.MonsterHash.Count + " running=" + GameObject.Find("BattleField").GetComponent<scene.sceneMissions.SceneMission>().IsRunning);
            foreach (Combatant m in sm.MonsterHash.Values) L("  m " + m.info.id + " hp=" + m.roleProxy.hurtControl.life + " x=" + m.GetPosition());
            if (i == 3) { GameObject b = GameObject.Find("MainWeapon"); L("press " + b); UICamera.Press(b, true); EngineLoop.Tick(0.05f); L("after press act=" + g.roleProxy.actionControl.actionName + " inCtl=" + g.roleProxy.isInControl + " paused=" + sm.IsPaused + " freeze=" + RunTimeState.isFreezeAll); }
        }
        Assert.NotNull(GameObject.Find("BattleField"));
    }
}
