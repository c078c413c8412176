using UnityEngine;
using Xunit;

public class DefenceTests
{
    internal const string UI = "UI Root/Camera/uiLayer/";
    const string Panel = UI + "ActivityPanel/";
    const string Tower = Panel + "TowerActivity/";
    const string Def = Tower + "wig_def/";

    // From the hall: the stage map's activity button, then the chapter of that name in the list.
    internal static void OpenActivity(string name)
    {
        ActivityTests.OpenActivities();
        ActivityTests.OpenChapter(name);
    }

    // The ready screen's attack; the battle is on once its mission runs.
    internal static scene.sceneMissions.SceneMission Attack()
    {
        Play.Tap(UI + "readyPanel/btn_goAttack");
        Assert.True(FightResultTests.RunUntil(() => GameObject.Find("BattleField") != null && GameObject.Find("BattleField").GetComponent<scene.sceneMissions.SceneMission>().IsRunning, 30));
        return GameObject.Find("BattleField").GetComponent<scene.sceneMissions.SceneMission>();
    }

    // The shrine keeper: the scene's allied unit (the first "friend" of the waves, id 50000).
    static Combatant Keeper()
    {
        return BattleTests.Field.PlayerCombatantHash[50000];
    }

    // The defence's stage item i, and its child of that name.
    static GameObject Stage(int i, string child)
    {
        return GameObject.Find(Def + "Scroll View/defchapgird").transform.GetChild(i).Find(child).gameObject;
    }

    // Shrine Gate: the keeper stands between the girl and two drones, one more drone comes in part 2.
    static void StartShrineGate()
    {
        OpenActivity("Event: Shrine Defence");
        UICamera.Click(GameObject.Find(Def + "Scroll View/defchapgird").transform.GetChild(0).gameObject);
        Play.Tap(Tower + "btn_start");
        EngineLoop.Run(3);
        Assert.Equal("MissionDefense", Attack().GetType().Name);
    }

    [Fact]
    public void TheDefenceListsItsStagesIsWonWithTheKeeperAliveAndThenHasNoDefenceLeft()
    {
        OpenActivity("Event: Shrine Defence");
        // Both stages with their stars; the last one is selected, with one of two defences left (count 960).
        Assert.Equal("Shrine Gate", Stage(0, "lbl_defname").GetComponent<UILabel>().text);
        Assert.Equal("Inner Court", Stage(1, "lbl_defname").GetComponent<UILabel>().text);
        Assert.Equal("checkpoint_sta2", Stage(0, "spr_star").GetComponent<UISprite>().spriteName);
        Assert.Equal("checkpoint_star1", Stage(1, "spr_star").GetComponent<UISprite>().spriteName);
        Assert.False(Stage(0, "spr_outlight").activeSelf);
        Assert.True(Stage(1, "spr_outlight").activeSelf);
        Assert.Equal("Inner Court", Play.Label(Tower + "lbl_tower_title"));
        Assert.Equal("1/2", Play.Label(Def + "lbl_defcount"));

        StartShrineGate();
        UICamera.Press(GameObject.Find("MainWeapon"), true);
        Assert.True(FightResultTests.RunUntil(() => GameObject.Find(UI + "fightWinPanel") != null, 60));
        Assert.False(Keeper().roleProxy.isDead);
        EngineLoop.Run(8);
        Play.Tap(UI + "fightWinPanel/mask");
        EngineLoop.Run(4);

        // Back in the defence (the reply's count 960 is 2): none left, and start gives the alert.
        Assert.Equal("0/2", Play.Label(Def + "lbl_defcount"));
        Play.Tap(Tower + "btn_start");
        EngineLoop.Run(1);
        Assert.Equal("No attempts left today.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
        Assert.Null(GameObject.Find(UI + "readyPanel"));
    }

    [Fact]
    public void TheDefenceIsLostWhenTheKeeperDies()
    {
        StartShrineGate();
        Combatant keeper = Keeper();
        // The girl holds her fire: the two drones shoot the keeper, the nearer of their foes, down.
        Assert.True(FightResultTests.RunUntil(() => GameObject.Find(UI + "fightFailPanel") != null, 60));
        Assert.True(keeper.roleProxy.isDead);
        Assert.False(BattleTests.Field.ActiveCombant.roleProxy.isDead);
        // The drones go on to the girl under the fail screen: the lost battle offers no revive.
        EngineLoop.Run(30);
        Assert.Null(GameObject.Find(UI + "revivePanel"));
    }
}
