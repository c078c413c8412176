/*
 * Builds the per-battle state for one scene. InitSceneData fetches a BattlesceneData record
 * through the command channel, splits its scene-config and map lists, copies limits, levels, flags
 * and buff lists into fields, and mirrors several of them into SceneEditorData. It then assembles
 * the player sprite infos. GetPlayerInfos first resolves the helper girl through
 * GetEmployPlayerInfo, then builds one VSpriteInfo per fighting girl, each collecting default
 * buffs from several sources. SceneIndex switches between the configured sub-scenes, and
 * ClearBusinessObject resets the per-battle collections.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using System;
using System.Linq;

/// <summary>
/// 场景系统业务逻辑类
/// </summary>
public class BattleFieldBusinessObject : BaseBusinessObject
{
    /// <summary>
    /// Shared channel through which every system-data query, business lookup and player lookup in
    /// this class is posted.
    /// </summary>
    private CommandChannel _channel;

    /// <summary>
    /// 游戏速度,默认为1,在有Buff时会更改改值.
    /// </summary>
    private float _gameSpeed = 1;
    /// <summary>
    /// Callers can read and write this freely; ClearBusinessObject resets it to 1.
    /// </summary>
    public float gameSpeed
    {
        get { return _gameSpeed; }
        set { _gameSpeed = value; }
    }

    #region 变量声明

    //普通场景 ： 场景索引 ， 大地图场景 ： 战场ID
    private int _sceneIndex;

    /// <summary>
    /// 战场中配置的场景战斗地图列表
    /// </summary>
    private string[] _sceneMapArray;

    /// <summary>
    /// 战场中配置的场景地图列表
    /// </summary>
    private string[] _sceneConfigArray;

    /// <summary>
    /// 战场ID
    /// </summary>
    private int _battleSceneID;
    /// <summary>
    /// InitSceneData stores this first, and AddActivityBuff later derives the activity ID from it.
    /// </summary>
    public int battleSceneID
    {
        get { return _battleSceneID; }
    }

    /// <summary>
    /// 当前场景战斗地图名
    /// </summary>
    private string _sceneMap;
    public string sceneMap
    {
        get { return _sceneMap; }
    }

    /// <summary>
    /// 当前场景地图名
    /// </summary>
    private string _sceneConfig;
    public string sceneConfig
    {
        get { return _sceneConfig; }
    }

    /// <summary>
    /// Copied from the scene record and also pushed to SceneEditorData.SceneType.
    /// </summary>
    private int _sceneType;
    /// <summary>
    /// 场景类型（1、普通关卡、2、精英关卡、3、首领战、4、挑战赛）
    /// </summary>
    public int sceneType
    {
        get { return _sceneType; }
    }

    private float _timeLimit;
    /// <summary>
    /// 战斗倒计时,小于等于0为无时间限制
    /// </summary>
    public float timeLimit
    {
        get { return _timeLimit; }
    }

    private bool _winOnTimeOut;
    /// <summary>
    /// 时间到后玩家是否胜利,1 == true ,0 == false
    /// </summary>
    public bool winOnTimeOut
    {
        get { return _winOnTimeOut; }
    }

    private float _extraTime;
    /// <summary>
    /// 时间到后延长的时间, 当销毁所有扭蛋时生效
    /// </summary>
    public float extraTime
    {
        get { return _extraTime; }
    }

    /// <summary>
    /// InitSceneData also mirrors this to SceneEditorData.SceneLevel, but the public setter changes
    /// only this field and not the mirrored copy.
    /// </summary>
    private int _sceneLevel;
    /// <summary>
    /// 战场等级
    /// </summary>
    public int sceneLevel
    {
        get { return _sceneLevel; }
        set { _sceneLevel = value; }
    }

    private int _extraSceneLevel;
    /// <summary>
    /// 额外增加战场等级
    /// </summary>
    public int extraSceneLevel
    {
        get { return _extraSceneLevel; }
    }

    private int _maxReviveTime;
    /// <summary>
    /// 最高复活次数，负值表示无限，0为禁止复活
    /// </summary>
    public int maxReviveTime
    {
        get { return _maxReviveTime; }
    }

    /// <summary>
    /// Copied from the scene record's waveNumber in InitSceneData.
    /// </summary>
    private int _waveNum;
    public int WaveNum
    {
        get { return _waveNum; }
    }

    private bool _doubleGirl;
    /// <summary>
    /// 是否支持双娘
    /// </summary>
    public bool isDoubleGirl
    {
        get { return _doubleGirl; }
    }

    /// <summary>
    /// 是否暂停怪物AI
    /// </summary>
    private bool _pauseMonsterAI;
    public bool PauseMonsterAI
    {
        get { return _pauseMonsterAI; }
        set { _pauseMonsterAI = value; }
    }

    /// <summary>
    /// 援助者ID
    /// </summary>
    private int _supportId;
    public int SupportId
    {
        get { return _supportId; }
        set { _supportId = value; }
    }
    /// <summary>
    /// 是否为假援助（关卡前部分怪时不能召唤援助）
    /// </summary>
    private bool _isFakeSupport = false;
    public bool IsFakeSupport
    {
        get { return _isFakeSupport; }
        set { _isFakeSupport = value; }
    }

    /// <summary>
    /// Created once; SavePlayerFinalProperty overwrites its values rather than replacing it.
    /// </summary>
    private RoleAttackProperty _roleProperty = new RoleAttackProperty();
    public RoleAttackProperty PlayerProperty
    {
        get { return _roleProperty; }
    }
    /// <summary>
    /// "上阵机娘"字段
    /// </summary>
    private List<VSpriteInfo> _fightingPlayerInfos;
    /// <summary>
    /// Null until the first InitSceneData. After that it holds one entry per fighting girl, with
    /// playerOrder 1 for the main girl and 2 for the second.
    /// </summary>
    public List<VSpriteInfo> FightingPlayerInfos
    {
        get { return _fightingPlayerInfos; }
    }
    /// <summary>
    /// "助阵机娘"字段
    /// </summary>
    private VSpriteInfo _employPlayerInfo;
    /// <summary>
    /// Null when no helper is chosen or when building the helper info failed.
    /// </summary>
    public VSpriteInfo EmployPlayerInfo
    {
        get { return _employPlayerInfo; }
    }
    /// <summary>
    /// 伽罗Boss敌人Buff
    /// </summary>
    private List<int> _battleEnemyBuffs = new List<int>();
    /// <summary>
    /// InitSceneData fills this from the scene's enemyBuffs by appending, not replacing. Without
    /// ClearBusinessObject between two InitSceneData calls, the earlier scene's buffs remain.
    /// </summary>
    public List<int> BattleEnemyBuffs
    {
        get { return _battleEnemyBuffs; }
    }

    /// <summary>
    /// 伽罗Boss玩家Buff
    /// </summary>
    private List<int> _battlePlayerBuffs = new List<int>();
    /// <summary>
    /// Copied into every fighting girl's defaultBuffs, so it must be filled before GetPlayerInfos
    /// runs; like the enemy list it is appended to and only emptied by ClearBusinessObject.
    /// </summary>
    public List<int> BattlePlayerBuffs
    {
        get { return _battlePlayerBuffs; }
    }

    /// <summary>
    /// 战场震屏开关
    /// </summary>
    public bool screenShakeEnabled = true;

    /// <summary>
    /// 战场地图数量
    /// </summary>
    public int SceneNum
    {
        // The config array is only created in InitSceneData, so reading this earlier dereferences
        // null and throws.
        get { return _sceneConfigArray.Length; }
    }
    /// <summary>
    /// 当前场景索引
    /// </summary>
    public int SceneIndex
    {
        get { return _sceneIndex; }
        // Goes through SetSceneIndex, so out-of-range values are ignored and the map name and
        // editor data stay in step with the index.
        set { SetSceneIndex(value); }
    }
    #endregion

    #region 方法声明

    public BattleFieldBusinessObject(CommandChannel channel)
    {
        this._channel = channel;
    }

    /// <summary>
    /// 初始化场景数据
    /// </summary>
    /// <param name="sceneId">战斗ID</param>
    public void InitSceneData(int sceneId)
    {
        // Stored before anything else because AddActivityBuff, reached later through
        // GetPlayerInfos, derives the activity ID from it.
        _battleSceneID = sceneId;
        // Fetches the scene record by ID; every field set below is read from it.
        BattlesceneData battleSceneData = _channel.PostCommand("getSystemData", new object[] { 4, sceneId }) as BattlesceneData;
        this._maxReviveTime = battleSceneData.maxReviveTime;
        // The config and map lists are split with the same separator set; the map list may be
        // shorter than the config list, which SetSceneIndex handles.
        this._sceneConfigArray = GameTools.GetStringArrayBySeparator(battleSceneData.sceneConfigID, ",|;");
        this._sceneMapArray = GameTools.GetStringArrayBySeparator(battleSceneData.sceneMap, ",|;");
        // Must follow both splits because SetSceneIndex reads both arrays; this selects the first
        // sub-scene and pushes its names to SceneEditorData.
        this.SceneIndex = 0;
      
        _sceneType = battleSceneData.type;
        SceneEditorData.SceneType = _sceneType;

        _sceneLevel = battleSceneData.sceneLevel;
        SceneEditorData.SceneLevel = _sceneLevel;

        // The extra level is kept only on this object and is not mirrored to SceneEditorData.
        this._extraSceneLevel = battleSceneData.additionLevel;

        this._timeLimit = battleSceneData.timeLimit;
        // The field keeps zero or negative values as given, but only a positive limit is forwarded
        // to SceneEditorData.LiveTime.
        if (battleSceneData.timeLimit > 0)
            SceneEditorData.LiveTime = battleSceneData.timeLimit;

        //1 == true ,0 == false
        this._winOnTimeOut = battleSceneData.winOnTimeOut == 1 ? true : false;

        this._extraTime = battleSceneData.additionTime;

        this._waveNum = battleSceneData.waveNumber;

        //1 == true ,0 == false
        this._doubleGirl = battleSceneData.doubleGirl == 1 ? true : false;

        //伽罗Boss怪物Buff
        int[] enemyBuffArray = GameTools.GetIntArrayByString(battleSceneData.enemyBuffs, '|');
        // A null result from the parser leaves the list unchanged; the player buff list below
        // follows the same rule.
        if (enemyBuffArray != null)
        {
            _battleEnemyBuffs.AddRange(enemyBuffArray);
        }

        //伽罗Boss玩家Buff
        int[] playerBuffArray = GameTools.GetIntArrayByString(battleSceneData.playerBuffs, '|');
        if (playerBuffArray != null)
        {
            _battlePlayerBuffs.AddRange(playerBuffArray);
        }
        
        // Runs last so that the scene ID and the player buff list are already set when each girl's
        // buffs are assembled.
        GetPlayerInfos(battleSceneData);
    }

    /// <summary>
    /// 获取上阵机娘信息
    /// </summary>
    /// <param name="battleSceneData">战场数据</param>
    private void GetPlayerInfos(BattlesceneData battleSceneData)
    {
        // Called first so that _employPlayerInfo is current. Its return value is not used, because
        // AddActivityBuff compares against the field.
        GetEmployPlayerInfo();
        GirlBusinessObject girlBusiness = (GirlBusinessObject)_channel.PostCommand("getBusiness", new object[] { "girl" });
        // The main girl (Fighting) is always taken first and must be present in
        // currentBattleGirlsID; the second girl (SecondFighting) is added only if its key exists.
        List<int> fightingGirlsID = new List<int>();
        //大机娘上阵信息
        fightingGirlsID.Add(girlBusiness.currentBattleGirlsID[ProtoGirlStatus.Fighting]);
        //判断双人上阵信息
        if (girlBusiness.currentBattleGirlsID.ContainsKey(ProtoGirlStatus.SecondFighting))
        {
            fightingGirlsID.Add(girlBusiness.currentBattleGirlsID[ProtoGirlStatus.SecondFighting]);
        }

        // Rebuilt on each call, replacing any earlier list.
        _fightingPlayerInfos = new List<VSpriteInfo>();
        for (int i = 0; i < fightingGirlsID.Count; i++)
        {
            // Order index is 1-based: the main girl gets 1 and the second girl gets 2.
            AddPlayerInfoByGirlID(fightingGirlsID[i], i + 1);
        }
    }

    /// <summary>
    /// 获取相应机娘信息
    /// </summary>
    /// <param name="girlID">机娘ID</param>
    /// <param name="orderIndex">排名信息</param>
    private void AddPlayerInfoByGirlID(int girlID, int orderIndex)
    {
        GirlBusinessObject girlBusiness = (GirlBusinessObject)_channel.PostCommand("getBusiness", new object[] { "girl" });
        //通过girlID来获取自身信息
        VSpriteInfo playerInfo = _channel.PostCommand("getPlayerVOById", new object[] { girlID }) as VSpriteInfo;
        // Buffs are appended to defaultBuffs in this order: scene player buffs, the girl's own
        // buff, activity buffs, the pre-battle potion buff, then slot buffs.
        playerInfo.playerOrder = orderIndex;

        //战场Buff信息
        playerInfo.defaultBuffs.AddRange(_battlePlayerBuffs);
        //机娘自带BuffID
        int girlBuffId = girlBusiness.GetCurrentBuffOnGirl(girlID);
        // Zero or negative buff IDs mean no buff and are skipped; the potion check below uses the
        // same rule.
        if (girlBuffId > 0)
            playerInfo.defaultBuffs.Add(girlBuffId);
        //活动Buff信息
        AddActivityBuff(playerInfo);

        //主上阵机娘数据
        ProtoUserGirl protoUserGirl = girlBusiness.GetGirlById(girlBusiness.currentBattleGirlsID[ProtoGirlStatus.Fighting]);
        //获取战前药水BuffID值
        int presentBuff = protoUserGirl.presentBuff;
        // The potion buff is read from the main Fighting girl's record for every girl processed
        // here, so the second girl also receives the main girl's potion.
        if (presentBuff > 0)
            playerInfo.defaultBuffs.Add(presentBuff);

        //获取机娘插槽相应的Buffdata
        List<int> slotBuffId = girlBusiness.GetGirlSlotBuff(girlID);
        playerInfo.defaultBuffs.AddRange(slotBuffId);

        _fightingPlayerInfos.Add(playerInfo);
    }

    /// <summary>
    /// 活动加成buff信息
    /// </summary>
    /// <param name="info"></param>
    private void AddActivityBuff(VSpriteInfo info)
    {
        // Integer division drops the last four digits of the scene ID; for example, 3010205 /
        // 10000 gives activity 301.
        int activityId = _battleSceneID / 10000;
        GirlBusinessObject girlBusiness = (GirlBusinessObject)_channel.PostCommand("getBusiness", new object[] { "girl" });
        // Fetches the whole coefficient table. Each record links an activity ID and an equipment
        // ID to a buff ID.
        Dictionary<int, IntegralcoefficientData> acitvityLis = _channel.PostCommand("getSystemDataList", new object[] { 28 }) as Dictionary<int, IntegralcoefficientData>;

        List<int> protoEquip = new List<int>();
        // Equipment IDs are divided by 100 before matching, so 12345 becomes 123. Only the first
        // outfit, the first addon and up to two weapons are checked.
        protoEquip.Add(Mathf.RoundToInt(info.GetOutfitIdByIndex(0) / 100));
        protoEquip.Add(Mathf.RoundToInt(info.GetAddonsIdByIndex(0) / 100));
        protoEquip.Add(Mathf.RoundToInt(info.GetWeaponIdByIndex(0) / 100));
        if (info.WeaponCount() > 1)
        {
            protoEquip.Add(Mathf.RoundToInt(info.GetWeaponIdByIndex(1) / 100));
        }
        // The helper info is recognised by reference to _employPlayerInfo and gets no clothes
        // entry. The player's own girls add their clothes ID without division.
        if (info != _employPlayerInfo)
        {
            protoEquip.Add(girlBusiness.GetGirlById(info.roleID).clothesID);
        }

        // A record adds its buff when its activity matches, its equipment ID is in the list and
        // its buff ID is positive. Several matching records add several buffs, and duplicates are
        // not filtered.
        foreach (IntegralcoefficientData data in acitvityLis.Values)
        {
            if (data.activityid != activityId) continue;
            if (protoEquip.IndexOf(data.equipID) < 0) continue;
            if (data.buffid <= 0) continue;
            info.defaultBuffs.Add(data.buffid);
        }
    }

    /// <summary>
    /// 获取当前助战机娘信息
    /// </summary>
    /// <returns>助战机娘信息</returns>
    public VSpriteInfo GetEmployPlayerInfo()
    {
        EmployBusinessObject employGirlBusiness = (EmployBusinessObject)_channel.PostCommand("getBusiness", new object[] { "employ" });
        ItemBusinessObject itemBusiness = (ItemBusinessObject)_channel.PostCommand("getBusiness", new object[] { "item" });
        // A missing employ business is logged as an error, while an unset helper ID below returns
        // null without logging.
        if (employGirlBusiness == null)
        {
            Debug.LogError("employGirlBusiness = null;好友数据中机娘数据为空!");
            _employPlayerInfo = null;
            return null;
        }
        int tEmployID = employGirlBusiness.currentEmployID;
        // Both -1 (after EmployBusinessObject.ClearBusinessObject) and 0 (after a new employ list
        // arrives) mean no helper is selected.
        if (tEmployID <= 0)
        {
            this._employPlayerInfo = null;
            return null;
        }

        // Returns null for an unknown ID. Reading .girl inside the try block then throws, and the
        // catch logs the friend and ID and returns null.
        ProtoUserFriend protoUserFriend = employGirlBusiness.GetEmployById(tEmployID);
        try
        {
            ProtoUserGirl employGirl = protoUserFriend.girl;
            if (employGirl == null)
            {
                Debug.LogError("好友数据中机娘数据为空!");
                _employPlayerInfo = null;
                return null;
            }
            VSpriteInfo info = new VSpriteInfo();
            info.name = GameTools.ToLanguage("好友机娘");
            // The sprite ID is offset by 100 from the girl ID, so girl 7 becomes 107, while roleID
            // keeps the raw girl ID.
            info.id = 100 + employGirl.girlID;
            info.x = SceneEditorData.RoleX;
            info.y = SceneEditorData.RoleY;
            info.roleID = employGirl.girlID;
            info.camp = 0;
            info.ownerType = "employed";
            info.dirX = 1;
            info.level = employGirl.level;
            // Missing rank info for any equipment piece is logged and rank 0 is used instead, so
            // the helper is still built.
            if (employGirl.weaponInfo1 != null)
            {
                info.AddWeaponId(employGirl.weapon1, employGirl.weaponInfo1.Rank);
            }
            else
            {
                Debug.LogError("好友数据中武器1进阶数据为空!");
                info.AddWeaponId(employGirl.weapon1, 0);
            }
            if (employGirl.weaponInfo2 != null)
            {
                info.AddWeaponId(employGirl.weapon2, employGirl.weaponInfo2.Rank);
            }
            else
            {
                Debug.LogError("好友数据中武器2进阶数据为空!");
                info.AddWeaponId(employGirl.weapon2, 0);
            }
            if (employGirl.outfitInfo != null)
            {
                info.AddOutfitId(employGirl.outfit, employGirl.outfitInfo.Rank);
            }
            else
            {
                Debug.LogError("好友数据中机甲进阶数据为空!");
                info.AddOutfitId(employGirl.outfit, 0);
            }
            if (employGirl.addonsInfo != null)
            {
                info.AddAddonsId(employGirl.addons, employGirl.addonsInfo.Rank);
            }
            else
            {
                Debug.LogError("好友数据中挂件进阶数据为空!");
                info.AddAddonsId(employGirl.addons, 0);
            }
            // Assigned before AddActivityBuff so that method recognises this info as the helper
            // and skips the clothes lookup.
            this._employPlayerInfo = info;
            AddActivityBuff(info);

            return _employPlayerInfo;
        }
        catch (System.Exception e)
        {
            Debug.LogError("获取助战好友数据出错:  protoUserFriend=" + protoUserFriend + "  friendId=" + tEmployID + " 错误信息:" + e);
            _employPlayerInfo = null;
            return null;
        }
    }
   
    /// <summary>
    /// 设置当前场景的索引，根据当前场景索引获得地图资料和关卡战斗资料
    /// </summary>
    protected void SetSceneIndex(int index)
    {
        // Indexes at or beyond the config count are ignored and leave every field unchanged.
        // Negative values must not be passed, because the array access would throw.
        if (index < _sceneConfigArray.Length)
        {
            this._sceneIndex = index;
          
            _sceneConfig = _sceneConfigArray[index];
            // A map list shorter than the config list reuses its last map; with three configs and
            // one map, indexes 0 to 2 all use that map. This needs at least one map entry.
            if (index >= _sceneMapArray.Length)
            {
                _sceneMap = _sceneMapArray.Last();
            }
            else
                _sceneMap = _sceneMapArray[index];

            SceneEditorData.SceneConfigID = _sceneConfig;
            SceneEditorData.sceneMap = _sceneMap;
        }
    }

    /// <summary>
    /// 保存玩家的最终属性（用于支援河蟹计算）
    /// </summary>
    /// <param name="prop"></param>
    public void SavePlayerFinalProperty(CombatantProperty prop)
    {
        // Copies five combat totals from the final property; TotalMHP is stored as playerTotalHP.
        this._roleProperty.finalEnergyAttack = prop.FinalEnergyAttack;
        this._roleProperty.finalPhysicalAttack = prop.FinalPhysicalAttack;
        this._roleProperty.finalPhysicalDefence = prop.FinalPhysicalDefence;
        this._roleProperty.finalEnergyDefence = prop.FinalEnergyDefence;
        this._roleProperty.playerTotalHP = prop.TotalMHP; 
    }

    /// <summary>
    /// 清空业务数据,之后需要向服务器申请新的战场数据
    /// </summary>
    public override void ClearBusinessObject()
    {
        // Resets speed, the helper, both buff lists and the fighting infos. Scene fields such as
        // the config arrays, index, levels and limits keep their values until the next
        // InitSceneData.
        _gameSpeed = 1;
        _employPlayerInfo = null;
        _battleEnemyBuffs.Clear();
        _battlePlayerBuffs.Clear();
        // The null check covers a clear that happens before any InitSceneData has created the
        // list.
        if (this._fightingPlayerInfos != null)
            _fightingPlayerInfos.Clear();
    }

    #endregion

}
