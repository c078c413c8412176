using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.script.Scene;
using Assets.gameSystem.bullet;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// The battle in the scene, from "enterScene" to its end: it reads the stage in sceneDrop into the
/// battleField business object, builds the centers, the unit manager, the mission and the HUD,
/// gathers the stage's resources (ResourcePreloader, then the loading screen's
/// "GetPreloadResourceList"), and on "enterSceneReady" puts the girls on the field; then it steps
/// the battle every frame and answers the commands its units post.
/// </summary>
public class BattleField : MonoBehaviour
{
    private CommandChannel _channel;
    private BattleFieldBusinessObject _battleData;
    private ControlCenter _controlCenter;
    private DataCenter _dataCenter;
    private ViewCenter _viewCenter;
    private SpriteManager _spriteManager;
    private scene.sceneMissions.SceneMission _sceneMission;
    private BattleManager _battleManager;
    private ResourcePreloader _preloader;
    private BattleUICommandGroup _uiCommands;
    private GameCamera _gameCamera;
    private bool _ready;

    /// <summary>
    /// Called by "enterScene": starts the battle of the stage that sceneDrop holds.
    /// </summary>
    public void Enter(CommandChannel channel)
    {
        _channel = channel;
        SceneDropBusinessObject sceneDrop = channel.PostCommand("getBusiness", "sceneDrop") as SceneDropBusinessObject;
        _battleData = channel.PostCommand("getBusiness", "battleField") as BattleFieldBusinessObject;

        _channel.RegCommand("enterSceneReady", EnterSceneReady);
        _channel.RegCommand("GetPreloadResourceList", GetPreloadResourceList);
        _channel.RegCommand("getPlayerVOById", GetPlayerVOById);
        _channel.RegCommand("getEmployPlayerVO", GetEmployPlayerVO);
        _channel.RegCommand("getSupportGirlData", GetSupportGirlData);
        _channel.RegCommand("getGameCamera", GetGameCamera);
        _channel.RegCommand("createSpriteToBattleField", CreateSpriteToBattleField);
        _channel.RegCommand("getCombatantHash", GetCombatantHash);
        _channel.RegCommand("getMonsterList", GetMonsterList);
        _channel.RegCommand("isCombatantSlowed", IsCombatantSlowed);
        _channel.RegCommand("isMonsterAIPaused", IsMonsterAIPaused);
        _channel.RegCommand("onUnitDead", OnUnitDead);
        _channel.RegCommand("setRoleControlable", SetRoleControlable);
        _channel.RegCommand("showSceneEffect", ShowSceneEffect);
        _channel.RegCommand("getSceneMoveRect", GetSceneMoveRect);
        _channel.RegCommand("getStageType", GetStageType);
        // The girls are read through "getPlayerVOById", so the scene data comes after the commands.
        _battleData.ClearBusinessObject();
        _battleData.InitSceneData(sceneDrop.currentLevelID);

        _controlCenter = new ControlCenter();
        _dataCenter = new DataCenter();
        _viewCenter = new ViewCenter();
        _viewCenter.root = gameObject;
        _viewCenter.bulletContainer = _viewCenter.GetContainer("BulletContainer");
        _viewCenter.effectContainer = _viewCenter.GetContainer("EffectContainer");
        _viewCenter.effectManager = gameObject.AddComponent<EffectManager>();
        _viewCenter.effectManager.Init(channel);
        _viewCenter.bulletFactory = gameObject.AddComponent<ReuseBulletFactory>();
        _viewCenter.bulletFactory.Init(channel);
        _spriteManager = gameObject.AddComponent<SpriteManager>();
        _viewCenter.spriteManager = _spriteManager;
        _controlCenter.AddController(new BattleFieldController(channel, _controlCenter, _dataCenter, _viewCenter));
        _controlCenter.Init();

        _uiCommands = new BattleUICommandGroup(channel);
        foreach (KeyValuePair<string, CommandChannel.CommandHandler> command in _uiCommands.Commands)
        {
            _channel.RegCommand(command.Key, command.Value);
        }

        _sceneMission = scene.sceneMissions.SceneMission.AddMission(gameObject, _battleData.sceneType);
        _sceneMission.Init(channel);
        _spriteManager.Init(channel, _sceneMission);
        _battleManager = new BattleManager(new SceneManager(), _spriteManager);
        _preloader = new ResourcePreloader(channel, _battleManager);
        _preloader.StartPreload();
    }

    /// <summary>
    /// The loading screen adds these to the battle's common assets once the preloader has sent
    /// "turnto_battle_notify".
    /// </summary>
    private object GetPreloadResourceList(object[] values)
    {
        return _preloader.resourceDataList;
    }

    /// <summary>
    /// Loading has ended: the HUD is built, the girls are put on the field under the battle camera
    /// and the loading sluice opens, after which the HUD shows ("showBattleUI").
    /// </summary>
    private object EnterSceneReady(object[] values)
    {
        GameObject cameraObject = new GameObject("BattleCamera");
        cameraObject.transform.parent = transform;
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        // A view 640 pixels high at the scene data's 100 pixels a unit.
        camera.orthographicSize = 3.2f;
        _gameCamera = cameraObject.AddComponent<GameCamera>();

        HitNumber.Init(_channel);
        _channel.PostCommand(BattleUICommandConst.INIT_UI);
        _spriteManager.InitBattle();
        _ready = true;
        _channel.Notify("reversePlay");
        return null;
    }

    /// <summary>
    /// However the battle goes (left for the hall, or the scene cleared), its HUD goes with it,
    /// so the next battle builds its own.
    /// </summary>
    void OnDestroy()
    {
        if (_channel != null)
        {
            _channel.PostCommand(BattleUICommandConst.DESTROY_UI);
        }
    }

