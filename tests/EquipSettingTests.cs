using System.Collections.Generic;
using System.Threading;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;
using Xunit;

public class EquipSettingTests
{
    const string View = "UI Root/Camera/uiLayer/UIEquipSetting/";

    // From the hall: the girls' tab, then its equip setting button.
    internal static void OpenFromHall()
    {
        // The tab frame ignores a tab tap within 400 ms (wall clock) of the last test's.
        Thread.Sleep(450);
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_armgrils");
        EngineLoop.Run(1);
        Play.Tap("UI Root/Camera/uiLayer/MainGirls/btn_ToEquipSetting");
        EngineLoop.Run(3);
    }

    // Owning Nio and Cora but not Bella opens Cora's icon and keeps Bella's locked.
    [Fact]
    public void TheGirlIconsOpenForTheGirlsOwned()
    {
        string girls = ReadyFightTests.Girl(1, 1, 20000001, 30000001) + ", " + ReadyFightTests.Girl(3, 0, 20000401, 30000201);
        System.Diagnostics.Process server = Play.LogInWith("{\"player\": {\"girls\": [" + girls + "]}}");
        try
        {
            OpenFromHall();
            Transform icons = GameObject.Find(View + "agScrollView/AGIconGrid").transform;
            Assert.False(icons.GetChild(1).GetComponent<BoxCollider>().enabled);
            Assert.True(icons.GetChild(2).GetComponent<BoxCollider>().enabled);
        }
        finally
        {
            Play.Stop(server);
        }
    }

    [Fact]
    public void AWeaponPutInTheSecondSlotShowsThereAndRaisesTheAttackAndTheOutfitSlotShowsTheWornOutfit()
    {
        Play.LogIn();
        // The tab frame ignores a tab tap within 400 ms (wall clock) of the last test's.
        Thread.Sleep(450);
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_armgrils");
        EngineLoop.Run(1);
        // The show girl, set up again after each reply, takes actions of the action table.
        List<string> errors = new List<string>();
        Debug.onError += errors.Add;
        Play.Tap("UI Root/Camera/uiLayer/MainGirls/btn_ToEquipSetting");
        EngineLoop.Run(3);
        Assert.True(string.IsNullOrEmpty(Play.Label(View + "mainEquipType/tableItem/1/l_NameLabel")));
        Assert.Equal("510", Play.Label(View + "mainPlayerInfo/userAttackLabel"));
        string defence = Play.Label(View + "mainPlayerInfo/userDefanseLabel");
        string hp = Play.Label(View + "mainPlayerInfo/userLifeLabel");
        // The main screen has one back button, to the hall (neither a slot list's nor the ready
        // screen's), and no fight figures until the fight info button opens their panel.
        Assert.Null(GameObject.Find(View + "btn_BackToEquipSettingMain"));
        Assert.Null(GameObject.Find("btn_BackToFightView"));
        Assert.Null(GameObject.Find("girlsFightInfo"));
        Play.Tap(View + "btn_ShowFightInfo");
        EngineLoop.Run(2);
        Assert.NotNull(GameObject.Find(View + "GirlsFightInfoView/girlsFightInfo/l_FightHitLabel"));
        Play.Tap(View + "btn_FightInfoBackToEquipSettingMain");
        EngineLoop.Run(2);

        // The empty second weapon slot lists the weapons, the 4-star plasma cannon (attack 200) first.
        Play.Tap(View + "mainEquipType/tableItem/1");
        EngineLoop.Run(2);
        Assert.NotNull(GameObject.Find(View + "btn_BackToEquipSettingMain"));
        Play.Tap(View + "agEquipListScrollView/EquipItemListGrid/EquipListItem/btn_EnterEquip");
        EngineLoop.Run(3);
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        Assert.Equal("set_equipmentstatues", user.cacheRequestData.op);
        Assert.Equal(10000101, user.cacheRequestData.itemID);
        Assert.Equal(ProtoGirlEquipPosition.Weapon2, user.cacheRequestData.equipPosition);
        Assert.Equal("Plasma Cannon", Play.Label(View + "mainEquipType/tableItem/1/l_NameLabel"));
        Assert.Equal("200", Play.Label(View + "mainEquipType/tableItem/1/l_AttackLabel"));
        Assert.Equal("710", Play.Label(View + "mainPlayerInfo/userAttackLabel"));
        Assert.Equal(defence, Play.Label(View + "mainPlayerInfo/userDefanseLabel"));
        Assert.Equal(hp, Play.Label(View + "mainPlayerInfo/userLifeLabel"));

        // The worn outfit's slot lists the bag's outfits and shows what the slot wears.
        Play.Tap(View + "mainEquipType/tableItem/2");
        EngineLoop.Run(2);
        Assert.Equal("Combat Suit", Play.Label(View + "agEquipListScrollView/EquipItemListGrid/EquipListItem/l_NameLabel"));
        Assert.Equal("Combat Suit", Play.Label(View + "equipProperty/outfitInfoNameLabel"));
        // The one outfit leaves the weapon list's further rows hidden.
        Assert.False(GameObject.Find(View + "agEquipListScrollView/EquipItemListGrid").transform.GetChild(1).gameObject.activeSelf);
        Debug.onError -= errors.Add;
        Assert.Empty(errors);
    }

