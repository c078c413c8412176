/*
 * Keeps every battle combatant in three id-keyed dictionaries (player side, monsters, other units)
 * and a corpse set, builds them from VSpriteInfo through CreateCombatantInfo and CreateSprite, and
 * ticks them each frame from UpdateSprite at a per-combatant game speed. Init must run before
 * InitBattle. InitBattle creates the own roles, makes one the controlled _activeCombant through
 * ControlSprite, fills the HUD with commands on the channel, and subscribes button and joystick
 * handlers that act only on that combatant. Switching between own roles, an employed role and back
 * goes through SwapToPlayer, which carries position and facing over. DestroyHash unsubscribes and
 * destroys the combatants, while OnDestroy tears down the helper managers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using bagel.businessObject;
using Assets.Scripts.extension.sprite.skill;
using Assets.Scripts.extension.sprite.statistics;

public class SpriteManager : MonoBehaviour
{
    /// <summary>
    /// Added as a skill to the single player when an employable role exists, and set as every
    /// role's extraSkillId on double-girl stages in InitBattle.
    /// </summary>
    public const int USE_EMPLOY_SKILL_ID = 50201;       //雇佣角色
    /// <summary>
    /// Added to each role only on double-girl stages in InitBattle.
    /// </summary>
    public const int SWAP_GIRL_SKILL_ID = 50205;        //劇情1女装切换

    /// <summary>
    /// Every HUD update and data lookup in this class goes through PostCommand on this channel,
    /// using string command names.
    /// </summary>
    private CommandChannel _channel;
    /// <summary>
    /// Player-side combatants keyed by CombatantInfo.id, filled by CreateSpriteToBattleField for
    /// camp 0 and exposed as PlayerCombatantHash.
    /// </summary>
    private Dictionary<int, Combatant> _combatantHash;
    private Dictionary<int, Combatant> _monsterHash;
    private Dictionary<int, Combatant> _otherUnitHash;
    /// <summary>
    /// The combatant that input handlers and the camera act on. It is set only by ControlSprite and
    /// becomes null when its entry is removed.
    /// </summary>
    private Combatant _activeCombant;
    /// <summary>
    /// Members are updated at speed 1 whatever gameSpeed is. Once the set is non-empty,
    /// ControlSprite adds each newly controlled combatant to it as well.
    /// </summary>
    private HashSet<Combatant> _unslowedCombatant;
    /// <summary>
    /// Filled through AddCorpse. Corpses are still updated every frame at game speed and are
    /// destroyed in DestroyHash.
    /// </summary>
    private HashSet<Combatant> _corpse;
    private GameCamera _gameCamera;
    /// <summary>
    /// Reused camera target. UpdateSprite writes only x and y, so z keeps its default of 0.
    /// </summary>
    private Vector3 _gameCameraPosition;
    private Vector3 _gameCameraRotation;
    private EnemyManager _enemyManager;
    /// <summary>
    /// Scratch copy of the monster and other-unit dictionaries, so those can change while their
    /// combatants update. It has to be empty again after each loop, because Add throws on a key
    /// that is already present.
    /// </summary>
    private Dictionary<int, Combatant> _tempHash = new Dictionary<int, Combatant>();
    /// <summary>
    /// Set by UseEmployPlayer and by UnusePlayer. Cleared by ReuseMyOwnPlayer, by RemoveSpriteById
    /// on a matching id, and by DestroyHash.
    /// </summary>
    private Combatant _employPlayer;
    private Statistics _statistics;
    private BattleTest _battleTest;
    private bool _paused;
    private FeatureManager _featureManager;
    private GameObject _bgmSource;

    /// <summary>
    /// Created here, and again in Init if it is null. DestroyHash clears it and sets it to null. It
    /// is exposed through UsedCombatantIds.
    /// </summary>
    private List<int> _usedCombatantIds;
    public SpriteManager()
    {
        _usedCombatantIds = new System.Collections.Generic.List<int>();
    }

    /// <summary>
    /// Must run before InitBattle and UpdateSprite, because it creates every collection and helper
    /// manager they use. Calling it again replaces the dictionaries with empty ones; combatants
    /// already created are not destroyed.
    /// </summary>
    public void Init(CommandChannel channel, scene.sceneMissions.SceneMission sceneMission)
    {
        _channel = channel;
        _players = new List<Combatant>();
        _playerIndex = 0;
        // DestroyHash sets this list to null, so it is re-created here to let Init run again after
        // teardown.
        if (_usedCombatantIds == null)
        {
            _usedCombatantIds = new System.Collections.Generic.List<int>();
        }
        _monsterHash = new Dictionary<int, Combatant>();
        _otherUnitHash = new Dictionary<int, Combatant>();
        _corpse = new HashSet<Combatant>();
        _unslowedCombatant = new HashSet<Combatant>();
        _combatantHash = new Dictionary<int, Combatant>();

        // BattleTest receives the player dictionary created just above, so it sees combatants
        // added later. That dictionary has to exist before this line.
        _battleTest = new BattleTest(_channel, PlayerCombatantHash);
        _featureManager = new FeatureManager(channel);
        _enemyManager = new EnemyManager(_channel, this, sceneMission);
        _statistics = new Statistics(_channel);
    }

    public List<int> UsedCombatantIds
    {
        get { return _usedCombatantIds; }
    }

    public EnemyManager enemyManager
    {
        get { return _enemyManager; }
    }

    public Combatant ActiveCombant
    {
        get { return _activeCombant; }
    }

    public List<Combatant> PlayerCombatants
    {
        get { return _players; }
    }

    public FeatureManager FeatureManager
    {
        get { return _featureManager; }
    }

    public GameCamera gameCamera
    {
        get { return _gameCamera; }
        set { _gameCamera = value; }
    }


    public Dictionary<int, Combatant> PlayerCombatantHash
    {
        get { return _combatantHash; }
    }

    public Dictionary<int, Combatant> MonsterHash { get { return _monsterHash; } }

    public Dictionary<int, Combatant> OtherCombatantHash { get { return _otherUnitHash; } }

    public HashSet<Combatant> UnslowedCombatantHash { get { return _unslowedCombatant; } }

    public Statistics Statistics
    {
        get { return _statistics; }
    }

    /// <summary>
    /// Own playable roles in creation order. _playerIndex marks the chosen one and is advanced by
    /// SwapOwnPlayer.
    /// </summary>
    private List<Combatant> _players;

    private int _playerIndex;

    /// <summary>
    /// InitBattle resets this to true; nothing else in this class changes it.
    /// </summary>
    public bool IsFirstPlayerRole { get { return _isFirstPlayerRole; } set { _isFirstPlayerRole = value; } }

    private bool _isFirstPlayerRole = true;

    public bool IsPaused
    {
        get { return _paused; }
        set { _paused = value; }
    }

    /// <summary>
    /// Requires Init first, and a battleField business object with at least one FightingPlayerInfos
    /// entry. Both branches read index 0 without a check.
    /// </summary>
    public void InitBattle()
    {
        var battleFieldProxy = (BattleFieldBusinessObject) _channel.PostCommand("getBusiness", "battleField");
        //初始化遊樂台子
        _gameCamera = _channel.PostCommand("getGameCamera", true) as GameCamera;

        // The enemy manager gets the camera fetched just above, so that lookup must come first.
        _enemyManager.Init(_gameCamera);
        _isFirstPlayerRole = true;
        var fightingInfos = battleFieldProxy.FightingPlayerInfos;
        // Every fighting role is created and deactivated here. Only the role at _playerIndex,
        // which is 0, is switched on after ControlSprite below.
        if (battleFieldProxy.isDoubleGirl)//雙女朋友的關卡特別處理
        {
            for (int i = 0; i < fightingInfos.Count; i ++)
            {
                var com = CreatePlayerByInfo(fightingInfos[i]);

                com.roleProxy.active = false;
                com.roleProxy.extraSkillId = USE_EMPLOY_SKILL_ID;
                com.roleProxy.AddSkill(SWAP_GIRL_SKILL_ID);

                
                
                _players.Add(com);

                // playerOrder picks the HUD slot for the head icon and level label, so each role
                // fills the slot given by its own order rather than its list position.
                var num = _players[i].info.playerOrder;


                /**頭像*/
                var headIcon = "head" + _players[i].info.roleID;
                _channel.PostCommand("setHeadIcon", headIcon, num);

                _channel.PostCommand("setBattleName", "LV" + _players[i].info.level, num);

            }

            // The HP bar shown first belongs to the first created role, which matches
            // ControlSprite on index 0 below.
            _channel.PostCommand("setCurrentHpBar", _players[0].info.playerOrder);
            _channel.PostCommand("showHPBarNum", 2);

        }
        else
        {
            
            // Only the first fighting info is used on normal stages; any further entries are
            // ignored.
            var player = CreatePlayerByInfo(fightingInfos[0]);
            _players.Add(player);

            /////雇佣角色
            var empVSpriteInfo = _channel.PostCommand("getEmployPlayerVO")as VSpriteInfo;

            // With no employable role the employ display is hidden. Otherwise the player gets the
            // employ skill.
            if (empVSpriteInfo == null)
            {
                _channel.PostCommand("setEmployDisplay",false);
            }else
            {
                player.roleProxy.AddSkill(USE_EMPLOY_SKILL_ID);
            }
            _channel.PostCommand("showHPBarNum", 1);
        }
        // _playerIndex is 0 here, so the first created role becomes _activeCombant. The lines that
        // follow need it to be non-null.
        ControlSprite(_players[_playerIndex]);
        _activeCombant.roleProxy.active = true;
        /**///戰鬥輔助圖標(初始化) */
        
        SupportData supportData = _channel.PostCommand("getSupportGirlData") as SupportData;
        if (supportData != null)
        {
            var headIcon = supportData.battleIcon;
            _channel.PostCommand("SetSupportHeadIcon",headIcon);
        }

        // A fake support always hides the support display, even when support data exists.
        if (battleFieldProxy.IsFakeSupport)
        {
            _channel.PostCommand("SetSupportDisplay", false);
        }
        else
        {
            _channel.PostCommand("SetSupportDisplay", supportData !=null);
        }
        
        _statistics.Reset();
        _statistics.SetTargetCombatant(_activeCombant);

        // Listens for the opening action to end. ActionEventHandler removes this listener on
        // endAction.
        _activeCombant.roleProxy.roleEventManager.AddListener(ActionEventHandler);
        // Input stays blocked from the start until SetControlEnabled removes the same block.
        SetControlDisabled();

        // DestroyHash destroys this object and moves the background source back to the main
        // camera.
        _bgmSource = new GameObject("BGMSource");
        var bgm = _bgmSource.AddComponent<BGMSource>();
        bgm.SetManager(this);
        SoundManager.AttachBGSource(_bgmSource);


        // DestroyHash removes these three listeners with the same handler delegates.
        _channel.AddDataListener("eventPressButton", ButtonPressHandler);
        _channel.AddDataListener("eventReleaseButton", ButtonReleaseHandler);
        _channel.AddDataListener("eventMoveJoystick", JoystickMoveHandler);
    }

    /// <summary>
    /// The move pad's direction (values: x, y), or -9, -9 when it is let go.
    /// </summary>
    private object JoystickMoveHandler(params object[] values)
    {
        // The values are unboxed straight to float, so the sender must post floats. The -9 release
        // value is passed on to CheckMove unchanged.
        MoveSprite((float)values[0], (float)values[1]);
        return null;
    }

    private object ButtonPressHandler(params object[] values)
    {
        // Keys 0 and 1 fire the weapon in that slot, and keys 2, 3 and 5 run a skill with the key
        // as the slot. Any other key is ignored. ButtonReleaseHandler uses the same mapping, so
        // each press has a matching end.
        int key = (int)values[0];
        switch( key)
        {
            case 2:
            case 3:
            case 5:
                SkillAddons(key);
                break;
            case 0:
            case 1:
                FireSprite(key);
                break;
        }
        return null;
    }

    private object ButtonReleaseHandler(params object[] values)
    {
        int key = (int)values[0];
        switch (key)
        {
            case 2:
            case 3:
            case 5:
                SkillEnd(key);
                break;
            case 0:
            case 1:
                // FireSpriteEnd takes no slot, so releasing either key 0 or key 1 ends firing.
                FireSpriteEnd();
                break;
        }
        return null;
    }

    /// <summary>
    /// Registers the block with this manager as its owner. SetControlEnabled removes it by the same
    /// name and owner. _activeCombant must be set.
    /// </summary>
    public void SetControlDisabled()
    {
        _activeCombant.roleProxy.roleStateManager.AddStateBlock("uncontrollable", this, true);
    }

    public void SetControlEnabled()
    {
        _activeCombant.roleProxy.roleStateManager.RemoveStateBlock("uncontrollable", this);
    }

    /// <summary>
    /// On endAction it unsubscribes, shows the start UI after 0.5 s, and posts the level's mission
    /// text to the roller after 2 s.
    /// </summary>
    private void ActionEventHandler(Role.RoleEvent e)
    {

        if (e.Name == "endAction")
        {
            // Unsubscribing first keeps any later endAction from scheduling the start UI again.
            _activeCombant.roleProxy.roleEventManager.RemoveListener(ActionEventHandler);
             
            TimerUtil.SetTimeout(ShowUIMissionStart, 0.5f, null);////演出上UI樣式
            
            ///刷上部捲動公告
            var proxy = (SceneDropBusinessObject) _channel.PostCommand("getBusiness", "sceneDrop");
            int id = proxy.currentLevelID;
            // The current level id from the sceneDrop business object selects the battle-scene
            // data. The lambda below captures sceneData and reads it when the timer fires.
            BattlesceneData sceneData = _channel.PostCommand("getSystemData", FileDataManagerLagacy.DataType.BATTLESCENE, id) as BattlesceneData;
            TimerUtil.SetTimeout(() =>
            {
                _channel.PostCommand("addRollerText", sceneData.scenemission);
            }, 2f, null);

        }
    }

	private void ShowUIMissionStart()
	{
		_channel.PostCommand("showSceneEffect", (int)SceneUIType.UI_START);////演出左方上smsKEY字樣
		_channel.Notify("chat_play_notify",TaskChatEvent.scene);	//劇情開始時 檢查是否有劇情對話
	}

    /// <summary>
    /// Each tick runs in this order: feature manager, player side, monsters, other units, corpses,
    /// then camera and enemy manager, statistics and the test hook. Pausing stops everything. A
    /// global freeze still lets the feature manager run.
    /// </summary>
    public void UpdateSprite(float deltaTime, float gameSpeed)
    {
        if (_paused)
        {
            return;
        }

        _featureManager.Update(deltaTime);

        if (RunTimeState.isFreezeAll)
        {
            return;
        }

        // Unslowed combatants get real time whatever the current game speed is.
        const float unslowGameSpeed = 1;

        Combatant cbt;
        foreach (var pair in _combatantHash)
        {
            cbt = pair.Value;
            if (_unslowedCombatant.Contains(cbt))
            {
                cbt.Update(deltaTime, unslowGameSpeed);
            }
            else
            {
                float speed = gameSpeed;
                // Resistance applies only while the game is slowed. Example: gameSpeed 0.5 and
                // resistance 0.4 give 0.5 + 0.5 * 0.4 = 0.7. A resistance of 1 gives full speed.
                if (cbt.roleProxy.BulletTimeResistance > 0 && gameSpeed < 1)
                {
                    speed = gameSpeed + (1 - gameSpeed) * cbt.roleProxy.BulletTimeResistance;
                }
                cbt.Update(deltaTime * speed, speed);
            }
        }

        // Monsters run over a copy, so _monsterHash can change during a monster's Update without
        // breaking enumeration. Unlike player-side combatants, monsters get no bullet-time
        // resistance.
        foreach (var pair in _monsterHash)
        {
            _tempHash.Add(pair.Key, pair.Value);
        }
        foreach (var pair in _tempHash)
        {
            cbt = pair.Value;
            if (_unslowedCombatant.Contains(cbt))
            {
                cbt.Update(deltaTime, unslowGameSpeed);
            }
            else
            {
                cbt.Update(deltaTime * gameSpeed, gameSpeed);
            }
        }
        // Cleared before the next copy, since Add would throw on keys left over from this loop.
        _tempHash.Clear();

        // other units
        foreach (var pair in _otherUnitHash)
        {
            _tempHash.Add(pair.Key, pair.Value);
        }

        // Other units ignore the unslowed set and always run at game speed.
        foreach (var p in _tempHash.Values)
        {
            p.Update(deltaTime * gameSpeed, gameSpeed);
        }
        _tempHash.Clear();


        foreach (var p in _corpse)
        {
            p.Update(deltaTime * gameSpeed, gameSpeed);
        }

        // The camera follows the controlled combatant, taking x from FixedPosition and y from
        // GetPosition. The enemy manager updates only while a combatant is under control.
        if (_activeCombant!=null)
        {
            _gameCameraPosition.x = _activeCombant.roleProxy.FixedPosition.x;
            _gameCameraPosition.y = _activeCombant.GetPosition().y;
            _gameCamera.SetRolePosition(_gameCameraPosition, _activeCombant.dirX);

            if (_enemyManager != null)
            {
                _enemyManager.Update();
            }
        }
        
        _statistics.Update();

        if (_battleTest != null)
        {
            _battleTest.Update();
        }
    }

    /// <summary>
    /// With preload true the combatant is built but never Init-ed or parented, and the
    /// CombatantInfo is discarded. Otherwise its display is parented under this manager's
    /// GameObject.
    /// </summary>
    private Combatant CreateSprite(VSpriteInfo info, bool preload=false)
    {
        var createInfo = CreateCombatantInfo(info, preload);
        Combatant com = new Combatant(_channel);
        if (preload)
        {
        }
        else
        {
            com.Init(createInfo);
            com.GetDisplay().transform.parent = gameObject.transform;
        }
        return com;
    }

    /// <summary>
    /// Registers the role through CreateSpriteToBattleField, so info.camp picks its dictionary. It
    /// then moves the AudioListener from the main camera onto the new display, so sound is heard
    /// from the last created player. DestroyHash puts a listener back on the main camera.
    /// </summary>
    public Combatant CreatePlayerByInfo(VSpriteInfo info)
    {
        Combatant com = null;

        com = CreateSpriteToBattleField(info);


        // Camera.main must exist here.
        AudioListener myAudio = Camera.main.GetComponent<AudioListener>();
        if (myAudio != null)
        {
            Destroy(myAudio);
        }
        myAudio = com.GetDisplay().AddComponent<AudioListener>();

        return com;
    }

    /// <summary>
    /// Copies the sprite fields, then resolves outfit, addon and weapon data through
    /// FileDataManagerLagacy. Any entry whose data lookup returns null is skipped, not added.
    /// </summary>
    private CombatantInfo CreateCombatantInfo(VSpriteInfo info, bool preload=false)
    {
        var ret = new CombatantInfo(_channel);
        ret.id = info.id;
        if (info.combatantType == CombatantType.PERSON)
        {
            // Only persons copy roleID. Monsters look up their data with info.roleID further down
            // instead.
            ret.roleID = info.roleID;
        }
        ret.level = info.level;
        ret.defaultBuffIDs = info.defaultBuffs.ToArray();
        // If doStartAction is true, StartAction stays null; if it is false, the combatant starts
        // in idle.
        ret.StartAction = info.doStartAction ? null : "idle";
        ret.IsSummoned = info.isSummoned;
        ret.playerOrder = info.playerOrder;
        // Example: name "A" with roleID 3 gives "A 3".
        ret.name = info.name + " " + info.roleID;
        ret.camp = info.camp;
        ret.ownerType = info.ownerType;

        ret.x = info.x;
        ret.y = info.y;
        ret.z = info.z;
        ret.dirX = info.dirX;
        ret.layer = info.layer;
        ret.combatantType = info.combatantType;

        ret.useWeaponIndex = info.useWeaponIndex;

        // Example: y 1.25 gives 125. The cast truncates toward zero, so y -0.5 gives -50 and y
        // 0.009 gives 0.
        ret.sortingOrder = (int) (info.y * 100);

        ret.option = OtakuOption.DISPLAY | OtakuOption.MOUNT | OtakuOption.PHYSICAL | OtakuOption.ANIMATION | OtakuOption.FOLLOWVIEW;
        ret.addonsAnimationNames = ioo.resourceManager.GetJsonData("AnimationAddons");
        ret.weaponAnimationNames = ioo.resourceManager.GetJsonData("AnimationWeapon");

        int Id;
        if (ret.combatantType == CombatantType.PERSON)
        {
            // Example: roleID 3 at level 5 gives 205: each girl's own level (a friend's girl too).
            // Ids stay distinct per role only while the level is under 100.
            int levelId = (ret.roleID - 1)*100 + ret.level;
            ret.roleLevelData = FileDataManagerLagacy.GetInstance().GetSystemData(FileDataManagerLagacy.DataType.ROLELEVEL,levelId) as RolelevelData;
            ret.outfitAnimationNames = ioo.resourceManager.GetJsonData("AnimationOutfit");
            var count = info.OutfitCount();
            for (int i = 0; i < count; i++)
            {
                Id = info.GetOutfitIdByIndex( i);
                var outfitData = FileDataManagerLagacy.GetInstance().GetSystemData(FileDataManagerLagacy.DataType.OUTFIT, Id) as OutfitData;
                if (outfitData == null)
                {
                    continue;
                }
                var outfitInfo = new OtakuOutfitInfo();
                outfitInfo.InitData(outfitData, info.limitBreakLevelOutfit);
                ret.AddOutfitInfo(outfitInfo);
            }
        }
        else if (ret.combatantType == CombatantType.MONSTER)
        {
            ret.monsterData = FileDataManagerLagacy.GetInstance().GetSystemData(FileDataManagerLagacy.DataType.MONSTER, info.roleID) as MonsterData;
            ret.isBoss = info.isBoss;
			// At level 0 or below no monster level data is looked up, and monsterLevelData stays
			// unset.
			if (ret.level > 0)
			{
	            ret.monsterLevelData = FileDataManagerLagacy.GetInstance().GetSystemData(FileDataManagerLagacy.DataType.MONSTERLEVEL, ret.level) as MonsterlevelData;
			}
            ret.outfitAnimationNames = ioo.resourceManager.GetJsonData("AnimationMonster");
			
            // Monsters have no outfit list. A single OutfitData that holds only the monster's
            // modelID is wrapped at break level 0, so the monster gets exactly one outfit entry.
            var outfitData = new OutfitData();
            outfitData.modelID = ret.monsterData.modelID;
            var outfitInfo = new OtakuOutfitInfo();
            
            outfitInfo.InitData(outfitData, 0);
            ret.AddOutfitInfo(outfitInfo);
        }

        // Addons and weapons are resolved for every combatant type.
        var addonsCount = info.AddonsCount();
        for (int i = 0; i < addonsCount; i++)
        {
            Id = info.GetAddonsIdByIndex( i);
            var addonsData = FileDataManagerLagacy.GetInstance().GetSystemData(FileDataManagerLagacy.DataType.ADDONS, Id) as AddonsData;
            if (addonsData == null)
            {
                continue;
            }
            var addonsInfo = new OtakuAddonsInfo();
            addonsInfo.InitData(addonsData, info.limitBreakLevelAddons);
            ret.AddAddonsInfo(addonsInfo);
        }
        var weaponCount = info.WeaponCount();
        for (int i = 0; i < weaponCount; i ++)
        {
            Id = info.GetWeaponIdByIndex(i);
            var data = FileDataManagerLagacy.GetInstance().GetSystemData(FileDataManagerLagacy.DataType.WEAPON, Id) as WeaponData;
            if (data == null)
            {
                continue;
            }
            var weaponInfo = new OtakuWeaponInfo();
            // Each weapon uses the break level at its own index, while outfits and addons share
            // one level each.
            weaponInfo.InitData(data, info.GetWeaponBreakLevelByIndex(i));
            ret.AddWeaponInfo(weaponInfo);
        }
        return ret;
    }

    /// <summary>
    /// camp picks the dictionary: 0 is player side, 1 is monsters with an HP bar shown, 2 is other
    /// units. For these camps a duplicate id returns null without creating anything, and any
    /// unlisted camp also returns null. A combatant with hasError is returned but not registered,
    /// so UpdateSprite never ticks it.
    /// </summary>
    public Combatant CreateSpriteToBattleField(VSpriteInfo info)
    {
        Combatant ret = null;
        if (info.camp == 0) // player
        {
            if (_combatantHash.ContainsKey(info.id))
            {
                return ret;
            }
            ret = CreateSprite(info);
            if (!ret.hasError)
            {
                _combatantHash.Add(ret.info.id, ret);
            }
        }
        else if (info.camp == 1) // monster
        {
            if (_monsterHash.ContainsKey(info.id))
            {
                return ret;
            }
            ret = CreateSprite(info);
            if (!ret.hasError)
            {
                _monsterHash.Add(ret.info.id, ret);
                ret.ShowHPBar();
            }
        }
        else if (info.camp == 2) // other unit
        {
            if (_otherUnitHash.ContainsKey(info.id))
            {
                return ret;
            }
            ret = CreateSprite(info);
            if (!ret.hasError)
            {
                _otherUnitHash.Add(ret.info.id, ret);
            }
        }
        else if (info.camp == -1)
        {
            // Camp -1 overwrites camp on the caller's info so the combatant is built as camp 0,
            // yet it is stored with other units. There is no duplicate check here, so Add throws
            // on an id already in _otherUnitHash.
            info.camp = 0;
            ret = CreateSprite(info);
            if (!ret.hasError)
            {
                _otherUnitHash.Add(ret.info.id, ret);
            }
        }

        return ret;
    }


    /// <summary>
    /// The set ignores duplicates. The unit is not removed from any dictionary here.
    /// </summary>
    public void AddCorpse(Combatant unit)
    {
        _corpse.Add(unit);
    }

    /// <summary>
    /// Unregisters without destroying, so the combatant stops being updated. Dictionaries are
    /// checked in the order player, monster, other, and only the first match is removed.
    /// _activeCombant is cleared when the removed combatant is player-side or a monster.
    /// </summary>
    public void RemoveCombatantFromHashById(int id)
    {
        Combatant targetCombinatant = null;
        if (_combatantHash.ContainsKey(id))
        {
            targetCombinatant =  _combatantHash[id];
            _combatantHash.Remove(id);
        }
        else if (_monsterHash.ContainsKey(id))
        {
            targetCombinatant = _monsterHash[id];
            CombatantInfo info = targetCombinatant.info;
            _monsterHash.Remove(id);
        }
        else if (_otherUnitHash.ContainsKey(id))
        {
            _otherUnitHash.Remove(id);
        }
        if (_activeCombant == targetCombinatant)
        {
            _activeCombant = null;
        }
    }

    /// <summary>
    /// Destroys and unregisters a player-side or monster combatant. It also drops the
    /// _activeCombant and _employPlayer references when they point to it.
    /// </summary>
    public void RemoveSpriteById(int id)
    {
        Combatant targetCombinatant = null;
        if (_combatantHash.ContainsKey(id))
        {
            targetCombinatant =  _combatantHash[id];
            targetCombinatant.Destroy();
            _combatantHash.Remove(id);
        }
        else if (_monsterHash.ContainsKey(id))
        {
            targetCombinatant = _monsterHash[id];
            CombatantInfo info = targetCombinatant.info;
            targetCombinatant.Destroy();
            _monsterHash.Remove(id);
        }
        if (_activeCombant == targetCombinatant)
        {
            _activeCombant = null;
        }
        if (_employPlayer == targetCombinatant)
        {
            _employPlayer = null;
        }
    }

    /// <summary>
    /// Like the other input methods, this is ignored while paused or while everything is frozen.
    /// </summary>
    public void FireSprite(int gunSlot)
    {
        if (_paused || RunTimeState.isFreezeAll)
        {
            return;
        }
        if (_activeCombant != null)
        {
            _activeCombant.Fire(gunSlot);
        }
    }

    public void FireSpriteEnd()
    {
        if (_paused || RunTimeState.isFreezeAll)
        {
            return;
        }
        if (_activeCombant != null)
        {
            _activeCombant.FireEnd();
        }
    }

    public void SkillAddons(int gunSlot)
    {
        if (_paused || RunTimeState.isFreezeAll)
        {
            return;
        }
        // Like FireSprite, this does nothing while no combatant is under control.
        if (_activeCombant != null)
        {
            _activeCombant.roleProxy.doSkill(gunSlot);
        }
    }

    public void SkillEnd(int gunSlot)
    {
        if (_paused || RunTimeState.isFreezeAll)
        {
            return;
        }
        if (_activeCombant != null)
        {
            _activeCombant.roleProxy.skillEnd(gunSlot);
        }
    }

    public void MoveSprite(float cx, float cz)
    {
        if (_paused || RunTimeState.isFreezeAll)
        {
            return;
        }
        if (_activeCombant == null)
        {
            return;
        }

        _activeCombant.CheckMove(cx, cz);

    }

    /// <summary>
    /// Makes targetCombatant the controlled one and refreshes the HUD: the weapon panel for slots 0
    /// and 1 (null when a slot is empty), head icon, skill icons, heat, HP UI and level label.
    /// Addon slot 0 and outfit slot 0 must exist and have skill data. The previous combatant is not
    /// deactivated here; SwapToPlayer does that.
    /// </summary>
    public void ControlSprite(Combatant targetCombatant)
    {
        _activeCombant = targetCombatant;
        var info = targetCombatant.info;

        var num = info.playerOrder;
        WeaponData weapon0, weapon1;
        var weaponInfo = info.GetWeaponInfo(0);
        weapon0 = weaponInfo != null ? weaponInfo.localFileData : null;
        weaponInfo = info.GetWeaponInfo(1);
        weapon1 = weaponInfo != null ? weaponInfo.localFileData : null;

        _channel.PostCommand("setWeaponPanel", weapon0, weapon1);

        var headIcon = "head" + info.roleID;
        _channel.PostCommand("setHeadIcon", headIcon, num);

        AddonsData addonsData;
        int skillId;
        SkillData skillData;

        // The addon skill's icon is the first setSkillIcon argument and the outfit skill's icon
        // the second.
        addonsData = info.GetAddonsInfo(0).localFileData;
        skillId = addonsData.skillID;
        skillData = _channel.PostCommand("getSystemData", FileDataManagerLagacy.DataType.SKILL, skillId) as SkillData;
        var addonsIcon = skillData.iconID;

        OutfitData outfitData;
        outfitData = info.GetOutfitInfo(0).localFileData;
        skillId = outfitData.skillID;
        skillData = _channel.PostCommand("getSystemData", FileDataManagerLagacy.DataType.SKILL, skillId) as SkillData;
        var outfitIcon = skillData.iconID;

        _channel.PostCommand("setSkillIcon", addonsIcon, outfitIcon);
        // Heat is reset for both weapon slots on every control change.
        _channel.PostCommand("setHeat", 0, 0f);
        _channel.PostCommand("setHeat", 1, 0f);
        _statistics.SetTargetCombatant(targetCombatant);

        if(_battleTest != null)
        {
            _battleTest.Init(targetCombatant.info.id);
        }

        targetCombatant.roleProxy.hurtControl.UpdateHPUI();

        // The bullet-time exemption carries over. If any combatant is unslowed, the newly
        // controlled one joins the set; if the set is empty, it stays empty.
        if (_unslowedCombatant.Count > 0 && !_unslowedCombatant.Contains(targetCombatant))
        {
            _unslowedCombatant.Add(targetCombatant);
        }

        _channel.PostCommand("setBattleName", "LV" + targetCombatant.info.level, targetCombatant.info.playerOrder);


    }

    /// <summary>
    /// Keeps the active combatant in _employPlayer, unregisters it without destroying it, and
    /// deactivates it. _activeCombant becomes null when that combatant was player-side or a
    /// monster.
    /// </summary>
    private void UnusePlayer()
    {
        if (_activeCombant == null)
        {
            return;
        }
        _employPlayer = _activeCombant;
        RemoveCombatantFromHashById(_employPlayer.info.id);
        _employPlayer.roleProxy.active = false;
    }

    /// <summary>
    /// Swaps back to _players[_playerIndex] first, while the employed combatant is still active,
    /// because SwapToPlayer reads position and facing from _activeCombant. Only then is the
    /// employed combatant destroyed.
    /// </summary>
    public Combatant ReuseMyOwnPlayer()
    {
        if (_employPlayer == null)
        {
            return null;
        }
        SwapToPlayer(_players[_playerIndex]);
        RemoveSpriteById(_employPlayer.info.id);
        _employPlayer = null;
        return _activeCombant;
    }

    /// <summary>
    /// Example with 3 roles: if 2 are dead and the active role is alive, it returns false. If the
    /// active role is dead and 2 of the 3 are dead, the index advances to the living one.
    /// </summary>
    public bool SwapOwnPlayer()
    {
        if (_players.Count <= 1)
        {
            return false;
        }

        var deadPlayerNum = 0;
        _players.ForEach(com =>
        {
            if (com.roleProxy.isDead)
            {
                deadPlayerNum ++;
            }
        });
        
        if( deadPlayerNum >= _players.Count - 1 && !_activeCombant.roleProxy.isDead)
        {
            /******死亡角色大於人數-1個時 並且現在操縱角色沒死時不能切換角色*/
            return false;
        }
        //現在操縱角色死亡時 人數判斷
        if(deadPlayerNum >= _players.Count)
        {
            /******死亡角色等於人數時 不能切換角色*/
            return false;
        }

        _playerIndex ++;
        if (_playerIndex >= _players.Count)
        {
            _playerIndex = 0;
        }
        // A dead role at the new index recurses to advance again. The checks above leave at least
        // one living role, so the recursion stops once it reaches one.
        if (_players[_playerIndex].roleProxy.isDead)
            return SwapOwnPlayer();

        SwapToPlayer(_players[_playerIndex]);
        return true;
    }

    /// <summary>
    /// Returns null with no change when there is no employable role. Otherwise CreatePlayerByInfo
    /// registers the role and takes the AudioListener. The own role stays in _players, and
    /// _playerIndex is unchanged.
    /// </summary>
    public Combatant UseEmployPlayer()
    {
        VSpriteInfo info = _channel.PostCommand("getEmployPlayerVO") as VSpriteInfo;
        if (info == null)
        {
            return null;
        }
        _employPlayer = CreatePlayerByInfo(info);
        SwapToPlayer(_employPlayer);

        return _employPlayer;
    }

    /// <summary>
    /// Requires a non-null _activeCombant. Position and facing are read from the outgoing role
    /// before ControlSprite replaces it, then applied to the incoming role, so the switch happens
    /// in place. The incoming role then gets an InvincibleEffect built with 0.7f through a
    /// StateBuff.
    /// </summary>
    private void SwapToPlayer(Combatant targetPlayer)
    {
        float px = _activeCombant.roleProxy.px;
        float py = _activeCombant.roleProxy.py;

        int tempDirX = _activeCombant.dirX;
        _activeCombant.roleProxy.active = false;

        var effMgr = _channel.PostCommand(BattleFieldCommandConst.GET_EFFECT_MANAGER) as EffectManager;
        effMgr.CreateEff(700040, _activeCombant.GetPosition(), Vector3.zero, Vector3.one, _activeCombant.info.sortingOrder);

        ControlSprite(targetPlayer);
        // The HP bar switches to the incoming role's playerOrder slot.
        _channel.PostCommand("setCurrentHpBar", targetPlayer.info.playerOrder);

        
        
        // Facing is written to both the combatant and its roleProxy.
        _activeCombant.dirX = tempDirX;
        _activeCombant.roleProxy.setDir(tempDirX);
        _activeCombant.roleProxy.active = true;
        _activeCombant.roleProxy.visible = true;
        _activeCombant.roleProxy.setPos(px, py);
        _activeCombant.roleProxy.actionStart(null);
        var effSwapPlayer = new StateBuff();

        var suid = "invisibale_swapPlayer";
        var gameEffect = new InvincibleEffect(_activeCombant.roleProxy, _activeCombant.roleProxy, suid, 0.7f);
        effSwapPlayer.Init(100000100, _channel, suid, gameEffect, _activeCombant.roleProxy, _activeCombant.roleProxy, 3, 0, 0, 1,null);

        _channel.Notify("eventSwapPalyer");
    }

    void OnGUI()
    {
        if (_battleTest != null)
        {
            _battleTest.OnGUI();
        }
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
        }
    }

    /// <summary>
    /// Tears down the helper managers only, and needs Init to have run. Combatants, input listeners
    /// and the BGM object are released by DestroyHash.
    /// </summary>
    void OnDestroy()
    {
        _featureManager.Destroy();
        _featureManager = null;

        _gameCamera = null;
        _enemyManager.Destroy();
        _enemyManager = null;
        _statistics.Destroy();
        _statistics = null;
        if (_battleTest != null)
        {
            _battleTest.Destroy();
            _battleTest = null;
        }
        IsPaused = false;
    }
    /// <summary>
    /// After this the dictionaries and lists are null, so UpdateSprite would fail until Init
    /// creates them again.
    /// </summary>
    public void DestroyHash()
    {
        _channel.RemoveDataListener("eventPressButton", ButtonPressHandler);
        _channel.RemoveDataListener("eventReleaseButton", ButtonReleaseHandler);
        _channel.RemoveDataListener("eventMoveJoystick", JoystickMoveHandler);

        _players.Clear();
        _players = null;

        _usedCombatantIds.Clear();
        _usedCombatantIds = null;

        // Only the reference is dropped here. A registered combatant is destroyed through its
        // dictionary below.
        _activeCombant = null;
        if (null != _employPlayer)
        {
            _employPlayer.Destroy();
            _employPlayer = null;
        }

        Combatant com;
        foreach (var pair in _combatantHash)
        {
            com = pair.Value;
            com.Destroy();
        }
        _combatantHash.Clear();
        _combatantHash = null;

        foreach (var pair in _monsterHash)
        {
            com = pair.Value;
            com.Destroy();
        }

        _monsterHash.Clear();
        _monsterHash = null;

        foreach (var pair in _otherUnitHash)
        {
            com = pair.Value;
            com.Destroy();
        }
        _otherUnitHash.Clear();
        _otherUnitHash = null;

        _unslowedCombatant.Clear();
        _unslowedCombatant = null;

        foreach (var p in _corpse)
        {
            p.Destroy();
        }
        _corpse.Clear();
        _corpse = null;


        Destroy(_bgmSource);

        // CreatePlayerByInfo moved the listener onto a combatant, so one is added back to the main
        // camera if it has none. The background source is reattached there as well.
        AudioListener myAudio = Camera.main.GetComponent<AudioListener>();
        if (myAudio == null)
        {
            myAudio = Camera.main.gameObject.AddComponent<AudioListener>();
        }
        SoundManager.AttachBGSource(Camera.main.gameObject);
    }
}