    void Update()
    {
        if (!_ready)
        {
            return;
        }
        float deltaTime = Time.deltaTime;
        float gameSpeed = _dataCenter.gameSpeed;
        _controlCenter.Update(deltaTime);
        _spriteManager.UpdateSprite(deltaTime, gameSpeed);
        if (!_spriteManager.IsPaused)
        {
            _viewCenter.bulletFactory.UpdateBullets(deltaTime * gameSpeed, gameSpeed);
            _viewCenter.effectManager.UpdateEffects(gameSpeed);
        }
    }

    /// <summary>
    /// A girl of the player's as the battle takes her: her equipment and its ranks through
    /// SceneEditorData, standing at the scene's start.
    /// </summary>
    private object GetPlayerVOById(object[] values)
    {
        GirlBusinessObject girls = _channel.PostCommand("getBusiness", "girl") as GirlBusinessObject;
        ProtoUserGirl girl = girls.GetGirlById(Convert.ToInt32(values[0]));
        SceneEditorData.InitSceneData(_battleData.battleSceneID, girl.girlID, girl.level, girl.weapon1, girl.weapon2, girl.outfit, girl.addons);
        SceneEditorData.InitItemRank(Rank(girl.weaponInfo1), Rank(girl.weaponInfo2), Rank(girl.outfitInfo), Rank(girl.addonsInfo));
        VSpriteInfo info = SceneEditorData.GetPlayerInfo();
        info.combatantType = CombatantType.PERSON;
        return info;
    }

    private static int Rank(ProtoUserItem item)
    {
        return item != null ? item.Rank : 0;
    }

    /// <summary>
    /// The friend's girl that helps in this battle, or null.
    /// </summary>
    private object GetEmployPlayerVO(object[] values)
    {
        return _battleData.EmployPlayerInfo;
    }

    /// <summary>
    /// The support unit's row, or null when the battle has none.
    /// </summary>
    private object GetSupportGirlData(object[] values)
    {
        if (_battleData.SupportId <= 0)
        {
            return null;
        }
        return _channel.PostCommand("getSystemData", 69, _battleData.SupportId);
    }

    private object GetGameCamera(object[] values)
    {
        return _gameCamera;
    }

    private object CreateSpriteToBattleField(object[] values)
    {
        return _spriteManager.CreateSpriteToBattleField((VSpriteInfo)values[0]);
    }

    /// <summary>
    /// Every unit on the field: the girls, the monsters and the other units.
    /// </summary>
    private object GetCombatantHash(object[] values)
    {
        Dictionary<int, Combatant> all = new Dictionary<int, Combatant>(_spriteManager.PlayerCombatantHash);
        foreach (KeyValuePair<int, Combatant> pair in _spriteManager.MonsterHash)
        {
            all[pair.Key] = pair.Value;
        }
        foreach (KeyValuePair<int, Combatant> pair in _spriteManager.OtherCombatantHash)
        {
            all[pair.Key] = pair.Value;
        }
        return all;
    }

    private object GetMonsterList(object[] values)
    {
        return _spriteManager.MonsterHash;
    }

    /// <summary>
    /// Whether the unit runs at the slowed game speed (bullet time exempts some).
    /// </summary>
    private object IsCombatantSlowed(object[] values)
    {
        return _dataCenter.gameSpeed < 1 && !_spriteManager.UnslowedCombatantHash.Contains(values[0] as Combatant);
    }

    private object IsMonsterAIPaused(object[] values)
    {
        return _battleData.PauseMonsterAI;
    }

    /// <summary>
    /// values: the unit's id, its boss flag and the unit. A dead monster leaves the live units
    /// (its body goes on as a corpse until it has faded) and counts once for the waves and the
    /// mission.
    /// </summary>
    private object OnUnitDead(object[] values)
    {
        int id = Convert.ToInt32(values[0]);
        Combatant unit = values[2] as Combatant;
        if (unit.info.camp == 0 || !(_spriteManager.MonsterHash.ContainsKey(id) || _spriteManager.OtherCombatantHash.ContainsKey(id)))
        {
            return null;
        }
        _spriteManager.RemoveCombatantFromHashById(id);
        _spriteManager.AddCorpse(unit);
        _spriteManager.enemyManager.EnemyDead(unit.info);
        return null;
    }

    private object SetRoleControlable(object[] values)
    {
        if (_spriteManager.ActiveCombant == null)
        {
            return null;
        }
        if ((bool)values[0])
        {
            _spriteManager.SetControlEnabled();
        }
        else
        {
            _spriteManager.SetControlDisabled();
        }
        return null;
    }

    /// <summary>
    /// UI_START is the sign that the battle begins: the girl takes control, the waves start and
    /// the mission's conditions run.
    /// </summary>
    private object ShowSceneEffect(object[] values)
    {
        if (Convert.ToInt32(values[0]) == (int)SceneUIType.UI_START)
        {
            _spriteManager.SetControlEnabled();
            _spriteManager.enemyManager.SetIsStart(true);
            _sceneMission.StartMission();
        }
        return null;
    }

    /// <summary>
    /// The strip the units move in: the scene's left and right, the floor's bottom and top.
    /// </summary>
    private object GetSceneMoveRect(object[] values)
    {
        return new Rect(SceneEditorData.SceneLeft, SceneEditorData.MoveBottom, SceneEditorData.SceneRight - SceneEditorData.SceneLeft, SceneEditorData.MoveTop - SceneEditorData.MoveBottom);
    }

    private object GetStageType(object[] values)
    {
        return "battle";
    }
}
