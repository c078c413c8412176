using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ConfigDataTests
{
    [Fact]
    public void BothDataNamesReadTheRowsThatTheStartLoaded()
    {
        EngineLoop.Reset();
        Program.StartGame();
        EngineLoop.Run(1);
        ErrorcodeData row = ioo.gameManager.channel.PostCommand("getSystemData", (int)GameSys.errorcode, 10005) as ErrorcodeData;
        Assert.NotNull(row);
        Assert.Same(row, FileDataManagerLagacy.GetInstance().GetSystemData(20, 10005));
    }

    static T Row<T>(int table, int id) where T : class
    {
        return ioo.gameManager.channel.PostCommand("getSystemData", table, id) as T;
    }

    static Dictionary<int, T> Table<T>(int table)
    {
        return (Dictionary<int, T>)ioo.gameManager.channel.PostCommand("getSystemDataList", table);
    }

    /// <summary>
    /// What a player's state reaches: the login and the union from level 11 up, the buy dialogs
    /// after the last buy a VIP level allows, the rooms of every girl, the outfit list, the break tab
    /// of every equipment's star level and the shot of every weapon; each girl at each level that
    /// the level table holds (her stats and the battle's id (girl-1)*100+level), and the next enhance
    /// row (id+1) of every equipment below the enhance cap (Sysconf 31), a weapon's firing as it
    /// fired (held fire goes on shooting or not).
    /// </summary>
    [Fact]
    public void EveryValueAPlayersStateReachesHasItsRow()
    {
        EngineLoop.Reset();
        Program.StartGame();
        EngineLoop.Run(1);
        for (int level = 1; level <= 30; level++)
            Assert.NotNull(Row<ExpData>(ExpData.FILENAME, level));
        foreach (VipData vip in Table<VipData>(73).Values)
        {
            Assert.True(vip.getmoney > 0);
            Assert.NotNull(Row<BuyenergyData>(9, vip.buyEnergyTime + 1));
            Assert.NotNull(Row<MakemoneyData>(37, vip.getmoney + 1));
        }
        foreach (int girl in Table<RoleData>(58).Keys)
        {
            for (int level = 1; level <= 100; level++)
                Assert.NotNull(Row<LikeabilityData>(32, level + (girl - 1) * 100));
            // Her closet's first outfit, which ClothMono takes for a girl who has chosen none.
            Assert.Equal(girl, Row<ClothesData>(11, girl * 100000 + 1).the);
        }
        foreach (OutfitData outfit in Table<OutfitData>(OutfitData.FILENAME).Values)
        {
            Assert.NotNull(Row<SkillData>(SkillData.FILENAME, outfit.skillID));
            Assert.NotNull(Row<SkillData>(SkillData.FILENAME, int.Parse(outfit.passiveSkillIDs)));
            for (int rank = 0; rank <= 5; rank++)
                Assert.NotNull(Row<EquipadvanceData>(19, outfit.starLevel * 100 + outfit.splusSign * 10 + rank));
        }
        foreach (WeaponData weapon in Table<WeaponData>(74).Values)
        {
            Assert.False(string.IsNullOrEmpty(weapon.firePot));
            for (int rank = 0; rank <= 5; rank++)
                Assert.NotNull(Row<EquipadvanceData>(19, weapon.starLevel * 100 + weapon.splusSign * 10 + rank));
        }
        foreach (int girl in Table<RoleData>(58).Keys)
            foreach (int level in Table<ExpData>(ExpData.FILENAME).Keys)
            {
                RolelevelData row = Row<RolelevelData>(60, (girl - 1) * 100 + level);
                Assert.True(row.roleID == girl && row.level == level);
            }
        int cap = int.Parse(Row<SysconfData>(70, 31).value);
        foreach (WeaponData weapon in Table<WeaponData>(74).Values)
            if (weapon.enhanceLevel < cap)
            {
                Assert.Equal(weapon.enhanceLevel + 1, Row<WeaponData>(74, weapon.id + 1).enhanceLevel);
                Assert.Equal(weapon.isContinueShoot, Row<WeaponData>(74, weapon.id + 1).isContinueShoot);
            }
        foreach (OutfitData outfit in Table<OutfitData>(47).Values)
            if (outfit.enhanceLevel < cap) Assert.Equal(outfit.enhanceLevel + 1, Row<OutfitData>(47, outfit.id + 1).enhanceLevel);
        foreach (AddonsData addon in Table<AddonsData>(1).Values)
            if (addon.enhanceLevel < cap) Assert.Equal(addon.enhanceLevel + 1, Row<AddonsData>(1, addon.id + 1).enhanceLevel);
    }

    /// <summary>
    /// What the later levels reach: the VIP rows 0-12 with an award from VIP 1 up, a slot level
    /// row for every plugin level, a monster level row for every tower stage up to 60 (two gates);
    /// each stage's scene file with as many parts as its waves and its monsters at the stage's level, and
    /// in each story chapter chests that its stages' difficulties can earn; each outfit's buff
    /// skill with a cooldown, a duration and its buff row.
    /// </summary>
    [Fact]
    public void EveryLevelAStageOrAnOutfitReachesHasItsRows()
    {
        EngineLoop.Reset();
        Program.StartGame();
        EngineLoop.Run(1);
        for (int level = 1; level <= 60; level++)
            Assert.NotNull(Row<MonsterlevelData>(43, level));
        for (int level = 0; level <= 12; level++)
            Assert.True(Row<VipData>(73, level + 1).level == level && (level == 0 || Row<VipData>(73, level + 1).award != ""));
        foreach (NewslotData slot in Table<NewslotData>(45).Values)
            for (int level = 0; level <= slot.maxenhanceLevel; level++)
                Assert.NotNull(Row<SlotlevelData>(65, level));
        foreach (ChapterData chapter in Table<ChapterData>(10).Values)
        {
            int stars = 0;
            foreach (SceneData scene in Table<SceneData>(61).Values)
            {
                if (scene.chapterID != chapter.id) continue;
                if (scene.sceneType != 2) stars += scene.difficulty;
                foreach (int id in new[] { scene.easyID, scene.normalID, scene.hardID })
                {
                    if (id == 0) continue;
                    BattlesceneData stage = Row<BattlesceneData>(4, id);
                    Assert.NotNull(Row<MonsterlevelData>(43, stage.sceneLevel));
                    string file = System.IO.Path.Combine(Program.FindRoot(), "src", "StreamingAssets", stage.sceneConfigID + ".assetbundle");
                    System.Text.Json.Nodes.JsonArray parts = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(file))["totalBlockArr"].AsArray();
                    Assert.Equal(stage.waveNumber, parts.Count);
                    foreach (System.Text.Json.Nodes.JsonNode part in parts)
                        foreach (System.Text.Json.Nodes.JsonNode wave in part["waves"].AsArray())
                            foreach (System.Text.Json.Nodes.JsonNode enemy in wave["enemyArray"].AsArray())
                                Assert.NotNull(Row<MonsterData>(42, (int)enemy["enemyId"]));
                }
            }
            if (chapter.type < 100)
                Assert.True(chapter.awardStar1 <= stars && chapter.awardStar2 <= stars && chapter.awardStar3 <= stars);
        }
        foreach (OutfitData outfit in Table<OutfitData>(OutfitData.FILENAME).Values)
        {
            SkillData skill = Row<SkillData>(SkillData.FILENAME, outfit.skillID);
            if (skill.skillType == "buff")
                Assert.True(skill.cooldown > 0 && skill.buffDuration > 0 && Row<BuffData>(6, skill.buffID) != null);
        }
    }

    /// <summary>
    /// Each girl's own outfits and add-ons, which the equip setting lists by her id as their type:
    /// each of her groups whole from +1 to +30, as enhance reads the next row; her outfits on her
    /// own model (named by her resource id), each of its parts a row.
    /// </summary>
    [Fact]
    public void EachGirlHasWholeGroupsOfHerOwnOutfitsAndAddOnsOnHerOwnModel()
    {
        EngineLoop.Reset();
        Program.StartGame();
        EngineLoop.Run(1);
        foreach (RoleData girl in Table<RoleData>(58).Values)
        {
            HashSet<int> outfits = new HashSet<int>(), addons = new HashSet<int>();
            foreach (OutfitData outfit in Table<OutfitData>(47).Values)
                if (outfit.type == girl.id)
                {
                    outfits.Add(outfit.groupID);
                    ModelData model = Row<ModelData>(41, outfit.modelID);
                    Assert.Equal(girl.resourceID, model.name);
                    foreach (string part in model.partIDs.Split('#'))
                        Assert.NotNull(Row<PartData>(48, int.Parse(part)));
                }
            foreach (AddonsData addon in Table<AddonsData>(1).Values)
                if (addon.type == girl.id) addons.Add(addon.groupID);
            Assert.NotEmpty(outfits);
            Assert.NotEmpty(addons);
            for (int level = 1; level <= 30; level++)
            {
                foreach (int group in outfits)
                    Assert.True(Row<OutfitData>(47, group * 100 + level) is OutfitData row && row.groupID == group && row.enhanceLevel == level && row.type == girl.id);
                foreach (int group in addons)
                    Assert.True(Row<AddonsData>(1, group * 100 + level) is AddonsData row && row.groupID == group && row.enhanceLevel == level && row.type == girl.id);
            }
        }
    }
}
