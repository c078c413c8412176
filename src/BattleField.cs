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
        _channel.RegCommand("useEmployPlayer", UseEmployPlayer);
        _channel.RegCommand("ReuseMyOwnPlayer", ReuseMyOwnPlayer);
        _channel.RegCommand("swapPlayer", SwapPlayer);
        _channel.RegCommand("removeSpriteById", RemoveSpriteById);
        _channel.RegCommand("createEnemyToBattleField", CreateEnemyToBattleField);
        _channel.RegCommand("setAllEnemyDie", SetAllEnemyDie);
        _channel.RegCommand(BattleFieldCommandConst.SET_ALL_UNIT_INVINCIBLE, SetAllUnitInvincible);
        _channel.RegCommand("pauseMonsterAI", PauseMonsterAI);
        _channel.RegCommand("showFeature", ShowFeature);
        _channel.RegCommand("freezingAll", FreezingAll);
        _channel.RegCommand("unfreezingAll", UnfreezingAll);
        _channel.RegCommand("slowSystemGameSpeed", SlowSystemGameSpeed);
        _channel.RegCommand("slowSystemGameSpeedToNormal", SlowSystemGameSpeedToNormal);
        _channel.RegCommand("slowGameSpeedExcept", SlowGameSpeedExcept);
        _channel.RegCommand("stopSlowGameSpeedExcept", StopSlowGameSpeedExcept);
        _channel.RegCommand("playSound", PlaySound);
        _channel.RegCommand("playSceneSound", PlaySceneSound);
        _channel.RegCommand("screenShake", ScreenShake);
        _channel.RegCommand("screenFlash", ScreenFlash);
        _channel.RegCommand(BattleFieldCommandConst.SET_SHAKE_ENABLED, SetShakeEnabled);
        // The supporter the ready screen picked (sent with set_fight_supporter) joins the battle; 0 is none.
        _battleData.SupportId = (channel.PostCommand("getBusiness", "supporter") as SupporterBusinessObject).currentBattleGirlID;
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
        cameraObject.AddComponent<Shake>();
        cameraObject.AddComponent<ScreenFlash>();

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
    /// SceneEditorData, standing at the scene's start; her girl id is her unit's id, so the two
    /// girls of a double-girl stage are two units (a friend's girl is 100 + her girl id).
    /// </summary>
    private object GetPlayerVOById(object[] values)
    {
        GirlBusinessObject girls = _channel.PostCommand("getBusiness", "girl") as GirlBusinessObject;
        ProtoUserGirl girl = girls.GetGirlById(Convert.ToInt32(values[0]));
        SceneEditorData.InitSceneData(_battleData.battleSceneID, girl.girlID, girl.level, girl.weapon1, girl.weapon2, girl.outfit, girl.addons);
        SceneEditorData.InitItemRank(Rank(girl.weaponInfo1), Rank(girl.weaponInfo2), Rank(girl.outfitInfo), Rank(girl.addonsInfo));
        VSpriteInfo info = SceneEditorData.GetPlayerInfo();
        info.id = girl.girlID;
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
    /// values: the unit's id, its boss flag and the unit. A dead monster, or an allied unit of the
    /// waves (camp 0, kept with the girls), leaves the live units (its body goes on as a corpse
    /// until it has faded) and counts once for the waves and the mission.
    /// </summary>
    private object OnUnitDead(object[] values)
    {
        int id = Convert.ToInt32(values[0]);
        Combatant unit = values[2] as Combatant;
        bool ally = unit.info.camp == 0 && unit.info.combatantType == CombatantType.MONSTER && _spriteManager.PlayerCombatantHash.ContainsKey(id);
        if (!ally && (unit.info.camp == 0 || !(_spriteManager.MonsterHash.ContainsKey(id) || _spriteManager.OtherCombatantHash.ContainsKey(id))))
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
    /// the mission's conditions run; 1 is the boss alert (EnemyManager).
    /// </summary>
    private object ShowSceneEffect(object[] values)
    {
        if (Convert.ToInt32(values[0]) == (int)SceneUIType.UI_START)
        {
            _spriteManager.SetControlEnabled();
            _spriteManager.enemyManager.SetIsStart(true);
            _sceneMission.StartMission();
        }
        else if (Convert.ToInt32(values[0]) == 1)
        {
            // The boss alert, once the boss dialogue is over: the boss wave that stopped the
            // waves comes on.
            _spriteManager.enemyManager.SetIsStart(true);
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

    /// <summary>
    /// The friend's girl takes the controlled girl's place (the friend skill); she is returned.
    /// </summary>
    private object UseEmployPlayer(object[] values)
    {
        return _spriteManager.UseEmployPlayer();
    }

    /// <summary>
    /// The friend's girl leaves and the player's girl comes back; she is returned.
    /// </summary>
    private object ReuseMyOwnPlayer(object[] values)
    {
        return _spriteManager.ReuseMyOwnPlayer();
    }

    /// <summary>
    /// The next living girl of a double-girl stage takes over (the swap skill).
    /// </summary>
    private object SwapPlayer(object[] values)
    {
        return _spriteManager.SwapOwnPlayer();
    }

    private object RemoveSpriteById(object[] values)
    {
        _spriteManager.RemoveSpriteById(Convert.ToInt32(values[0]));
        return null;
    }

    /// <summary>
    /// values: the monster id, x, y, and optionally its facing, boss flag, camp, whether it plays
    /// its start action and its level, as EnemyManager.CreateExtraUnit takes them.
    /// </summary>
    private object CreateEnemyToBattleField(object[] values)
    {
        return _spriteManager.enemyManager.CreateExtraUnit(Convert.ToInt32(values[0]), Convert.ToSingle(values[1]), Convert.ToSingle(values[2]),
            values.Length > 3 ? Convert.ToInt32(values[3]) : -1, values.Length > 4 ? Convert.ToInt32(values[4]) : 0,
            values.Length > 5 ? Convert.ToInt32(values[5]) : 1, values.Length > 6 ? (bool)values[6] : true, values.Length > 7 ? Convert.ToInt32(values[7]) : 0);
    }

    /// <summary>
    /// The mission is won: every monster left dies together (RoleProxy_enemy.WaitToDead).
    /// </summary>
    private object SetAllEnemyDie(object[] values)
    {
        foreach (Combatant monster in new List<Combatant>(_spriteManager.MonsterHash.Values))
        {
            ((RoleProxy_enemy)monster.roleProxy).WaitToDead();
        }
        return null;
    }

    /// <summary>
    /// The battle is decided: no unit can be hit any more.
    /// </summary>
    private object SetAllUnitInvincible(object[] values)
    {
        foreach (Combatant unit in ((Dictionary<int, Combatant>)GetCombatantHash(values)).Values)
        {
            unit.roleProxy.roleStateManager.AddStateBlock("invincible", this);
        }
        return null;
    }

    private object PauseMonsterAI(object[] values)
    {
        _battleData.PauseMonsterAI = (bool)values[0];
        return null;
    }

    /// <summary>
    /// values[0] is the skill's SkillInfo; the movie (or null when the skill has none) is returned.
    /// </summary>
    private object ShowFeature(object[] values)
    {
        return _spriteManager.FeatureManager.ShowFeature((SkillInfo)values[0]);
    }

    private object FreezingAll(object[] values)
    {
        RunTimeState.isFreezeAll = true;
        return null;
    }

    private object UnfreezingAll(object[] values)
    {
        RunTimeState.isFreezeAll = false;
        return null;
    }

    /// <summary>
    /// values: the time scale (0.1 when none is given, the battle scripts' bullet time default).
    /// </summary>
    private object SlowSystemGameSpeed(object[] values)
    {
        _dataCenter.gameSpeed = values.Length > 0 ? Convert.ToSingle(values[0]) : 0.1f;
        return null;
    }

    /// <summary>
    /// Also posted by every unit's script as the unit goes, the field's teardown included.
    /// </summary>
    private object SlowSystemGameSpeedToNormal(object[] values)
    {
        _dataCenter.gameSpeed = 1f;
        return null;
    }

    /// <summary>
    /// Bullet time: values are the time scale, a duration and the unit that keeps its speed.
    /// </summary>
    private object SlowGameSpeedExcept(object[] values)
    {
        _dataCenter.gameSpeed = Convert.ToSingle(values[0]);
        _spriteManager.UnslowedCombatantHash.Add(values[2] as Combatant);
        return null;
    }

    private object StopSlowGameSpeedExcept(object[] values)
    {
        _dataCenter.gameSpeed = 1f;
        _spriteManager.UnslowedCombatantHash.Clear();
        return null;
    }

    /// <summary>
    /// values: the sound's id, and optionally the object it comes from and its volume.
    /// </summary>
    private object PlaySound(object[] values)
    {
        SoundManager.PlaySound(Convert.ToInt32(values[0]), values.Length > 1 ? values[1] as GameObject : null, values.Length > 2 ? Convert.ToSingle(values[2]) : 1f);
        return null;
    }

    /// <summary>
    /// values[0] is the music's name: "WinMusic", "BossAlert" or "BossMusic".
    /// </summary>
    private object PlaySceneSound(object[] values)
    {
        SoundManager.PlayBgMusic((string)values[0]);
        return null;
    }

    /// <summary>
    /// values[0] is a ScreenShakeData; the camera shakes unless the pause menu turned shaking off.
    /// </summary>
    private object ScreenShake(object[] values)
    {
        ScreenShakeData data = values[0] as ScreenShakeData;
        if (_battleData.screenShakeEnabled && data != null)
        {
            _gameCamera.GetComponent<Shake>().SetShake(data.Level, data.times, data.Direction, data.frequency);
        }
        return null;
    }

    /// <summary>
    /// values: the colour, the flashes' frequency and how long it flashes.
    /// </summary>
    private object ScreenFlash(object[] values)
    {
        ScreenFlash flash = _gameCamera.GetComponent<ScreenFlash>();
        flash.TargetColor = (Color)values[0];
        flash.Frequance = Convert.ToSingle(values[1]);
        flash.Flash(Convert.ToSingle(values[2]));
        return null;
    }

    private object SetShakeEnabled(object[] values)
    {
        _battleData.screenShakeEnabled = (bool)values[0];
        return null;
    }
}
