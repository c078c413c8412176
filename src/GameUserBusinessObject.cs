/*
 * Keeps the logged-in player's client state: the session strings, the ProtoGameUser record from
 * the server, development records, server dev data and an energy regeneration countdown. Server
 * updates arrive through ChangeBusinessObject, SetDevData and RefreshDevData, which overwrite the
 * local state and send notifications on the CommandChannel. On its first call ChangeBusinessObject
 * also starts a one-second freeDevTick interval. It then runs GameTimeCount, which counts play
 * time and adds one energy point every EnergyRecover seconds until the cap. EnergyRecover must be
 * non-zero before that tick runs, because GameTimeCount divides by it with %. ClearBusinessObject
 * returns most fields to their login defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class GameUserBusinessObject : BaseBusinessObject
{
    public const int EveryXLevelB = 10;

    #region PROPERTIES
    /// <summary>
    /// The channel is used two ways: PostCommand queries return data such as system table rows, and
    /// Notify broadcasts change events.
    /// </summary>
    private CommandChannel _channel;

    /// <summary>
    /// 玩家数据
    /// </summary>
    private ProtoGameUser _gameUserProto;

    /// <summary>
    /// Incremented once per GameTimeCount call, including the direct call that starts the timer.
    /// Only ClearBusinessObject resets it.
    /// </summary>
    private int _playerGameTime;
    /// <summary>
    /// Seconds left until the next energy point. ChangeBusinessObject sets it from the server, and
    /// GameTimeCount zeroes it each time a point is granted.
    /// </summary>
    private int _strengthTime;
    /// <summary>
    /// Seconds left until energy reaches the cap. GameTimeCount decrements it once per tick.
    /// </summary>
    private int _strengthTotalTime;
    /// <summary>
    /// DateTime.Now in ticks (100-nanosecond units), taken when the object is constructed.
    /// ClearBusinessObject sets it to 0 and nothing here sets it again.
    /// </summary>
    private long _gameStartTime;
    private bool _relogin;

    private string _sessionId = string.Empty;
    private string _token = string.Empty;
    private string _tokenExpire = string.Empty;
    private string _sign = string.Empty;
    private string _deviceID = string.Empty;
    private string _retailID = string.Empty;
    private string _appId = string.Empty;
    private string _cId = string.Empty;

    /// <summary>
    /// A value of -1 means no user is logged in. ClearBusinessObject restores -1 for both the user
    /// id and the stamp.
    /// </summary>
    private int _userId = -1;
    private int _stamp = -1;
    private string _uid = string.Empty;
    private RequestDataPack _cacheRequestData;

    private bool _fakemembercardview = false;
    private bool _fakemembercarditem = false;
    private bool _webonlogin = true;

    int _slotenternum = 1;
    int _timeshopenter = 1;
    private int _energyrecover = 0;
    /// <summary>
    /// Time of the last S exchange, used by SExchangeCountDown. It is rebuilt on every
    /// ChangeBusinessObject.
    /// </summary>
    private DateTime _lastSExchangeTime;
    /// <summary>
    /// Per-player development records keyed by development id. SetDevData fills them, and they are
    /// updated in place.
    /// </summary>
    private Dictionary<int, ProtoUserDevelopment> _devList;

    #endregion

    public bool gotFreeDevTime;
    public int LastExchangeSID;
    public bool LastExchangeIsNew;
    public bool LastExchangeIsMaxBreak;


    /// <summary>
    /// Besides running the tick, a non-null value marks the free-development timer as already
    /// started, so ChangeBusinessObject never starts it twice.
    /// </summary>
    private TimerUtil _freeDevTimer;

    //玩家游戏时间	  
    private TimerUtil _playerGameTimer;

    private Dictionary<int, DevelopmentData> _devDataList;

    /// <summary>
    /// Server development data keyed by Id. RefreshDevData adds, replaces and deletes entries here.
    /// </summary>
    private Dictionary<int, ProtoDevData> _devDataDic;

    /// <summary>
    /// The constructor does not create scoreawards, so it stays null until something assigns it.
    /// </summary>
    public Dictionary<int, bool> scoreawards;
    public List<int> noticeIndexs;
    public List<int> banlist;

    public GameUserBusinessObject(CommandChannel channel)
    {
        _channel = channel;
        _gameUserProto = new ProtoGameUser();

        _gameStartTime = DateTime.Now.Ticks;

        _devList = new Dictionary<int, ProtoUserDevelopment>();
        _devDataDic = new Dictionary<int, ProtoDevData>();
        noticeIndexs = new List<int>();
        banlist = new List<int>();
        // noticeIndexs starts holding the single value 1 rather than empty. ClearBusinessObject
        // touches neither noticeIndexs nor banlist.
        noticeIndexs.Add(1);
    }

    private static readonly TimeSpan OneSecond = new TimeSpan(0, 0, 1);
    private static readonly TimeSpan Zero = new TimeSpan(0, 0, 0);

    private static readonly TimeSpan BasicDevFreeTime = new TimeSpan(24, 0, 0);
    private static readonly TimeSpan AdvDevFreeTime = new TimeSpan(48, 0, 0);
    /// <summary>
    /// A 48-hour window that SExchangeCountDown subtracts the elapsed time from.
    /// </summary>
    private static readonly TimeSpan ExchangeSEquipTime = new TimeSpan(48, 0, 0);

#region 强化信息	
    /// <summary>
    /// Returns the live dictionary rather than a copy, so a caller's edits change this object's
    /// state.
    /// </summary>
    public Dictionary<int, ProtoUserDevelopment> GetDevelopList()
    {
        return _devList;
    }

    /// <summary>
    /// On the first call, while _devList is empty, it fetches the development table and seeds one
    /// record per row with count and timestamp at 0. It then copies the server values over those
    /// records. A deveID that was not seeded makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public void SetDevData(List<ProtoUserDevelopment> lst)
    {
        if (_devList.Count == 0)
        {
            // The reply is cast directly, so a reply of any other type throws
            // InvalidCastException.
            _devDataList = (Dictionary<int, DevelopmentData>)_channel.PostCommand("getSystemDataList", new object[] { 14 });

            foreach (KeyValuePair<int, DevelopmentData> keyPair in _devDataList)
            {
                // The key is the row's own id field, not the key of the dictionary the row came
                // from.
                int id = keyPair.Value.id;
                _devList[id] = new ProtoUserDevelopment
                {
                    deveID = id,
                    deveCount = 0,
                    deveTimestamp = 0
                };
            }
        }
        foreach (ProtoUserDevelopment item in lst)
        {
            // Updates the existing objects in place, so records already handed out by GetDevById
            // see the new values.
            _devList[item.deveID].deveCount = item.deveCount;
            _devList[item.deveID].deveTimestamp = item.deveTimestamp;
        }

        // Listeners receive only the incoming list of changes, not the full dictionary.
        _channel.Notify("DevelopSuccess", new object[] { lst });
    }

    public ProtoUserDevelopment GetDevById(int id)
    {
        if (_devList.ContainsKey(id))
        {
            return _devList[id];
        }
        else
            return null;
    }
#endregion
    //玩家信息
    public long gameStartTime
    {
        get { return _gameStartTime; }
    }

    public ProtoGameUser gameUserProto
    {
        get { return _gameUserProto; }
        set { _gameUserProto = value; }
    }

    public string sessionId
    {
        get { return _sessionId; }
        set { _sessionId = value; }
    }

    public string token
    {
        get { return _token; }
        set { _token = value; }
    }

    public string tokenExpire
    {
        get { return _tokenExpire; }
        set { _tokenExpire = value; }
    }

    public string sign
    {
        get { return _sign; }
        set { _sign = value; }
    }

    public string deviceID
    {
        get { return _deviceID; }
        set { _deviceID = value; }
    }

    public string retailID
    {
        get { return _retailID; }
        set { _retailID = value; }
    }

    public string appId
    {
        get { return _appId; }
        set { _appId = value; }
    }

    public string cId
    {
        get { return _cId; }
        set { _cId = value; }
    }

    public int userId
    {
        get { return _userId; }
        set { _userId = value; }
    }

    public string uid
    {
        get { return _uid; }
        set { _uid = value; }
    }

    public int stamp
    {
        get { return _stamp; }
        set { _stamp = value; }
    }

    public bool relogin
    {
        get { return _relogin; }
        set { _relogin = value; }
    }

    public RequestDataPack cacheRequestData
    {
        get { return _cacheRequestData; }
        set { _cacheRequestData = value; }
    }

    public ProtoDevData GetServerDevData(int devId)
    {
        if (_devDataDic.ContainsKey(devId))
        {
            return _devDataDic[devId];
        }
        return null;
    }

    /// <summary>
    /// A negative Id is a delete of Math.Abs(Id); any other Id is added or replaced. For example,
    /// Id -7 removes entry 7 and Id 7 stores it. Math.Abs(int.MinValue) throws OverflowException.
    /// </summary>
    public void RefreshDevData(List<ProtoDevData> list)
    {
        foreach (ProtoDevData dev in list)
        {
            if (dev.Id < 0)
            {
                if (_devDataDic.ContainsKey(Math.Abs(dev.Id)))
                    _devDataDic.Remove(Math.Abs(dev.Id));
                continue;
            }
            _devDataDic[dev.Id] = dev;
        }
    }

    /// <summary>
    /// Saves the previous crystal and level before replacing the record, so a level rise can be
    /// measured against them. For example, level 5 becoming 7 gives addLevel 2 and one LevelUp(7,
    /// vipLevel) call. The report is skipped when the previous level was not positive.
    /// </summary>
    public void ChangeBusinessObject(ProtoGameUser gameUserData)
    {
        _initialDiamond = _gameUserProto.crystal;
        _initialLevel = _gameUserProto.level;
        _gameUserProto = gameUserData;

        int addLevel = _gameUserProto.level - _initialLevel;
        if (_initialLevel > 0 && addLevel > 0)
        {
            SDKMono.LevelUp(_gameUserProto.level, _gameUserProto.vipLevel);
        }
        //数据修改，发出通知 
        _channel.Notify("user_notify");
        // Starts the free-development interval only once per object, until ClearBusinessObject
        // drops the reference.
        if (_freeDevTimer == null)
        {
            gotFreeDevTime = true;
            _freeDevTimer = TimerUtil.SetInterval(freeDevTick, 1f, float.PositiveInfinity, null);
        }
        // The energy cap is the level's maxEnergy plus maxpower from the VIP entry for vipLevel +
        // 1. The same cap is recomputed in GameTimeCount.
        ExpData expData = (ExpData)_channel.PostCommand("getSystemData",
            new object[] { SysDataManager.Type_Exp, gameUserProto.level });
        VipData vipdata = (VipData)_channel.PostCommand("getSystemData",
            new object[] { SysDataManager.Type_Vip, (gameUserProto.vipLevel + 1) });
        // Example with EnergyRecover 300, energySec 120, cap 60 and energy 57: _strengthTime is
        // 180, and the total is (60 - 57 - 1) × 300 + 180 = 780. Ticking down, energy reaches 58
        // at 600 and 59 at 300, and is set to 60 at 0. When energy is already at the cap, the
        // total comes out negative.
        _strengthTime = EnergyRecover - gameUserProto.energySec;
        _strengthTotalTime = (expData.maxEnergy + vipdata.maxpower - gameUserProto.energy - 1) * EnergyRecover + _strengthTime;
        // Starts the countdown only when no tick is running; an interval that is already running
        // carries on with the recomputed totals.
        if (_playerGameTimer == null)
            GameTimeCount();
        // SExchangeTime is counted in seconds since the Unix epoch.
        _lastSExchangeTime = new DateTime(1970, 1, 1) + new TimeSpan(0, 0, gameUserData.SExchangeTime);
    }

    /// <summary>
    /// Called once directly by ChangeBusinessObject and then each second by its own interval. When
    /// the total reaches exactly 0, energy is set to the cap, the interval stops and the reference
    /// is cleared so a later ChangeBusinessObject can restart it. On every other multiple of
    /// EnergyRecover it adds one point, but only while energy is below the cap.
    /// </summary>
    private void GameTimeCount()
    {
        _playerGameTime++;
        _strengthTotalTime -= 1;
        if (_strengthTotalTime == 0)
        {
            _strengthTotalTime = 0;
            ExpData expData = (ExpData)_channel.PostCommand("getSystemData",
                new object[] { SysDataManager.Type_Exp, gameUserProto.level });
            VipData vipdata = (VipData)_channel.PostCommand("getSystemData",
                new object[] { SysDataManager.Type_Vip, (gameUserProto.vipLevel + 1) });
            _gameUserProto.energy = expData.maxEnergy + vipdata.maxpower;
            _channel.Notify("refresh_user_energy");
            _strengthTime = 0;
            TimerUtil.StopInterval(GameTimeCount);
            _playerGameTimer = null;
            return;
        }
        else if (_strengthTotalTime % EnergyRecover == 0)
        {
            ExpData expData = (ExpData)_channel.PostCommand("getSystemData",
                new object[] { SysDataManager.Type_Exp, gameUserProto.level });
            VipData vipdata = (VipData)_channel.PostCommand("getSystemData",
                new object[] { SysDataManager.Type_Vip, (gameUserProto.vipLevel + 1) });
            _strengthTime = 0;
            if (_gameUserProto.energy < (expData.maxEnergy + vipdata.maxpower))
            {
                _gameUserProto.energy += 1;
            }
            _channel.Notify("refresh_user_energy");
        }

        // The interval is created here on the first direct call, and only while time remains. A
        // total that starts negative never starts it.
        if (_strengthTotalTime > 0 && _playerGameTimer == null)
        {
            _playerGameTimer = TimerUtil.SetInterval(GameTimeCount, 1f, float.PositiveInfinity, null);
        }
    }

    public int GetPlayerGameTime()
    {
        return _playerGameTime;
    }

    public int StrengthTime
    {
        get { return _strengthTime; }
        set { _strengthTime = value; }
    }

    public int StrengthTotalTime
    {
        get { return _strengthTotalTime; }
        set { _strengthTotalTime = value; }
    }

    /// <summary>
    /// Sends freeDevelopTip each second with one bool argument. Because the expression begins with
    /// the literal false, that argument is false on every tick.
    /// </summary>
    private void freeDevTick()
    {
        _channel.Notify("freeDevelopTip", new object[] { false && gotFreeDevTime });
    } 

    #region property 扩充信息
    /// <summary>
    /// initialDiamond and initialLevel hold the values from before the latest ChangeBusinessObject,
    /// and stay -1 until it first runs. initialExp is changed only through its setter and by
    /// ClearBusinessObject.
    /// </summary>
    public int initialDiamond
    {
        get { return _initialDiamond; }
        set { _initialDiamond = value; }
    }

    public int initialExp
    {
        get { return _initialExp; }
        set { _initialExp = value; }
    }

    public int initialLevel
    {
        get { return _initialLevel; }
        set { _initialLevel = value; }
    }

    private int _initialDiamond = -1;
    private int _initialExp = -1;
    private int _initialLevel = -1;


    public bool FakeMemberCardInUserView
    {
        get { return _fakemembercardview; }
        set { _fakemembercardview = value; }
    }

    public int SlotEnterNum
    {
        get { return _slotenternum; }
        set { _slotenternum = value; }
    }

    public int TimeShopEnter
    {
        get { return _timeshopenter; }
        set { _timeshopenter = value; }
    }

    public bool webonlogin
    {
        get { return _webonlogin; }
        set { _webonlogin = value; }
    }

    public bool FakeMemberCardInUserItem
    {
        get { return _fakemembercarditem; }
        set { _fakemembercarditem = value; }
    }

    /// <summary>
    /// Example: an exchange 10 hours ago leaves 38 hours; one more than 48 hours ago gives zero.
    /// The stored time is compared against UtcNow.
    /// </summary>
    public TimeSpan SExchangeCountDown
    {
        get
        {
            TimeSpan countDown = ExchangeSEquipTime - (DateTime.UtcNow - _lastSExchangeTime);
            if (countDown.TotalSeconds < 0)
            {
                countDown = TimeSpan.Zero;
            }
            return countDown;
        }
    }

    /// <summary>
    /// Seconds per energy point. It starts at 0 and is not reset by ClearBusinessObject.
    /// </summary>
    public int EnergyRecover
    {
        get { return _energyrecover; }
        set { _energyrecover = value; }
    }
    #endregion

    /// <summary>
    /// Leaves _appId, _cId, the ProtoGameUser record, _devDataDic, EnergyRecover,
    /// _lastSExchangeTime and the notice and ban lists unchanged.
    /// </summary>
    public override void ClearBusinessObject()
    {
        _sessionId = string.Empty;
        _token = string.Empty;
        _tokenExpire = string.Empty;
        _sign = string.Empty;
        _deviceID = string.Empty;
        _retailID = string.Empty;
        _userId = -1;
        _stamp = -1;
        _playerGameTime = 0;
        _strengthTime = 0;
        _strengthTotalTime = 0;
        _gameStartTime = 0;
        _relogin = false;
        _cacheRequestData = null;
        _uid = string.Empty;

        gotFreeDevTime = false;
        _freeDevTimer = null;
        _playerGameTimer = null;

        _initialDiamond = -1;
        _initialExp = -1;
        _initialLevel = -1;

        _fakemembercarditem = false;
        _fakemembercardview = false;
        _webonlogin = true;

        _slotenternum = 1;
        _timeshopenter = 1;

        // Emptying _devList makes the next SetDevData fetch and seed the development table again.
        _devList.Clear();
    }
}
