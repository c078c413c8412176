/*
 * Holds the data that describes one combatant: identity, level, camp, position, scale, facing,
 * layer, role and monster records, and the outfit, add-on and weapon infos with their animation
 * name maps. Most members are plain storage. The roleID setter is the one with side effects: it
 * queries the command channel passed to the constructor and rebuilds roleActionInfo. The equipment
 * lists are filled through the Add methods and read back by index. Distroy releases the lists,
 * maps, role action data and channel, so it needs roleID to have been set at least once and must
 * come after every other use.
 */
using System.Collections.Generic;

public class CombatantInfo
{
	
    public const string BATTLE_FIELD = "battleField";
    public const string HALL = "hall";
    public const string EMPLOYED = "employed";
    public const string OWN = "own";

    private int _id;
    private int _roleId;
    private int _level;
	
	private bool _isSummoned;
    private string _name;
    /// <summary>
    /// -10000 is a sentinel meaning no camp has been assigned yet; the camp setter replaces it
    /// once.
    /// </summary>
    private int _defaultCamp = -10000;
    private int _useWeaponIndex;

    private int _combatantType;
    private int _camp;
    private int _option;
    private int _sortingOrder;

    //30001,左右，30002上下
    //玩家层级：30001； 怪物层级：30003
    private int _layer;
    private float _x;
    private float _y;
    private float _z;
    private float _scale = 1.0f;
    //unity坐标中的x坐标，决定模型朝向
    private int _dirX;

    //是否是boss级别的怪物
    private int _isBoss;

	/// <summary>
	/// 生成后初始动作
	/// </summary>
	private string _startAction;

	/// <summary>
	/// 主人类型
	/// </summary>
	private string _ownerType;

    private RoleData _roleData;
    private RolelevelData _roleLevelData;
    private MonsterData _monsterData;
    private MonsterlevelData _monsterLevelData;

    /// <summary>
    /// Filled only through the Add methods and read back by index in insertion order.
    /// </summary>
    private List<OtakuOutfitInfo> _outfitInfos;
    private List<OtakuAddonsInfo> _addonsInfos;
    private List<OtakuWeaponInfo> _weaponInfos;

    private Dictionary<string, object> _outfitAnimationNames;
    private Dictionary<string, object> _addonsAnimationNames;
    private Dictionary<string, object> _weaponAnimationNames;

    public int playerOrder = 1;
    public RoleActionInfo roleActionInfo;

    /// <summary>
    /// The three lists are created here, so the Add, Get and Count calls work from construction on;
    /// the animation name maps stay null until assigned.
    /// </summary>
    public CombatantInfo(CommandChannel channel)
    {
        this._channel = channel;
        this._outfitInfos = new List<OtakuOutfitInfo>();
        this._addonsInfos = new List<OtakuAddonsInfo>();
        this._weaponInfos = new List<OtakuWeaponInfo>();
    }

    private CommandChannel _channel;

    public int[] defaultBuffIDs;

