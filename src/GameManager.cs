using System;
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// The start component: creates the channel and the managers, fills ioo, registers the business
/// objects, the modules and the commands that the game posts, loads the config data and opens the
/// login screen.
/// </summary>
public class GameManager : MonoBehaviour
{
    public CommandChannel channel;

    private Dictionary<string, BaseBusinessObject> _businessObjects = new Dictionary<string, BaseBusinessObject>();
    private Dictionary<ModuleConst, BaseModule> _modules = new Dictionary<ModuleConst, BaseModule>();
    private GameObject _preload;
    private int _tipItemID;
    private bool _tipIsSkill;
    private ShowGirlManager _showGirlManager;
    private SpriteManager _balancedBattle;

    void Awake()
    {
        channel = new CommandChannel();
        ioo.gameManager = this;
        ioo.guiCamera = GameObject.Find("UI Root/Camera").transform;
        RegBusinessObjects();
        channel.RegCommand("getBusiness", GetBusiness);
        channel.RegCommand("moduleAdd", ModuleAdd);
        channel.RegCommand("moduleRemove", ModuleRemove);
        channel.RegCommand("getSystemData", GetSystemData);
        channel.RegCommand("getSystemDataList", GetSystemDataList);
        channel.RegCommand("setUITexture", SetUITexture);
        channel.RegCommand("getOrLoadResource", GetOrLoadResource);
        channel.RegCommand("GetButtonIsOpen", GetButtonIsOpen);
        channel.RegCommand("ShowItemTip", ShowItemTip);
        channel.RegCommand("GetTipItemID", GetTipItemID);
        channel.RegCommand("GetTipIsSkill", GetTipIsSkill);
        channel.RegCommand("GetItemInfo", GetItemInfo);
        channel.RegCommand("GetGoodsInfo", GetGoodsInfo);
        channel.RegCommand("GetBossInfo", GetBossInfo);
        // The end of a battle: the result, death and revive, pause, giving up.
        channel.RegCommand("ShowResult", ShowResult);
        channel.RegCommand("onPlayerDead", OnPlayerDead);
        channel.RegCommand("playerRevive", PlayerRevive);
        channel.RegCommand("FailedImmediately", FailedImmediately);
        channel.RegCommand("showPause", ShowPause);
        channel.RegCommand("pauseGame", PauseGame);
        channel.RegCommand("resumeGame", ResumeGame);
        channel.RegCommand("getStageType", GetStageType);
        channel.RegCommand("exitSceneWin", ExitScene);
        channel.RegCommand("exitSceneFail", ExitScene);
        channel.RegCommand("openGuide", OpenGuide);
        channel.RegCommand("enterScene", EnterScene);
        channel.RegCommand("destroyAllResources", DestroyAllResources);
        PrefabInstancePool prefabPool = new PrefabInstancePool();
        channel.RegCommand("getPrefabInstanceFormPool", prefabPool.GetInstance);
        channel.RegCommand("RetrievePrefabInstance", prefabPool.RetrieveInstance);
        // The hall's Live2D girl and the show girls; their commands are registered here.
        _showGirlManager = new ShowGirlManager(channel);
        channel.RegCommand("createLive2D", CreateLive2D);
        channel.RegCommand("removeAllLive2D", RemoveAllLive2D);
        channel.RegCommand("addLive2d", AddLive2D);
        channel.RegCommand("ChangeSuitOnLive2D", ChangeSuitOnLive2D);
        channel.RegCommand("moveLive2D", MoveLive2D);
        channel.RegCommand("setLive2DExpression", SetLive2DExpression);
        channel.RegCommand("setLive2DRandomIdle", SetLive2DRandomIdle);
        channel.RegCommand(CommandName.SetShowGirlAction, SetShowGirlAction);
        channel.RegCommand(BattleFieldCommandConst.CREATE_SPRITE_TO_SHOW_GIRL_SCENE, CreateShowGirl);
        channel.RegCommand(BattleFieldCommandConst.DESTROY_SHOW_GIRL_SCENE, DestroyShowGirls);
        channel.RegCommand("createModelToChange", CreateModelToChange);
        ItemViewer.SetChannel(channel);

        ioo.resourceManager = gameObject.AddComponent<ResourceManager>();
        ioo.panelManager = gameObject.AddComponent<PanelManager>();
        ioo.panelManager.Init(channel);
        ioo.fileDataManager = new FileDataManager();
        Dictionary<string, Action<ResponseDataPack>> processers = new Dictionary<string, Action<ResponseDataPack>>();
        new MessageProcessor(channel, processers);
        ioo.httpManager = gameObject.AddComponent<HttpManager>();
        ioo.httpManager.Init(channel, processers);
        channel.Net = ioo.httpManager;
        SoundManager.Init(channel);
        gameObject.AddComponent<FloatPanelManager>();
    }

