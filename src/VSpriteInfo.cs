/*
 * Holds the setup for one sprite: identity, camp, position, scale, flags, buffs and lists of
 * outfit, addon and weapon ids. Outfits and addons share one break level each, overwritten on
 * every add, while weapons keep a break level per entry in a parallel list. Out-of-range index
 * lookups return -1 for ids and 0 for weapon break levels.
 */
using System.Collections.Generic;

public class VSpriteInfo
{
	private int _id ;
    private int _roleID;
    private int _level ;
	private int _spriteType ;
	private string _ownerType; // def : own
	private string _name;
    private int _useWeaponIndex ;
	
	private int _camp;

	private float _x ;
	private float _y ;
	private float _z ;
	private float _scale = 1f;
	private int _dirX = 1;
	private int _isBoss;
	private int _layer;
	private List<int> _outfitList ;
	/// <summary>
	/// Shared by all outfits; each AddOutfitId overwrites it, so it holds the break level of the
	/// last add.
	/// </summary>
	private int _limitBreakLevel_outfit;

	private List<int> _addonsList;
	private int _limitBreakLevel_addons;

	private List<int> _weaponList;
	/// <summary>
	/// Parallel to _weaponList: entry i is weapon i's break level, aligned because AddWeaponId
	/// appends to both.
	/// </summary>
	private List<int> _limitBreakLevel_weapon;

	public bool isSummoned = false;
	public bool showGroundSign = true;
	public bool doStartAction = true;

	public int playerOrder = 1;

	public List<int> defaultBuffs = new List<int>();
	
	public VSpriteInfo()
	{
		_outfitList = new List<int>() ;
		_addonsList = new List<int>();
		_weaponList = new List<int>();
		_limitBreakLevel_weapon = new List<int>();
		_ownerType = "own";
	}

	public int id { get{ return _id; } set{_id = value;} }
	public int roleID { get{ return _roleID; } set{_roleID = value;} }
	public int level { get{ return _level; } set{_level = value;} }
	public int combatantType { get{ return _spriteType; } set{_spriteType = value;} }
	public string ownerType { get { return _ownerType; } set { _ownerType = value; } }
	public int camp { get { return _camp; } set { _camp = value;} }
	public string name { get { return _name; } set { _name = value; } }
	public int useWeaponIndex { get { return _useWeaponIndex; } set { _useWeaponIndex = value; } }
	public float x { get{ return _x; } set{_x = value ;} }
	public float y { get{ return _y; } set{_y = value ;} }
	public float z { get{ return _z; } set{_z = value ;} }

	public float scale { get{ return _scale; } set{_scale = value ;} }
	public int dirX { get{ return _dirX; } set{_dirX = value ;} }
	
	public int isBoss { get{ return _isBoss; } set{_isBoss = value ;} }
	public int layer { get{ return _layer; } set{_layer = value ;} }

	public int limitBreakLevelOutfit { get{ return _limitBreakLevel_outfit;} }

	public int limitBreakLevelAddons { get{ return _limitBreakLevel_addons;} }

	public int OutfitCount()
	{
		return _outfitList.Count;
	}
	
	public void AddOutfitId(int id, int breakLevel = 0)
	{
		_outfitList.Add(id) ; 
		// Example: adding id 5 with level 2, then id 7 with the default, leaves level 0.
		_limitBreakLevel_outfit = breakLevel;
	}

	public int GetOutfitIdByIndex(int index)
	{
		// -1 marks an out-of-range index, such as index 2 on a two-item list.
		int curId = -1;
		if(index >= 0 && index < _outfitList.Count)
		{
			curId = _outfitList[index] ; 
		}
		return curId;
	}

	public int AddonsCount()
	{
		return _addonsList.Count;
	}

	public void AddAddonsId(int id, int breakLevel = 0)
	{
		_addonsList.Add(id);
		_limitBreakLevel_addons = breakLevel;
	}
	
	public int GetAddonsIdByIndex(int index)
	{
		int curId = -1;
		if(index >= 0 && index < _addonsList.Count)
		{
			curId = _addonsList[index];
		}
		return curId;
	}

	public int WeaponCount() {
		return _weaponList.Count;
	}

	public void AddWeaponId(int id, int breakLevel = 0) {
		_weaponList.Add(id);
		_limitBreakLevel_weapon.Add(breakLevel);
	}

	public int GetWeaponIdByIndex(int index)
	{
		int curId = -1;
		if(index >= 0 && index < _weaponList.Count)
		{
			curId = _weaponList[index] ; 
		}
		return curId;
	}

	public int GetWeaponBreakLevelByIndex(int index)
	{
		// Defaults to 0 rather than -1, matching the default break level.
		int level = 0;
		if(index >= 0 && index < _limitBreakLevel_weapon.Count)
		{
			level = _limitBreakLevel_weapon[index];
		}
		
		return level;
	}
	
	/// <summary>
	/// Resets the flags and empties the part lists, weapon break levels and buffs, but leaves ids,
	/// position, scale and the outfit and addon break levels as they were.
	/// </summary>
	public void Clear()
	{
		// Becomes false, unlike its initial value of true.
		doStartAction = false;
		isSummoned = false;
		_outfitList.Clear () ;
		_addonsList.Clear();
		_weaponList.Clear();
		_limitBreakLevel_weapon.Clear();
		defaultBuffs.Clear();
	}
}