    public int id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
        }
    }

    public int roleID
    {
        get
        {
            return _roleId;
        }
        set
        {
            _roleId = value;
            // Setting the role ID also looks up its RoleData through the channel, and the as-cast
            // leaves roleData null if the result is not a RoleData. It then replaces
            // roleActionInfo, destroying the old one first and initializing a fresh one with the
            // new ID. This needs a live channel, so it cannot run after Distroy.
            roleData = _channel.PostCommand("getSystemData", new object[] { 58, _roleId }) as RoleData;
            if (roleActionInfo != null)
            {
                roleActionInfo.Destroy();
            }
            roleActionInfo = new RoleActionInfo();
            roleActionInfo.Init(value);
        }
    }

    public int level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
        }
    }

	public bool IsSummoned
	{
		get
		{
			return _isSummoned;
		}
		set
		{
			_isSummoned = value;
		}
	}

	/// <summary>
	/// 生成后初始动作,比方说位单位生成后马上 idleSpecial2(被盯住时idle巡逻)
	/// </summary>
	/// <value>The start action.</value>
	public string StartAction
	{
		get
		{
			return _startAction;
		}
		set
		{
			_startAction = value;
		}
	}

	/// <summary>
	/// 记录谁爆炸出来的我(spell对应Attacker 或 player..)
	/// </summary>
	public string ownerType
	{
		get
		{
			return _ownerType;
		}
		set
		{
			_ownerType = value;
		}
	}


    public float x
    {
        get
        {
            return _x;
        }
        set
        {
            _x = value;
        }
    }

    public float y
    {
        get
        {
            return _y;
        }
        set
        {
            _y = value;
        }
    }

    public float z
    {
        get
        {
            return _z;
        }
        set
        {
            _z = value;
        }
    }

    public float scale
    {
        get
        {
            return _scale;
        }
        set
        {
            _scale = value;
        }
    }

    public int dirX
    {
        get
        {
            return _dirX;
        }
        set
        {
            _dirX = value;
        }
    }

    public int isBoss
    {
        get
        {
            return _isBoss;
        }
        set
        {
            _isBoss = value;
        }
    }
    public bool IsBoss
    {
        get
        {
            // True only when isBoss is exactly 1; any other value, including 2, reads as not a
            // boss.
            return _isBoss == 1;
        }
    }

    public int layer
    {
        get
        {
            return _layer;
        }
        set
        {
            _layer = value;
        }
    }
    
    public int defaultCamp
    {
        get
        {
            return _defaultCamp;
        }
    }
    
    public int camp
    {
        get
        {
            return _camp;
        }
        set
        {
            // Only the first assignment is copied into defaultCamp: setting camp to 1 and then to
            // 2 leaves defaultCamp 1 and camp 2. Assigning -10000 first leaves the sentinel in
            // place, so the next value is still captured.
            if (_defaultCamp == -10000)
            {
                _defaultCamp = value;
            }
            _camp = value;
        }
    }

    public string name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    public int useWeaponIndex
    {
        get
        {
            return _useWeaponIndex;
        }
        set
        {
            _useWeaponIndex = value;
        }
    }

    public int combatantType
    {
        get
        {
            return _combatantType;
        }
        set
        {
            _combatantType = value;
        }
    }

    public int option
    {
        get
        {
            return _option;
        }
        set
        {
            _option = value;
        }
    }

    public int sortingOrder
    {
        get
        {
            return _sortingOrder;
        }
        set
        {
            _sortingOrder = value;
        }
    }

    public Dictionary<string, object> outfitAnimationNames
    {
        get
        {
            return this._outfitAnimationNames;
        }
        set
        {
            this._outfitAnimationNames = value;
        }
    }

    public Dictionary<string, object> addonsAnimationNames
    {
        get
        {
            return this._addonsAnimationNames;
        }
        set
        {
            this._addonsAnimationNames = value;
        }
    }

    public Dictionary<string, object> weaponAnimationNames
    {
        get
        {
            return this._weaponAnimationNames;
        }
        set
        {
            this._weaponAnimationNames = value;
        }
    }

    public RoleData roleData
    {
        get
        {
            return this._roleData;
        }
        set
        {
            this._roleData = value;
        }
    }

    public RolelevelData roleLevelData
    {
        get
        {
            return this._roleLevelData;
        }
        set
        {
            this._roleLevelData = value;
        }
    }

    public MonsterData monsterData
    {
        get
        {
            return this._monsterData;
        }
        set
        {
            _monsterData = value;
        }
    }

    public MonsterlevelData monsterLevelData
    {
        get
        {
            return this._monsterLevelData;
        }
        set
        {
            this._monsterLevelData = value;
        }
    }

    public void AddOutfitInfo(OtakuOutfitInfo info)
    {
        this._outfitInfos.Add(info);
    }

    /// <summary>
    /// Returns null only when the stored element is null; an index outside the list throws from the
    /// list indexer instead of returning null.
    /// </summary>
    public OtakuOutfitInfo GetOutfitInfo(int index)
    {
        OtakuOutfitInfo info = null;
        if (this._outfitInfos[index] != null)
        {
            info = this._outfitInfos[index];
        }
        return info;
    }

    public int OutfitCount()
    {
        return this._outfitInfos.Count;
    }

    public void AddAddonsInfo(OtakuAddonsInfo info)
    {
        this._addonsInfos.Add(info);
    }

    public OtakuAddonsInfo GetAddonsInfo(int index)
    {
        OtakuAddonsInfo info = null;
        if (this._addonsInfos[index] != null)
        {
            info = this._addonsInfos[index];
        }
        return info;
    }

    public int AddonsCount()
    {
        return this._addonsInfos.Count;
    }

    public void AddWeaponInfo(OtakuWeaponInfo info)
    {
        this._weaponInfos.Add(info);
    }

    public OtakuWeaponInfo GetWeaponInfo(int index)
    {
        OtakuWeaponInfo info = null;
        // Unlike the outfit and add-on getters, an index at or past the end returns null here; a
        // negative index still throws.
        if ((this._weaponInfos.Count > 0) && ((index < this._weaponInfos.Count) && (this._weaponInfos[index] != null)))
        {
            info = this._weaponInfos[index];
        }
        return info;
    }

    public int WeaponCount()
    {
        return this._weaponInfos.Count;
    }

    /// <summary>
    /// Identity, position and camp fields keep their values; only equipment, animation maps,
    /// option, sortingOrder, role action data, channel and default buffs are cleared.
    /// roleActionInfo is dereferenced without a check, so roleID must have been set before this
    /// runs.
    /// </summary>
    public void Distroy()
    {
        this._outfitInfos.Clear();
        this._addonsInfos.Clear();
        this._weaponInfos.Clear();
        this._outfitAnimationNames = null;
        this._addonsAnimationNames = null;
        this._weaponAnimationNames = null;
        this._option = 0;
        this._sortingOrder = 0;
        this.roleActionInfo.Destroy();
        this.roleActionInfo = null;
        this._channel = null;
        this.defaultBuffIDs = null;
    }


}