    void Start()
    {
        // Shown while the config data loads; the login module removes it once its view is built.
        _preload = new GameObject("Preload");
        _preload.transform.parent = GameObject.Find("UI Root/Camera/uiLayer").transform;
        ioo.resourceManager.Load2_Res(LoadDataComplete);
    }

    private void LoadDataComplete()
    {
        DataList dataList = ScriptableObject.CreateInstance<DataList>();
        JsonUtility.FromJsonOverwrite(ioo.resourceManager.GetResource<TextAsset>(GameState.Geti18nName("excelData")).text, dataList);
        ioo.fileDataManager.Init(dataList);

        new AnimationLoading(channel);
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_LOGIN);
    }

    public void RemovePreload()
    {
        if (_preload)
        {
            Destroy(_preload);
        }
    }

    private void RegBusinessObjects()
    {
        _businessObjects["user"] = new GameUserBusinessObject(channel);
        _businessObjects["item"] = new ItemBusinessObject(channel);
        _businessObjects["girl"] = new GirlBusinessObject(channel);
        _businessObjects["viewItem"] = new ViewItemBusinessObject(channel);
        _businessObjects["sceneDrop"] = new SceneDropBusinessObject(channel);
        _businessObjects["countList"] = new CountListBusinessObject(channel);
        _businessObjects["task"] = new TaskBusinessObject(channel);
        _businessObjects["employ"] = new EmployBusinessObject(channel);
        _businessObjects["scene"] = new SceneBusinessObject(channel);
        _businessObjects["activity"] = new ActivityBusinessObject(channel);
        _businessObjects["supporter"] = new SupporterBusinessObject(channel);
        _businessObjects["achievement"] = new AchievementBusinessObject(channel);
        _businessObjects["coreAddition"] = new CoreAdditionBusinessObject(channel);
        _businessObjects["union"] = new UnionBusinessObject(channel);
        _businessObjects["mail"] = new MailBusinessObject(channel);
        _businessObjects["roleInfo"] = new RoleInfoBusinessObject(channel);
        _businessObjects["friend"] = new FriendBusinessObject(channel);
        _businessObjects["chapter"] = new ChapterBusinessObject(channel);
        _businessObjects["battleField"] = new BattleFieldBusinessObject(channel);
    }

    private object GetBusiness(object[] values)
    {
        BaseBusinessObject businessObject;
        _businessObjects.TryGetValue((string)values[0], out businessObject);
        return businessObject;
    }

    private BaseModule CreateModule(ModuleConst moduleConst)
    {
        switch (moduleConst)
        {
            case ModuleConst.MODULE_LOGIN: return new LoginModule(channel);
            case ModuleConst.MODULE_CHAT: return new ChatModule(channel);
            case ModuleConst.MODULE_FRIENDCONFIRM: return new FriendConfirmModule(channel);
            case ModuleConst.MODULE_FRIEND: return new FriendModule(channel);
            case ModuleConst.MODULE_UNION: return new UnionModule(channel);
            case ModuleConst.MODULE_MAIN: return new MainModule(channel);
            case ModuleConst.MODULE_MAINGIRLS: return new MainGirlsModule(channel);
            case ModuleConst.MODULE_SUPPORT_GIRLS: return new SupportGirlsModule(channel);
            case ModuleConst.MODULE_ROOM: return new RoomModule(channel);
            case ModuleConst.MODULE_HOME: return new HomeModule(channel);
            case ModuleConst.MODULE_STRIKE: return new StrikeModule(channel);
            case ModuleConst.MODULE_ACTIVITY: return new ActivityModule(channel);
            case ModuleConst.MODULE_READY_FIGHT: return new ReadyFightMoudle(channel);
            case ModuleConst.MODULE_CONTROLLERANIMATION: return new ControllerLoading(channel);
            case ModuleConst.MODULE_MAIL: return new MailModule(channel);
            case ModuleConst.MODULE_RECHARGE: return new RechargeModule(channel);
            case ModuleConst.MODULE_SHOP: return new ShopModule(channel);
            case ModuleConst.MODULE_TIMESHOP: return new TimeShopModule(channel);
            case ModuleConst.MODULE_ROOT_BG: return new BackgroundModule(channel);
            case ModuleConst.MODULE_ITEMTIP: return new ItemTipModule(channel);
            case ModuleConst.MODULE_SET_NICKNAME: return new SetNickNameModule(channel);
            case ModuleConst.MODULE_USERINFO: return new UserInfoModule(channel);
            case ModuleConst.MODULE_SIGNIN: return new SignInModule(channel);
            case ModuleConst.MODULE_ENERGY: return new EnergyModule(channel);
            case ModuleConst.MODULE_BUY_COIN: return new BuyCoinModule(channel);
            case ModuleConst.MODULE_EQUIP_INFO: return new EquipInfoModule(channel);
            case ModuleConst.MODULE_EQUIP_SETTING: return new EquipSettingModule(channel);
            case ModuleConst.MODULE_GIRL_LEVELUP: return new GirlLevelUpModule(channel);
            case ModuleConst.MODULE_DEVELOP: return new DevelopModule(channel);
            case ModuleConst.MODULE_SLOT: return new SlotModule(channel);
            case ModuleConst.MODULE_EQUIPMAP: return new EquipMapModule(channel);
            case ModuleConst.MODULE_BAG: return new BagModule(channel);
            case ModuleConst.MODULE_WAREHOUSE: return new WareHouseModule(channel);
            case ModuleConst.MODULE_FORTUNE: return new FortuneModel(channel);
            case ModuleConst.MODULE_RANK: return new RankModule(channel);
            case ModuleConst.MODULE_ACHIEVE: return new AchieveModule(channel);
            case ModuleConst.MODULE_FIGHT_RESULT: return new FightResultModule(channel);
            case ModuleConst.MODULE_REVIVE: return new ReviveModule(channel);
            case ModuleConst.MODULE_PAUSE: return new PauseModule(channel);
        }
        Debug.LogWarning("No module for " + moduleConst);
        return null;
    }

    private object ModuleAdd(object[] values)
    {
        ModuleConst moduleConst = (ModuleConst)(int)values[0];
        if (!_modules.ContainsKey(moduleConst))
        {
            BaseModule module = CreateModule(moduleConst);
            if (module != null)
            {
                _modules[moduleConst] = module;
            }
        }
        return null;
    }

    private object ModuleRemove(object[] values)
    {
        ModuleConst moduleConst = (ModuleConst)(int)values[0];
        BaseModule module;
        if (_modules.TryGetValue(moduleConst, out module))
        {
            _modules.Remove(moduleConst);
            module.OnModuleDestroy();
        }
        return null;
    }

    // "getSystemData" takes a table number and an id; "getSystemDataList" answers the whole table
    // whatever follows the table number (the friend view passes a trailing 0).
    private object GetSystemData(object[] values)
    {
        return ioo.fileDataManager.GetSystemData(Convert.ToInt32(values[0]), values.Length > 1 ? Convert.ToInt32(values[1]) : -1);
    }

    private object GetSystemDataList(object[] values)
    {
        return ioo.fileDataManager.GetSystemData(Convert.ToInt32(values[0]));
    }

    // A further value (1) shows the texture once its picture is there: the story hides a
    // portrait's frame until its face has loaded, and a face after a line without one.
    private object SetUITexture(object[] values)
    {
        UITexture texture = (UITexture)values[0];
        string name = (string)values[1];
        bool show = values.Length > 2;
        ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(name, ResType.png), key =>
        {
            if (texture)
            {
                texture.mainTexture = ioo.resourceManager.GetResource<Texture2D>(name);
                if (show)
                {
                    NGUITools.SetActive(texture.gameObject, true);
                }
            }
        });
        return null;
    }

    private object GetOrLoadResource(object[] values)
    {
        return ioo.resourceManager.GetResource(Convert.ToString(values[0]), Convert.ToInt32(values[1]));
    }

    // A button is open once the main task has passed the task whose row names it; with no main
    // task left, every button is open.
    private object GetButtonIsOpen(object[] values)
    {
        int buttonId = Convert.ToInt32(values[0]);
        ProtoUserTask mainTask = ((TaskBusinessObject)_businessObjects["task"]).GetMainTask();
        if (mainTask == null)
        {
            return true;
        }
        foreach (TaskData data in ((Dictionary<int, TaskData>)ioo.fileDataManager.GetSystemData(71)).Values)
        {
            if (data.open == buttonId)
            {
                return mainTask.taskID > data.id;
            }
        }
        return true;
    }

    // The tip module reads the id and the skill flag back through "GetTipItemID" and
    // "GetTipIsSkill" once its view is built.
    private object ShowItemTip(object[] values)
    {
        _tipItemID = Convert.ToInt32(values[0]);
        _tipIsSkill = (bool)values[1];
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_ITEMTIP);
        return null;
    }

    private object GetTipItemID(object[] values)
    {
        return _tipItemID;
    }

    private object GetTipIsSkill(object[] values)
    {
        return _tipIsSkill;
    }

    // Null for an id that has no row, so the tips remove themselves instead of showing nothing.
    private object GetItemInfo(object[] values)
    {
        int itemID = Convert.ToInt32(values[0]);
        if (ioo.fileDataManager.GetSystemData(Util.GetExcelType(itemID), itemID) == null)
        {
            return null;
        }
        return ItemInfo.GetItemInfo(channel, itemID);
    }

    // values: the item's id (as text) and a flag its callers pass as true; answers the item's
    // fields that the reward alerts read, its "name".
    private object GetGoodsInfo(object[] values)
    {
        Dictionary<string, string> goods = new Dictionary<string, string>();
        goods["name"] = ItemInfo.GetItemInfo(channel, Convert.ToInt32(values[0])).Name;
        return goods;
    }

    // The emergency stage for the hall: the first timed stage (sceneType 2) that the player's gold
    // stars unlock, once the boss time (user.bossSceneTime, Unix seconds) has passed; else null.
    private object GetBossInfo(object[] values)
    {
        ProtoGameUser user = ((GameUserBusinessObject)_businessObjects["user"]).gameUserProto;
        if (user.bossSceneTime > GameState.GetNowUnixTime())
        {
            return null;
        }
        foreach (SceneData data in ((Dictionary<int, SceneData>)ioo.fileDataManager.GetSystemData(61)).Values)
        {
            if (data.sceneType == 2 && data.venus <= user.goldStarNum)
            {
                SceneVO vo = new SceneVO();
                vo.sceneData = data;
                vo.userScene = ((SceneBusinessObject)_businessObjects["scene"]).GetSceneById(data.id);
                return vo;
            }
        }
        return null;
    }

    // The battle of the stage in sceneDrop: BattleField loads it and runs it.
    private object EnterScene(object[] values)
    {
        new GameObject("BattleField").AddComponent<BattleField>().Enter(channel);
        return null;
    }

    // Before the battle: the hall's loaded resources are let go.
    private object DestroyAllResources(object[] values)
    {
        ioo.resourceManager.ClearResDic();
        return null;
    }

    // Forwards the mouse to the Live2D models each frame.
    void Update()
    {
        _showGirlManager.Update();
    }

    // "createLive2D" takes the id, x, y and, for a girl, the Live2D suit of her clothes (missing or
    // null: the base model).
    private object CreateLive2D(object[] values)
    {
        _showGirlManager.CreateLive2D(Convert.ToInt32(values[0]), Live2DSuit(values, 3), Convert.ToSingle(values[1]), Convert.ToSingle(values[2]), 0);
        return null;
    }

    private static int Live2DSuit(object[] values, int index)
    {
        int suit;
        return values.Length > index && int.TryParse(values[index] as string, out suit) ? suit : -1;
    }

    private object RemoveAllLive2D(object[] values)
    {
        _showGirlManager.RemoveAllLive2D();
        return null;
    }

    // The home girl: the first girl on duty in her clothes, else the default model, as the shop,
    // the girls screen and the union place her.
    private object AddLive2D(object[] values)
    {
        GirlBusinessObject girls = (GirlBusinessObject)_businessObjects["girl"];
        foreach (KeyValuePair<int, ProtoDutyStatus> pair in girls.girlsDutyStatue)
        {
            if (pair.Value == ProtoDutyStatus.OnDuty)
            {
                return channel.PostCommand("createLive2D", pair.Key, 1, 0.11f, girls.GetCurrentClothById(pair.Key));
            }
        }
        return channel.PostCommand("createLive2D", -1, 1, 0.11f);
    }

    private object ChangeSuitOnLive2D(object[] values)
    {
        _showGirlManager.ChangeSuitOnLive2D(Convert.ToInt32(values[0]), Live2DSuit(values, 1));
        return null;
    }

    private object MoveLive2D(object[] values)
    {
        _showGirlManager.MoveLive2D(Convert.ToInt32(values[0]), values.Length > 1 ? Convert.ToInt32(values[1]) : 1);
        return null;
    }

    private object SetLive2DExpression(object[] values)
    {
        _showGirlManager.SetLive2DExpression(Convert.ToInt32(values[0]), (string)values[1]);
        return null;
    }

    private object SetLive2DRandomIdle(object[] values)
    {
        _showGirlManager.SetLive2DRandomIdle(Convert.ToInt32(values[0]), (bool)values[1]);
        return null;
    }

    // Without an action name the show girl goes back to idle, as RoleDisplay does after a change.
    private object SetShowGirlAction(object[] values)
    {
        _showGirlManager.SetShowGirlAction(Convert.ToInt32(values[0]), values.Length > 1 ? (string)values[1] : "idle");
        return null;
    }

    // The show girl of the equip setting, ready fight and friend screens: values[0] is her
    // VSpriteInfo; answers her id, which the later model changes and actions name.
    private object CreateShowGirl(object[] values)
    {
        return _showGirlManager.CreateShowGirl((VSpriteInfo)values[0]).Info.id;
    }

    private object DestroyShowGirls(object[] values)
    {
        _showGirlManager.DestroyShowGirls();
        return null;
    }

    // values: the show girl's id, the OtakuOutfitType of the part (LEG, WEAPON or CANON), the item
    // id, and optionally the girl's id. An item without a row (0: the slot is empty) changes
    // nothing, as creating the show girl skips it.
    private object CreateModelToChange(object[] values)
    {
        int combatantId = Convert.ToInt32(values[0]);
        int type = Convert.ToInt32(values[1]);
        int itemId = Convert.ToInt32(values[2]);
        if (_showGirlManager.GetShowGirlById(combatantId) == null || ioo.fileDataManager.GetSystemData(Util.GetExcelType(itemId), itemId) == null)
        {
            return null;
        }
        if (type == OtakuOutfitType.LEG)
        {
            _showGirlManager.ChangeOutfitById(combatantId, itemId);
        }
        else if (type == OtakuOutfitType.WEAPON)
        {
            _showGirlManager.ChangeWeaponById(combatantId, itemId);
        }
        else if (type == OtakuOutfitType.CANON)
        {
            _showGirlManager.ChangeAddonsById(combatantId, itemId);
        }
        return null;
    }

    // The unit manager of the battle that "enterScene" made, or null when no battle is on.
    private SpriteManager BattleSprites()
    {
        GameObject field = GameObject.Find("BattleField");
        return field != null ? field.GetComponent<SpriteManager>() : null;
    }

    // The battle is decided (a lost mission at once, a won one when the win pose ends): the stage's
    // goals are judged and what the battle counted goes to the server once, whose "battle_balance"
    // reply opens the result.
    private object ShowResult(object[] values)
    {
        SpriteManager sprites = BattleSprites();
        if (sprites == null || sprites == _balancedBattle)
        {
            return null;
        }
        _balancedBattle = sprites;
        SceneDropBusinessObject sceneDrop = (SceneDropBusinessObject)_businessObjects["sceneDrop"];
        Assets.Scripts.extension.sprite.statistics.Statistics statistics = sprites.Statistics;
        int star = JudgeGoals(sceneDrop, statistics);
        ioo.httpManager.HTTP_BATTLE_BALANCE(sceneDrop.currentLevelID, Mathf.RoundToInt(statistics.FightTime), statistics.MaxCombo, statistics.BeDamage, sceneDrop.WaveNum, star);
        return null;
    }

    // Each goal of the stage (the ScenegoalTable ids in its scenegoalRequest) against the battle's
    // counts, as ScenegoalData's types say; a lost battle meets none. The results go to the win
    // screen's review. The star: 0 lost, 1 won (silver), 2 won with every goal met (gold).
    private int JudgeGoals(SceneDropBusinessObject sceneDrop, Assets.Scripts.extension.sprite.statistics.Statistics statistics)
    {
        List<ConditionResult> results = new List<ConditionResult>();
        BattlesceneData battle = ioo.fileDataManager.GetSystemData(SystemDataType.BATTLE_DATA, sceneDrop.currentLevelID) as BattlesceneData;
        bool allMet = true;
        if (battle != null && !string.IsNullOrEmpty(battle.scenegoalRequest))
        {
            foreach (string id in battle.scenegoalRequest.Split(';'))
            {
                ScenegoalData goal = ioo.fileDataManager.GetSystemData(SystemDataType.TEXT_REQUEST, int.Parse(id)) as ScenegoalData;
                float limit = float.Parse(goal.arg1, System.Globalization.CultureInfo.InvariantCulture);
                ConditionResult result = new ConditionResult();
                result.Description = goal.descript;
                switch (goal.type)
                {
                    case 1: result.IsCompleted = Mathf.RoundToInt(statistics.FightTime) <= limit; break;
                    case 2: result.IsCompleted = statistics.MaxCombo >= limit; break;
                    case 3: result.IsCompleted = statistics.BeDamage <= limit; break;
                }
                result.IsCompleted = result.IsCompleted && sceneDrop.battleResult;
                allMet = allMet && result.IsCompleted;
                results.Add(result);
            }
        }
        sceneDrop.SetConditionResultList(results);
        return !sceneDrop.battleResult ? 0 : allMet ? 2 : 1;
    }

    // The girl under control has died (Action_dead): a living girl of the team takes over, else
    // the revive dialog opens; once the battle is decided (a lost defence's fail screen) neither.
    private object OnPlayerDead(object[] values)
    {
        SpriteManager sprites = BattleSprites();
        if (sprites != null && !sprites.GetComponent<scene.sceneMissions.SceneMission>().IsOver && !sprites.SwapOwnPlayer())
        {
            channel.PostCommand("moduleAdd", ModuleConst.MODULE_REVIVE);
        }
        return null;
    }

    // The server took the revive: the dead girl shows again and stands up with full life.
    private object PlayerRevive(object[] values)
    {
        SpriteManager sprites = BattleSprites();
        if (sprites != null && sprites.ActiveCombant != null)
        {
            sprites.ActiveCombant.roleProxy.visible = true;
            sprites.ActiveCombant.roleProxy.Revive();
        }
        return null;
    }

    // Giving up (the revive dialog's cancel, the pause screen's quit) loses the battle.
    private object FailedImmediately(object[] values)
    {
        SpriteManager sprites = BattleSprites();
        if (sprites != null)
        {
            sprites.GetComponent<scene.sceneMissions.SceneMission>().GameFailed();
        }
        return null;
    }

    private object ShowPause(object[] values)
    {
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_PAUSE);
        return null;
    }

    private object PauseGame(object[] values)
    {
        return SetBattlePaused(true);
    }

    private object ResumeGame(object[] values)
    {
        return SetBattlePaused(false);
    }

    private object SetBattlePaused(bool paused)
    {
        SpriteManager sprites = BattleSprites();
        if (sprites != null)
        {
            sprites.IsPaused = paused;
        }
        return null;
    }

    // The result screen closes, won or lost: the battle's units, field and HUD go and the game is
    // in the hall again; the loading screen then brings the stage map ("turnto_hall_notify").
    private object ExitScene(object[] values)
    {
        SpriteManager sprites = BattleSprites();
        if (sprites == null)
        {
            return null;
        }
        sprites.DestroyHash();
        // At once: the field's units are gone, so nothing of it may step again this frame; its
        // OnDestroy takes the HUD away.
        DestroyImmediate(sprites.gameObject);
        channel.RegCommand("getStageType", GetStageType);
        return null;
    }

    // The guide step that a story dialogue ends on (ChatMono), by its Guide row.
    private object OpenGuide(object[] values)
    {
        new GuideModule(channel, (GuideData)ioo.fileDataManager.GetSystemData(25, Convert.ToInt32(values[0])));
        return null;
    }

    // Outside a battle the game is in the hall; the battle answers "battle" while it runs.
    private object GetStageType(object[] values)
    {
        return "hall";
    }
}
