/*
 * Builds the list of ResData entries to load before a battle by walking game table data from the
 * battle's players, scene and enemy waves down to the prefab, texture and sound names they need.
 * StartPreload resets the list and the record of seen monster ids, adds a fixed set of common
 * entries, and then continues through two load callbacks. The scene JSON load leads to scene
 * textures and combatant resources. The level config load leads to wave enemies and finally to the
 * "turnto_battle_notify" notification. Along the way the Add*Resource methods call one another
 * recursively: skills lead to bullets, buffs, effects and scripts, scripts are scanned with
 * regexes for further ids, and bullets and buffs follow chains of linked ids. Only monsters are
 * de-duplicated, and Reset empties and drops the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.gameSystem;
using Assets.script.Scene;
using Assets.script.Scene.gamePlay;
using Assets.gameSystem.bullet;

/// <summary>
/// 资源预加载类
/// </summary>
public class ResourcePreloader
{
    /// <summary>
    /// 命令通道
    /// </summary>
    private CommandChannel _channel;
    /// <summary>
    /// 战场管理器
    /// </summary>
    private BattleManager _battleManager;
    /// <summary>
    /// 预加载数据列表
    /// </summary>
    private List<ResData> _datas;
    /// <summary>
    /// 加载过的怪物id
    /// </summary>
    private List<int> monsterIDs;

    /// <summary>
    /// Captures the numeric id after CreateBuff( or CreateBoostBuff( in any letter case; the digits
    /// must follow the parenthesis directly, so CreateBuff(12345 yields 12345 while a space before
    /// the digits gives no match, and only the first argument is read.
    /// </summary>
    private Regex buffReg = new Regex(@"(CreateBoostBuff|CreateBuff)\((?<buffId>\d+)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.CultureInvariant);
    /// <summary>
    /// Captures the first argument of CreateBullet( calls, under the same
    /// digits-right-after-the-parenthesis rule.
    /// </summary>
    private Regex bulletReg = new Regex(@"CreateBullet\((?<bulletId>\d+)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.CultureInvariant);
    /// <summary>
    /// Captures ids from CreateEnemy and CreateSupport calls; AddScriptResource treats both kinds
    /// as monster ids.
    /// </summary>
    private Regex enemyReg = new Regex(@"(CreateEnemy|CreateSupport)\((?<enemyId>\d+)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.CultureInvariant);
    /// <summary>
    /// Captures PlaySound ids; AddScriptResource passes these to AddBulletResource.
    /// </summary>
    private Regex soundReg = new Regex(@"PlaySound\((?<soundId>\d+)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.CultureInvariant);
    /// <summary>
    /// Matches AddWeaponAccu calls whose first two arguments are made of digits, dots and minus
    /// signs and whose third and fourth are whole numbers, with no spaces after the commas;
    /// AddWeaponAccu(1.5,-2,700010,300001 gives effectId 700010 and bulletId 300001.
    /// </summary>
    private Regex weaponEffReg = new Regex(@"AddWeaponAccu\([\d\.\-]+,[\d\.\-]+,(?<effectId>\d+),(?<bulletId>\d+)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.CultureInvariant);

    /// <summary>
    /// Only stores the collaborators; the list and the monster id record stay null until
    /// StartPreload runs.
    /// </summary>
    public ResourcePreloader(CommandChannel channel, BattleManager manager)
    {
        _channel = channel;
        _battleManager = manager;
    }

    /// <summary>
    /// Returns the live list, not a copy; it keeps growing through the callback chain and is null
    /// before StartPreload and after Reset.
    /// </summary>
    public List<ResData> resourceDataList
    {
        get { return _datas; }
    }

    /// <summary>
    /// 开始加载
    /// </summary>
    public void StartPreload()
    {
        // Everything else runs from here or from the two load callbacks, so the list is complete
        // only once turnto_battle_notify has been sent.
        AddCommonResources();
    }

    /// <summary>
    /// 添加公共资源
    /// </summary>
    private void AddCommonResources()
    {
        // Both collections are recreated on each run, so a second StartPreload starts from an
        // empty list and forgets the monsters seen before.
        monsterIDs = new List<int>();
        _datas = new List<ResData>();
        //战斗开始对话框
        _datas.Add(ioo.resourceManager.InitResData("511001", ResType.gameObject, false));

        //数字贴图
        _datas.Add(ioo.resourceManager.InitResData("numberAtlas", ResType.png_pre, false));
        _datas.Add(ioo.resourceManager.InitResData("numberAtlas_green", ResType.png_pre, false));
        //敌方箭头
        _datas.Add(ioo.resourceManager.InitResData("MonsterArrow", ResType.png_pre, false));

        //buff提示信息
        _datas.Add(ioo.resourceManager.InitResData("700015", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("730020", ResType.gameObject, false));
        //战斗赛前外挂克制显示
        _datas.Add(ioo.resourceManager.InitResData("ATT", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("DEF1", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("SPE", ResType.gameObject, false));
        //单场战斗特效
        _datas.Add(ioo.resourceManager.InitResData("700001", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700002", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700003", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700019", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700025", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700029", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700030", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("guangzhu", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("GunPower", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("515023", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("514030", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("514032", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("514033", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("514034", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("BulletTime", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("517001", ResType.gameObject, false));  // 爆炸按钮特效
        _datas.Add(ioo.resourceManager.InitResData("boom1", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("boom2", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("boom3", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("boom4", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("boom5", ResType.gameObject, false));
        //范围特效
        _datas.Add(ioo.resourceManager.InitResData("700010", ResType.gameObject, false));        
        _datas.Add(ioo.resourceManager.InitResData("700011", ResType.gameObject, false));
        // Entries are appended without checking for ones already present, so names added above,
        // such as 700015 and 700019, appear in the list a second time.
        _datas.Add(ioo.resourceManager.InitResData("700015", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700016", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700019", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700043", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700041", ResType.gameObject, false));

        //AOE辅助工具
        _datas.Add(ioo.resourceManager.InitResData("730070", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("730010", ResType.gameObject, false));
        //炸裂模式Script
		_datas.Add(ioo.resourceManager.InitResData("740021", ResType.gameObject, false));        
        _datas.Add(ioo.resourceManager.InitResData("516002", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700042", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("700004", ResType.gameObject, false));

        //判定效果、瞄准线
        _datas.Add(ioo.resourceManager.InitResData("440060", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("440061", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("440062", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("440063", ResType.gameObject, false));
        _datas.Add(ioo.resourceManager.InitResData("battleText", ResType.gameObject, false));
        //异步加载场景数据
		SceneManager sceneManager = _battleManager.SceneManager;
        // AddSceneResource is handed to LoadJson as its callback, and every step after the fixed
        // entries runs only from that callback.
        sceneManager.LoadJson(AddSceneResource);
    }

    /// <summary>
    /// 添加场景资源
    /// </summary>
    private void AddSceneResource()
    {
        //场景贴图
        for (int i = 0; i < SceneEditorData.sceneTexNameList.Count; ++i)
        {
            // Each scene texture name is added as a png entry; the elements are cast to string, so
            // a non-string element would throw InvalidCastException.
            _datas.Add(ioo.resourceManager.InitResData((string)SceneEditorData.sceneTexNameList[i], ResType.png, false));
        }
        // Runs only after the scene textures are in the list; it reads SceneEditorData.SceneId
        // further on for the scene's preload ids.
        AddCombatantResource();
	}

    /// <summary>
    /// 添加作战人员资源
    /// </summary>
    private void AddCombatantResource()
    {
        //加载其他玩家的预加载资源
        BattleFieldBusinessObject battleFieldBO = (BattleFieldBusinessObject)_channel.PostCommand("getBusiness", "battleField");
        // The business object comes from a direct cast, so a result of any other type throws
        // instead of being skipped; each fighting player goes through AddRoleResource.
        for (int i = 0; i < battleFieldBO.FightingPlayerInfos.Count; ++i)
        {
            AddRoleResource(battleFieldBO.FightingPlayerInfos[i]);
        }
        //加载自己的预加载资源
        VSpriteInfo selfVSkittenVO = _channel.PostCommand("getEmployPlayerVO") as VSpriteInfo;
        // The player's own data is read with as, so a null result is passed on, and
        // AddRoleResource returns at once for it.
        AddRoleResource(selfVSkittenVO);
        //加载支援姬的预加载资源
        SupportData supportData = _channel.PostCommand("getSupportGirlData") as SupportData;
        if (supportData != null)
        {
            // The support data keeps its skill id as text, parsed here with int.Parse; only this
            // skill's preloadUnitIds are used, and they are treated as monster ids.
            SkillData skillData = _channel.PostCommand("getSystemData", 64, int.Parse(supportData.skillID)) as SkillData;
            if (skillData.preloadUnitIds != string.Empty)
            {
                // This list is comma-separated, unlike the '|' lists elsewhere, and empty parts
                // are skipped, so "101,,102" yields monsters 101 and 102.
                string[] suougongMonsters = skillData.preloadUnitIds.Split(',');
                for (int i = 0; i < suougongMonsters.Length; ++i)
                {
                    if (suougongMonsters[i] != null && suougongMonsters[i] != string.Empty)
                    {
                        int monsterID = int.Parse(suougongMonsters[i]);
                        AddMonsterResource(monsterID);
                    }
                }
            }
        }
        //加载场景预加载资源
        BattlesceneData sceneData = _channel.PostCommand("getSystemData", 4, SceneEditorData.SceneId) as BattlesceneData;
        // Scene preload ids are '|'-separated monster ids; AddMonsterResource skips any id already
        // recorded in this run.
        string[] sceneMonsterIds = sceneData.preloadIds.Split('|');
        foreach (string monsterId in sceneMonsterIds)
        {
            if (monsterId != null && monsterId != string.Empty)
            {
                AddMonsterResource(int.Parse(monsterId));
            }
        }
        //异步加载关卡配置json
        _battleManager.SpriteManager.enemyManager.LoadSceneConfigJson(AddBattleSceneMonstersResource);
    }

    /// <summary>
    /// 添加战斗场景怪物资源
    /// </summary>
    private void AddBattleSceneMonstersResource()
    {
        // Runs as the callback of LoadSceneConfigJson and reads the wave entries from the enemy
        // manager after that load calls back.
        List<WaveEnemyData> configs = _battleManager.SpriteManager.enemyManager.GetEnemyDatas();
        foreach(WaveEnemyData waveEnemyData in configs)
        {
            // Only a wave entry whose Type equals exactly "trap" (a case-sensitive comparison) has
            // its EnemyId treated as a bullet id; every other type is loaded as a monster.
            if (waveEnemyData.Type == "trap")
            {
                AddBulletResource(waveEnemyData.EnemyId);
            } else
            {
                AddMonsterResource(waveEnemyData.EnemyId);
            }
        }
        
        // Last step of the chain: it is sent after the wave entries are added, and nothing further
        // is appended to the list by this class.
        _channel.Notify("turnto_battle_notify");
    }

    /// <summary>
    /// 添加女孩子的资源
    /// </summary>
    /// <param name="vsInfo"></param>
    private void AddRoleResource(VSpriteInfo vsInfo)
    {
        // Null players are skipped; this also covers the as cast used for the player's own data.
        if (vsInfo == null)
        {
            return;
        }
        //加载自机资源
        OutfitData outfitData = _channel.PostCommand("getSystemData", 47, vsInfo.GetOutfitIdByIndex(0)) as OutfitData;
        // Only the outfit, addons and weapon at index 0 are read here; a second weapon is handled
        // further down.
        OtakuOutfitInfo outfitInfo = new OtakuOutfitInfo();
        // InitData with the limit-break level supplies the passive skill ids, while the model,
        // fire model, skill and script come straight from the table row.
        outfitInfo.InitData(outfitData, vsInfo.limitBreakLevelOutfit);
        AddModelResource(outfitData.modelID);
        AddModelResource(outfitData.fireModelID);
        AddSkillResource(outfitData.skillID);
        AddScriptResource(outfitData.script);
        if (outfitInfo.PassiveSkillIDs != null && outfitInfo.PassiveSkillIDs != string.Empty)
        {
            // Passive ids are '|'-separated, and unlike the monster lists their empty parts are
            // not filtered, so every part must convert to an integer.
            string[] passiveSkillIDs = outfitInfo.PassiveSkillIDs.Split('|');
            for (int i = 0; i < passiveSkillIDs.Length; ++i)
            {
                AddSkillResource(System.Convert.ToInt32(passiveSkillIDs[i]));
            }
        }

        //加载菲儿资源
        AddonsData addonsData = _channel.PostCommand("getSystemData", 1, vsInfo.GetAddonsIdByIndex(0)) as AddonsData;
        OtakuAddonsInfo addonsInfo = new OtakuAddonsInfo();
        addonsInfo.InitData(addonsData, vsInfo.limitBreakLevelAddons);
        AddModelResource(addonsData.modelID);
        // Unlike the outfit, the addons skill, buff and script come from the initialised info
        // rather than the raw row; only the model id is read from the row.
        AddSkillResource(addonsInfo.skillID);
        AddBuffResource(addonsInfo.localFileData.buffID);
        AddScriptResource(addonsInfo.localFileData.script);
        if (addonsInfo.PassiveSkillIDs != null && addonsInfo.PassiveSkillIDs != string.Empty)
        {
            string[] passiveSkillIDs = addonsInfo.PassiveSkillIDs.Split('|');
            for (int i = 0; i < passiveSkillIDs.Length; ++i)
            {
                AddSkillResource(System.Convert.ToInt32(passiveSkillIDs[i]));
            }
        }   

        //加载缪武资源
        WeaponData weaponData = _channel.PostCommand("getSystemData", 74, vsInfo.GetWeaponIdByIndex(0)) as WeaponData;
        OtakuWeaponInfo weaponInfo = new OtakuWeaponInfo();
        weaponInfo.InitData(weaponData, vsInfo.GetWeaponBreakLevelByIndex(0));
        AddModelResource(weaponData.modelID);
        // The weapon's preloadUnitIds go through AddEffectsResource, where each id may count as a
        // bullet, an effect, a monster or a buff.
        AddEffectsResource(weaponData.preloadUnitIds);
        AddBuffResource(weaponData.buffID);
        AddScriptResource(weaponData.script);
        // Bullet ids are read from the weapon info built with this weapon's break level, not from
        // the table row.
        foreach (int bulletId in weaponInfo.bulletIDs)
        {
            AddBulletResource(bulletId);
        }
        if (weaponInfo.PassiveSkillIDs != null && weaponInfo.PassiveSkillIDs != string.Empty)
        {
            string[] passiveSkillIDs = weaponInfo.PassiveSkillIDs.Split('|');
            for (int i = 0; i < passiveSkillIDs.Length; ++i)
            {
                AddSkillResource(System.Convert.ToInt32(passiveSkillIDs[i]));
            }
        }
        // A second weapon is loaded only when the player has more than one weapon and that
        // weapon's id is positive; the steps repeat those for the first weapon.
        if (vsInfo.WeaponCount() > 1 && vsInfo.GetWeaponIdByIndex(1) > 0)
        {
            weaponData = _channel.PostCommand("getSystemData", 74, vsInfo.GetWeaponIdByIndex(1)) as WeaponData;
            weaponInfo = new OtakuWeaponInfo();
            weaponInfo.InitData(weaponData, vsInfo.GetWeaponBreakLevelByIndex(1));
            AddModelResource(weaponData.modelID);
            AddEffectsResource(weaponData.preloadUnitIds);
            AddBuffResource(weaponData.buffID);
            AddScriptResource(weaponData.script);
            foreach (int bulletId in weaponInfo.bulletIDs)
            {
                AddBulletResource(bulletId);
            }
            if (weaponInfo.PassiveSkillIDs != null && weaponInfo.PassiveSkillIDs != string.Empty)
            {
                string[] passiveSkillIDs = weaponInfo.PassiveSkillIDs.Split('|');
                for (int i = 0; i < passiveSkillIDs.Length; ++i)
                {
                    AddSkillResource(System.Convert.ToInt32(passiveSkillIDs[i]));
                }
            }
        }
    }

    /// <summary>
    /// 加载怪物资源
    /// </summary>
    /// <param name="monsterId"></param>
    private void AddMonsterResource(int monsterId)
    {
        // Ids are recorded before the monster's skills, scripts and preloads are read, so one that
        // names the monster again stops here. A monster with no table row is never recorded, so it
        // is looked up again and logged on each request.
        if (monsterIDs.IndexOf(monsterId) >= 0)
        {
            return;
        }
		MonsterData monsterData = _channel.PostCommand("getSystemData", 42, monsterId) as MonsterData;
        if (monsterData == null)
        {
            UnityEngine.Debug.LogError("没有找到怪物数据:" + monsterId);
            return;
        }
        monsterIDs.Add(monsterId);
        //加载怪物模型资源
        AddModelResource(monsterData.modelID);
        //加载怪物技能资源
        string[] skillIds = monsterData.skillIDs.Split('|');
        // skillIDs is '|'-separated, and empty parts are skipped.
        foreach (string skillId in skillIds)
        {
            if (skillId != null && skillId != string.Empty)
            {
                AddSkillResource(System.Convert.ToInt32(skillId));
            }
        }

        //加载怪物AI资源
        string[] aiIdStrs = monsterData.AIIDs.Split('|');
        int[] aiIds = new int[aiIdStrs.Length];
        // An empty AIIDs field splits into one empty string, and the monster's own id is then used
        // as its AI id; "5|7" gives AI ids 5 and 7, and a part that is not a number throws in
        // Convert.ToInt32.
        if (aiIdStrs.Length == 1 && aiIdStrs[0] == string.Empty)
        {
            aiIds[0] = monsterData.id;
        }
        else
        {
            for (int i = 0; i < aiIdStrs.Length; ++i)
            {
                aiIds[i] = System.Convert.ToInt32(aiIdStrs[i]);
            }
        }

        foreach(int aiId in aiIds)
        {
            // AI ids of zero or less are ignored, and a missing AI row is skipped without a log;
            // each AI row adds up to four skills, namely those with positive ids.
            if (aiId > 0)
            {
                AiData aiData = _channel.PostCommand("getSystemData", 3, aiId) as AiData;
                if (aiData != null)
                {
                    if (aiData.skill_1 > 0)
                    {
                        AddSkillResource(aiData.skill_1);
                    }
                    if (aiData.skill_2 > 0)
                    {
                        AddSkillResource(aiData.skill_2);
                    }
                    if (aiData.skill_3 > 0)
                    {
                        AddSkillResource(aiData.skill_3);
                    }
                    if (aiData.skill_4 > 0)
                    {
                        AddSkillResource(aiData.skill_4);
                    }
                }
            }
        }

        //加载死亡特效
        string[] deadEffects = monsterData.DeadEffectIDs.Split('|');
        // Death effects are '|'-separated; empty parts are skipped and each other part goes to
        // AddEffectResource.
        foreach (string effectId in deadEffects)
        {
            if (effectId != string.Empty)
            {
                AddEffectResource(System.Convert.ToInt32(effectId));
            }
        }
    }

    /// <summary>
    /// 加载模型资源
    /// </summary>
    /// <param name="modelId"></param>
    private void AddModelResource(int modelId)
    {
        // Model id 0 means no model, which matters for the outfit's optional fire model; any other
        // id must have a row in table 41.
        if (modelId == 0)
        {
            return;
        }
		ModelData modelData = _channel.PostCommand("getSystemData", 41, modelId) as ModelData;
        // partIDs is '#'-separated, so "11#12" adds the prefab names of parts 11 and 12; every
        // part id must be numeric and present in table 48.
        string[] modelPartIds = modelData.partIDs.Split('#');
        for (int i = 0; i < modelPartIds.Length; ++i)
        {
            int partId = System.Convert.ToInt32(modelPartIds[i]);
			PartData partData = _channel.PostCommand("getSystemData", 48, partId) as PartData;
            AddRes(partData.prefabName);
        }
    }

    /// <summary>
    /// 加载技能资源
    /// </summary>
    /// <param name="skillId"></param>
    private void AddSkillResource(int skillId)
    {
        if (skillId == 0)
        {
            return;
        }

        // Skills are read straight from FileDataManagerLagacy rather than through the channel, and
        // a missing row quietly ends this method.
        SkillData skillData = FileDataManagerLagacy.GetInstance().GetSystemData(64, skillId) as SkillData;
        if (skillData == null)
        {
            return;
        }
        //加载技能发射时的子弹资源
        if (skillData.bulletID < 500000)
        {
            // Ids below 500000 are bullet ids, and an id of 0 reaches AddBulletResource and stops
            // there; from 500000 up the id names a bullet group in table 8, and only that group's
            // single bulletID is followed.
            AddBulletResource(skillData.bulletID);
        }
        else
        {
            //子弹组
            BulletgroupData bulletGroupData = FileDataManagerLagacy.GetInstance().GetSystemData(8, skillData.bulletID) as BulletgroupData;
            AddBulletResource(bulletGroupData.bulletID);
        }
        //加载技能预加载单位
        AddEffectsResource(skillData.preloadUnitIds);

        // SkillInfo is built only to read its feature and layer id lists; each listed id must have
        // a row in the effect table, and that row's path is added.
        SkillInfo skill = new SkillInfo(skillData, -1);
        if (skill.featureIDs != null)
        {
            foreach(string effId in skill.featureIDs)
            {
                EffectData effectData = FileDataManagerLagacy.GetInstance().GetSystemData(18, System.Convert.ToInt32(effId)) as EffectData;
                string path = effectData.path;
                AddRes(path);
            }
        }
        if (skill.layerIDs != null)
        {
            foreach (string effId in skill.layerIDs)
            {
                EffectData effectData = FileDataManagerLagacy.GetInstance().GetSystemData(18, System.Convert.ToInt32(effId)) as EffectData;
                string path = effectData.path;
                AddRes(path);
            }
        }

        // The skill's buff, along with every buff chained after it, is added before the skill
        // script is scanned.
        int nextBuffId = skillData.buffID;
        //加载技能buff
        AddBuffResource(nextBuffId);
        //加载脚本
        AddScriptResource(skillData.script);
    }

    /// <summary>
    /// 加载脚本资源
    /// </summary>
    /// <param name="script"></param>
    private void AddScriptResource(string script)
    {
        // A null or empty script adds nothing; otherwise each regex runs over the whole text in
        // turn, and every match leads to a further Add call, which can lead back here through
        // buffs.
        if (string.IsNullOrEmpty(script))
        {
            return;
        }
        MatchCollection matches = buffReg.Matches(script);
        foreach (Match match in matches)
        {
            if (match.Success)
            {
                // Group values are pure digits, so int.Parse fails only when the number is too
                // large for an int, throwing OverflowException.
                AddBuffResource(int.Parse(match.Groups["buffId"].Value));
            }
        }
        matches = bulletReg.Matches(script);
        foreach (Match match in matches)
        {
            if (match.Success)
            {
                AddBulletResource(int.Parse(match.Groups["bulletId"].Value));
            }
        }

        matches = enemyReg.Matches(script);
        foreach (Match match in matches)
        {
            if (match.Success)
            {
                // Script-created enemies share the monsterIDs record with every other monster
                // source, so each monster that has a row is expanded at most once per run.
                AddMonsterResource(int.Parse(match.Groups["enemyId"].Value));
            }
        }


        matches = soundReg.Matches(script);
        foreach (Match match in matches)
        {            
            if (match.Success)
            {
                // PlaySound ids are passed to AddBulletResource, which adds something only when
                // table 7 has a bullet with that id.
                AddBulletResource(int.Parse(match.Groups["soundId"].Value));
            }
        }

        matches = weaponEffReg.Matches(script);
        foreach (Match match in matches)
        {
            if (match.Success)
            {
                // The pattern requires both groups, so these checks pass on every successful
                // match; both ids go to AddBulletResource, which ignores any id missing from the
                // bullet table.
                if (!string.IsNullOrEmpty(match.Groups["effectId"].Value))
                {
                    AddBulletResource(int.Parse(match.Groups["effectId"].Value));
                }
                if (!string.IsNullOrEmpty(match.Groups["bulletId"].Value))
                {
                    AddBulletResource(int.Parse(match.Groups["bulletId"].Value));
                }

            }
        }

    }

    /// <summary>
    /// 加载buff资源
    /// </summary>
    /// <param name="buffId"></param>
    private void AddBuffResource(int buffId)
    {
        // Ids of zero or less add nothing.
        if (buffId > 0)
        {
            do
            {
                // Each pass adds one buff's damage and main effects, scans its script, and then
                // moves on to the buff named in its buffID field; buff 10 linking to 11, which
                // links to 0, handles both and stops, and a missing row is logged and ends the
                // chain.
                BuffData buffData = _channel.PostCommand("getSystemData", 6, buffId) as BuffData;
                if (buffData == null)
                {
                    UnityEngine.Debug.LogError("表格中没有buff数据!buffID:" + buffId);
                    return;
                }
                AddEffectResource(System.Convert.ToInt32(buffData.damageEffectID));
                AddEffectResource(System.Convert.ToInt32(buffData.effectID));
                AddScriptResource(buffData.script);
                buffId = buffData.buffID;
            } while (buffId > 0);
        }
    }

    /// <summary>
    /// 加载特效资源
    /// </summary>
    /// <param name="effIds">特效Id集合</param>
    private void AddEffectsResource(string effIds)
    {
        // Null and empty strings add nothing; otherwise the ids are '|'-separated and empty parts
        // are skipped.
        if (effIds != string.Empty && effIds != null)
        {
            string[] effectIds = effIds.Split('|');
            for (int i = 0; i < effectIds.Length; ++i)
            {
                if (effectIds[i] != null && effectIds[i] != string.Empty)
                {
                    // int.Parse throws on a part that is not a number, so every non-empty part
                    // must be numeric.
                    int effId = int.Parse(effectIds[i]);
                    if (effId > 0)
                    {
                        //攻击预加载的时候可能是子弹/特效/怪物/Buff
                        if (FileDataManagerLagacy.GetInstance().GetSystemData(7, effId) != null)
                        {
                            // The id is checked against tables 7, 18, 42 and 6, which elsewhere in
                            // this class yield bullet, effect, monster and buff rows; it is added
                            // once for every table that holds it, so an id present in two tables
                            // is loaded both ways.
                            AddBulletResource(effId);
                        }
                        if (FileDataManagerLagacy.GetInstance().GetSystemData(18, effId) != null)
                        {
                            AddEffectResource(effId);
                        }
                        if (FileDataManagerLagacy.GetInstance().GetSystemData(42, effId) != null)
                        {
                            AddMonsterResource(effId);
                        }
                        if (FileDataManagerLagacy.GetInstance().GetSystemData(6, effId) != null)
                        {
                            AddBuffResource(effId);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 加载特效资源
    /// </summary>
    /// <param name="effId"></param>
    private void AddEffectResource(int effId)
    {
        // Effect id 0 means none; any other id missing from table 18 is logged and skipped rather
        // than thrown.
        if (effId == 0)
        {
            return;
        }
        EffectData effectData = FileDataManagerLagacy.GetInstance().GetSystemData(18, effId) as EffectData;
        if (effectData == null)
        {
            UnityEngine.Debug.LogError(effId + "的特效数据为空,请检查特效表!");
            return;
        }
        // The effect's own path is added before any variants or sound.
        AddRes(effectData.path);
        if (effectData.scale < 0)
        {
            char[] param = effId.ToString().ToCharArray();
            // A negative scale combined with an id whose last digit is 0 also loads the next two
            // ids: 700040 adds 700041 and 700042, which end in 1 and 2 and so add no further
            // variants.
            if (param.Last() == '0')//如果是xxxxx0表示(石化，速度2种buff）
            {
                AddEffectResource(effId + 1);
                AddEffectResource(effId + 2);
            }

        }
        // A non-zero sound id must have a row in table 67; its path is added with type 3, which
        // AddRes turns into an mp3 entry.
        if (effectData.soundID != 0)
        {
            SoundData soundData = FileDataManagerLagacy.GetInstance().GetSystemData(67, effectData.soundID) as SoundData;
            AddRes(soundData.path, 3);
        }
    }

    /// <summary>
    /// 加载子弹资源
    /// </summary>
    /// <param name="bulletId"></param>
    private void AddBulletResource(int bulletId)
    {
        // Non-positive ids add nothing, and an id with no row in table 7 is skipped without a log;
        // only a missing cluster bullet inside the loop gets logged.
        if (bulletId <= 0)
            return;
        //加载子弹本身的资源
        if (FileDataManagerLagacy.GetInstance().GetSystemData(7, bulletId) != null)
        {
            ClusterBulletData nextBulletData = null;
            do
            {
                // Each pass expands one bullet and then, if its BulletInfo has cluster data,
                // repeats for that cluster's BulletID; the chain ends when a bullet has no cluster
                // data or when the next id has no row.
                BulletData bulletData = FileDataManagerLagacy.GetInstance().GetSystemData(7, bulletId) as BulletData;
                if (bulletData == null)
                {
                    UnityEngine.Debug.LogError("没有类型为:" + bulletId + "的子弹数据!请检查[子弹]表!");
                    break;
                }
                else
                {
                    // BulletInfo is built only to read the shoot effect ids and the cluster data,
                    // and it is destroyed at the end of each pass.
                    BulletInfo _bullet = new BulletInfo(_channel, null, bulletData, null, null);
                    AddEffectResource(bulletData.flyState);
                    AddEffectResource(bulletData.shellAnim);
                    string[] shootEffectIds = _bullet.shootEffectIds;
                    foreach (string id in shootEffectIds)
                    {
                        if (!string.IsNullOrEmpty(id))
                        {
                            AddEffectResource(System.Convert.ToInt32(id));
                        }
                    }
                    AddEffectResource(bulletData.hitMeatEffectId);
                    AddEffectResource(bulletData.defenceEffectIdf);
                    // The hit and explode effect ids go through Convert.ToInt32 before use, unlike
                    // the other effect fields, which are passed as they are.
                    AddEffectResource(System.Convert.ToInt32(bulletData.hitEffectId));
                    AddEffectResource(System.Convert.ToInt32(bulletData.explodeEffectId));
                    int buffId = bulletData.buffID;
                    AddBuffResource(buffId);
                    nextBulletData = _bullet.clusterBulletData;
                    if (nextBulletData != null)
                    {
                        bulletId = nextBulletData.BulletID;
                    }
                    _bullet.Destroy();
                }
            } while (nextBulletData != null);
        }
    }
    /// <summary>
    /// 添加预加载资源
    /// </summary>
    /// <param name="resPath">资源路径,包含资源名,如:Prefab/Character/1001/Direction_Left</param>
    /// <param name="type">资源类型</param>
    private void AddRes(string resPath,int type=0)
    {
       
        // Null or empty paths add nothing.
        if ((resPath != null) && (resPath != ""))
        {
            int index = resPath.LastIndexOf("/");//找到倒数第一个'/'的索引
            // Only the part after the last '/' is kept, so "Prefab/Character/1001/Direction_Left"
            // becomes "Direction_Left"; a path without '/' gives index -1 and is kept whole.
            string resName = resPath.Substring(index + 1);
            ResType resType;
            // Type codes: 3 and 4 give mp3, 1 gives json, 2 gives png, 5 gives excel, and 0 or any
            // other value gives a gameObject; in this class only sound paths pass a code other
            // than the default.
            switch (type)
            {
                case 3:
                case 4:
                    resType = ResType.mp3;
                    break;
                case 1:
                    resType = ResType.json;
                    break;
                case 2:
                    resType = ResType.png;
                    break;
                case 5:
                    resType = ResType.excel;
                    break;
                default:
                    resType = ResType.gameObject;
                    break;
            }
           
            _datas.Add(ioo.resourceManager.InitResData(resName, resType, false));

        }
    }
	
	public void Reset(){
		// The list is cleared before being dropped, so a caller still holding it from
		// resourceDataList sees it empty; Reset needs an earlier StartPreload, because _datas is
		// null until then.
		_datas.Clear();
        _datas = null;
	}
}