    [Fact]
    public void AWeaponOverTheWeightLimitGivesTheAlertAndSendsNothing()
    {
        Play.LogIn();
        OpenFromHall();
        // Beside the rifle, outfit and add-on (10 each) the heavy cannon (130) passes level 5's 150.
        Play.Tap(View + "mainEquipType/tableItem/1");
        EngineLoop.Run(2);
        Transform row = GameObject.Find(View + "agEquipListScrollView/EquipItemListGrid").transform.GetChild(1);
        Assert.Equal("Heavy Cannon", row.Find("l_NameLabel").GetComponent<UILabel>().text);
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        RequestDataPack sent = user.cacheRequestData;
        UICamera.Click(row.Find("btn_EnterEquip").gameObject);
        EngineLoop.Run(1);
        Assert.Equal("Over the weight limit. Take something lighter.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
        Assert.Same(sent, user.cacheRequestData);
    }

    // A player whose girl 2 (Bella) fights, in her own outfit and add-on, with a second outfit of hers in the bag.
    const string Bella = "{\"girlID\": 2, \"status\": 1, \"level\": 5, \"num\": 1, \"weapon1\": 10000001, \"outfit\": 20000301, \"addons\": 30000101, \"weaponInfo1\": {\"itemID\": 10000001, \"stackNum\": 1}, \"outfitInfo\": {\"itemID\": 20000301, \"stackNum\": 1}, \"addonsInfo\": {\"itemID\": 30000101, \"stackNum\": 1}}";

    [Fact]
    public void TheSecondGirlListsHerOwnOutfitsAndFightsInHerOwnModel()
    {
        System.Diagnostics.Process server = Play.LogInWith("{\"player\": {\"girls\": [" + Bella + "], \"items\": [{\"itemID\": 10000001, \"stackNum\": 1}, {\"itemID\": 20000001, \"stackNum\": 1}, {\"itemID\": 20000301, \"stackNum\": 1}, {\"itemID\": 20000312, \"stackNum\": 1}, {\"itemID\": 30000101, \"stackNum\": 1}]}, \"replies\": {\"set_equipmentstatues\": {\"girls\": [" + Bella + "]}, \"battle_balance\": {\"girls\": [" + Bella + "]}}}");
        try
        {
            List<string> errors = new List<string>();
            Debug.onError += errors.Add;
            OpenFromHall();
            Assert.Equal("AG02-Bella", Play.Label(View + "GirlNameLabel"));
            // Her outfit slot lists her two outfits (+1, +12), not girl 1's Combat Suit; the +12 picked goes to her outfit slot.
            Play.Tap(View + "mainEquipType/tableItem/2");
            EngineLoop.Run(2);
            Transform rows = GameObject.Find(View + "agEquipListScrollView/EquipItemListGrid").transform;
            int shown = 0;
            for (int i = 0; i < rows.childCount; i++)
                if (rows.GetChild(i).gameObject.activeSelf && rows.GetChild(i).Find("l_NameLabel").GetComponent<UILabel>().text == "Brawler Jacket") shown++;
            Assert.Equal(2, shown);
            UICamera.Click(rows.GetChild(1).Find("btn_EnterEquip").gameObject);
            EngineLoop.Run(3);
            GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
            Assert.Equal("set_equipmentstatues", user.cacheRequestData.op);
            Assert.Equal(2, user.cacheRequestData.girlID);
            Assert.Equal(20000312, user.cacheRequestData.itemID);
            Assert.Equal(ProtoGirlEquipPosition.Outfit, user.cacheRequestData.equipPosition);
            // Her add-on's row shows its hp, and no defence.
            Play.Tap(View + "mainEquipType/tableItem/3");
            EngineLoop.Run(2);
            Assert.Equal("Fist Drone", rows.GetChild(0).Find("l_NameLabel").GetComponent<UILabel>().text);
            EquipListItem addon = rows.GetChild(0).GetComponent<EquipListItem>();
            Assert.True(addon.l_HpLabel.gameObject.activeInHierarchy);
            Assert.False(addon.l_DefenseLabel.gameObject.activeInHierarchy);

            // A stage fought with her runs to the win screen, her model on the field.
            Play.Tap(View + "btn_BacktoMainpage");
            EngineLoop.Run(2);
            Thread.Sleep(450);
            FightResultTests.StartFirstStage();
            Assert.NotNull(GameObject.Find("BattleField/girl 2/AG02_body"));
            UICamera.Press(GameObject.Find("MainWeapon"), true);
            Assert.True(FightResultTests.RunUntil(() => GameObject.Find("UI Root/Camera/uiLayer/fightWinPanel") != null, 60));
            Debug.onError -= errors.Add;
            Assert.Empty(errors);
        }
        finally
        {
            Play.Stop(server);
        }
    }
}
