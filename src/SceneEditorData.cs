/*
 * Global store for the current scene: every field except sceneLayerDatas is static, so all callers
 * share one set of values. decode fills the scene bounds, the movement band and the layer list
 * from parsed level data. Other code sets the player loadout, camera bounds and counters through
 * the static properties. Many getters convert stored editor units to world units on read, dividing
 * by 100 and negating vertical values, so setters take raw numbers. GetPlayerInfo builds the
 * player sprite description from the loadout, while Clear and ClearDrama reset per-run state.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneEditorData
{
	/// <summary>
	/// Camera bounds are stored and returned as given, with no scaling.
	/// </summary>
	private static float _cameraLeft;
	private static float _cameraRight;
	private static float _cameraTop;
	private static float _cameraBottom;
	public List<SceneLayerData> sceneLayerDatas = new List<SceneLayerData>();
	private static float _moveBottom;
	private static float _moveTop;
	private static float _floorRotation;
	private static float _moveLeft;
	private static float _roleX;
	private static float _roleY;
	private static int _attackCoreAdd;
	private static int _defenceCoreAdd;
	private static int _hpCoreAdd;
	private static int _girlId = 1;
	private static int _roleLevel = 1;
	private static int _weaponId1 = 0;
	private static int _weaponRank1 = 0;
	private static int _weaponId2 = 0;
	private static int _weaponRank2 = 0;
	private static int _outfitId = 0;
	private static int _outfitRank = 0;
	private static int _addonsId = 0;
	private static int _addonsRank = 0;
	private static float _outEnemyLeft;
	private static int _sceneId;

	private static int _sceneLevel = -1;
	private static float _sceneMoveLeft = 0;
	private static float _sceneLeft;
	private static float _sceneRight;
	private static float _sceneTop;
	private static float _sceneBottom;

	private static string _sceneMap;

	private static string _sceneConfigID;

	// 场景类型

	private static int _sceneType;

	private static float _sceneSpeed;

	/// <summary>
	/// Defaults to 4 and is not reset by Clear.
	/// </summary>
	private static int _sceneMoveDx = 4;

	private static float _sceneMoveRight;

	private static float _flyLandSpeed;

	private static float _reachDis = 0;
	private static float _liveTime = 0;
	/// <summary>
	/// Four slots, zeroed in place by ClearDrama.
	/// </summary>
	public static double[] dramIdArr=new double[4];

    /// <summary>
    /// Filled by SceneTexData.decode with one name per tile across all layers, duplicates included;
    /// only Clear empties it.
    /// </summary>
    public static List<string> sceneTexNameList = new List<string>();

	/// <summary>
	/// -100 is the value Clear restores, as it does -1 for _maxReviveTime.
	/// </summary>
	private static int _bossNum = -100;

	public static int reviveTime = 0;

	public static bool isOver;

	private static int _maxReviveTime = -1;

	public static int isGuide = 0;

	public static object currentTask;

	/// <summary>
	/// Writes static fields, so decoding another scene overwrites the values every reader sees.
	/// Layers are appended in the fixed order bg2, bg3, fg1, bg1, land1, land2 whatever the source
	/// order, and absent keys are skipped. Each layer is named after it is decoded.
	/// </summary>
	public void decode(Dictionary<string, object> srcData)
	{
		_moveBottom = (float)srcData["bottom"];
		_moveTop = (float)srcData["top"];
		_sceneBottom = (float)srcData["totalBottom"];
		_sceneTop = (float)srcData["totalTop"];
		_sceneLeft = (float)srcData["left"];
		_sceneRight = (float)srcData["right"];
		_floorRotation = (float)srcData["floorRotation"];
		_sceneSpeed = (float)srcData["sceneSpeed"];
		SceneLayerData sld;
		if (srcData.ContainsKey("bg2"))
		{
			sld = new SceneLayerData();
			sld.decode((Dictionary<string, object>)srcData["bg2"]);
			sld.SceneLayerName = "bg2";
			sceneLayerDatas.Add(sld);
		}
		if (srcData.ContainsKey("bg3"))
		{
			sld = new SceneLayerData();
			sld.decode((Dictionary<string, object>)srcData["bg3"]);
			sld.SceneLayerName = "bg3";
			sceneLayerDatas.Add(sld);
		}
		if (srcData.ContainsKey("fg1"))
		{
			sld = new SceneLayerData();
			sld.decode((Dictionary<string, object>)srcData["fg1"]);
			sld.SceneLayerName = "fg1";
			sceneLayerDatas.Add(sld);
		}
		if (srcData.ContainsKey("bg1"))
		{
			sld = new SceneLayerData();
			sld.decode((Dictionary<string, object>)srcData["bg1"]);
			sld.SceneLayerName = "bg1";
			sceneLayerDatas.Add(sld);
		}
		if (srcData.ContainsKey("land1"))
		{
			sld = new SceneLayerData();
			sld.decode((Dictionary<string, object>)srcData["land1"]);
			sld.SceneLayerName = "land1";
			sceneLayerDatas.Add(sld);
		}
		if (srcData.ContainsKey("land2"))
		{
			sld = new SceneLayerData();
			sld.decode((Dictionary<string, object>)srcData["land2"]);
			sld.SceneLayerName = "land2";
			sceneLayerDatas.Add(sld);
		}
	}

	public static float CameraLeft {
		get { return _cameraLeft;}
		set { _cameraLeft = value;}
	}

	public static float CameraRight {
		get { return _cameraRight;}
		set { _cameraRight = value;}
	}

	public static float CameraTop {
		get { return _cameraTop;}
		set { _cameraTop = value;}
	}

	public static float CameraBottom {
		get { return _cameraBottom;}
		set { _cameraBottom = value;}
	}

	public static float MoveBottom {
		// Applies the cosine of FloorRotation times MathTool.DEGTORAD and forces a negative sign
		// through Abs. With rotation 0, a stored 300 or -300 both read back as -3, so the getter
		// does not return what the setter stored.
		get { return -Mathf.Cos(FloorRotation * MathTool.DEGTORAD) * Mathf.Abs(_moveBottom / 100f);}
		set { _moveBottom = value;}
	}


	public static float MoveTop {
		// Unlike MoveBottom, MoveTop only negates and scales: 250 reads as -2.5.
		get { return - _moveTop / 100f;}
		set { _moveTop = value;}
	}

	public static float FloorRotation {
		get { return _floorRotation;}
		set { _floorRotation = value;}
	}

	public static float MoveLeft {
		get { return _moveLeft;}
		set { _moveLeft = value;}
	}

	public static float RoleX {
		// RoleX 640 reads as 6.4; RoleY 200 reads as -2, since vertical values are negated.
		get { return _roleX / 100f;}
		set { _roleX = value;}
	}

	public static float RoleY {
		get { return - _roleY / 100f;}
		set { _roleY = value;}
	}

	public static int AttackCoreAdd {
		get { return _attackCoreAdd;}
		set { _attackCoreAdd = value;}
	}

	public static int DefenceCoreAdd {
		get { return _defenceCoreAdd;}
		set { _defenceCoreAdd = value;}
	}

	public static int HpCoreAdd {
		get { return _hpCoreAdd;}
		set { _hpCoreAdd = value;}
	}

	public static int RoleLevel {
		get { return _roleLevel;}
		set { _roleLevel = value;}
	}

	public static int GirlId {
		get { return _girlId;}
		set { _girlId = value;}
	}

	public static int WeaponId1 {
		get { return _weaponId1;}
		set { _weaponId1 = value;}
	}

	public static int WeaponRank1 {
		get { return _weaponRank1;}
		set { _weaponRank1 = value;}
	}

	public static int WeaponId2 {
		get { return _weaponId2;}
		set { _weaponId2 = value;}
	}

	public static int WeaponRank2 {
		get { return _weaponRank2;}
		set { _weaponRank2 = value;}
	}

	public static int OutfitId {
		get { return _outfitId;}
		set { _outfitId = value;}
	}

	public static int OutfitRank {
		get { return _outfitRank;}
		set { _outfitRank = value;}
	}

	public static int AddonsId {
		get { return _addonsId;}
		set { _addonsId = value;}
	}

	public static int AddonsRank {
		get { return _addonsRank;}
		set { _addonsRank = value;}
	}

	/// <summary>
	/// Sets ids only; ranks come from InitItemRank. Both are needed before GetPlayerInfo for a full
	/// loadout.
	/// </summary>
	public static void InitSceneData(int sceneId, int girlId,
                                     int roleLevel, int weaponId1,
                                     int weaponId2, int outfitId, int addonsId)
	{
		_sceneId = sceneId;
		_girlId = girlId;
		_roleLevel = roleLevel;
		_weaponId1 = weaponId1;
		_weaponId2 = weaponId2;
		_outfitId = outfitId;
		_addonsId = addonsId;
	}

	public static void InitItemRank(int weapon1,int weapon2,int outfitRank,int addonsRank)
	{
		_weaponRank1 = weapon1;
		_weaponRank2 = weapon2;
		_outfitRank = outfitRank;
		_addonsRank = addonsRank;
	}

	/// <summary>
	/// Builds a new VSpriteInfo on each call from the current static values, with fixed name, id,
	/// camp 0 and dirX 1. Equipment ids and ranks are passed on as they stand, including default
	/// zeros.
	/// </summary>
	public static VSpriteInfo GetPlayerInfo()
	{
		VSpriteInfo info = new VSpriteInfo();
		info.name = "girl";
		info.id = 1;
		info.x = RoleX;
		info.y = RoleY;
		info.roleID = GirlId;
		info.camp = 0;
		info.ownerType = "own";
		info.dirX = 1;
		info.level = RoleLevel;
		info.AddWeaponId(WeaponId1, WeaponRank1);
		info.AddWeaponId(WeaponId2, WeaponRank2);
		info.AddOutfitId(OutfitId, OutfitRank);
		info.AddAddonsId(AddonsId, AddonsRank);
		return info;
	}

	public static float OutEnemyLeft {
		// The field is a float, so /100 is float division: 350 reads as 3.5.
		get { return _outEnemyLeft/100;}
		set { _outEnemyLeft = value;}
	}

	public static int SceneLevel {
		get { return _sceneLevel;}
		set { _sceneLevel = value;}
	}

	public static float SceneLeft {
		get { return _sceneLeft / 100f;}
		set { _sceneLeft = value;}
	}

	public static float SceneRight {
		// PartEnemyData writes its raw right bound here and reads it back divided by 100 when
		// clamping the camera.
		get { return _sceneRight / 100f;}
		set { _sceneRight = value;}
	}

	public static float SceneTop {
		// SceneTop and SceneBottom have no setter and change only through decode; totalTop 50
		// reads as -0.5.
		get { return - _sceneTop / 100f;}
	}

	public static float SceneBottom {
		get { return - _sceneBottom / 100f;}
	}

	public static int SceneId {
		get { return _sceneId;}
		set { _sceneId = value;}
	}

	public static string sceneMap {
		get { return _sceneMap;}
		set { _sceneMap = value;}
	}

	public static string SceneConfigID {
		get { return _sceneConfigID;}
		set { _sceneConfigID = value;}
	}


	public static int SceneType {
		get { return _sceneType;}
		set { _sceneType = value;}
	}

	public static float SceneSpeed {
		get { return _sceneSpeed; }
		set { _sceneSpeed = value; }
	}

	public static float FlyLandSpeed {
		get { return _flyLandSpeed;}
		set { _flyLandSpeed = value;}
	}

	public static float SceneMoveLeft {
		get { return _sceneMoveLeft;}
		set { _sceneMoveLeft = value;}
	}

	public static float SceneMoveRight {
		get { return _sceneMoveRight;}
		set { _sceneMoveRight = value;}
	}

	public static int SceneMoveDx {
		get { return _sceneMoveDx;}
		set { _sceneMoveDx = value;}
	}


	public static float ReachDis {
		// SceneEnemyData.decode stores the raw value; reads return it divided by 100.
		get { return _reachDis/100;}
		set { _reachDis = value;}
	}

	public static float LiveTime {
		get { return _liveTime;}
		set { _liveTime = value;}
	}

	public static int BossNum {
		get { return _bossNum;}
		set { _bossNum = value;}
	}

	public static int MaxReviveTime {
		get { return _maxReviveTime;}
		set { _maxReviveTime = value;}
	}

    /// <summary>
    /// Resets per-run counters to their field defaults and leaves this instance with a null layer
    /// list. Bounds, loadout, camera values and dramIdArr are not touched.
    /// </summary>
    public void Clear()
    {
        for (var i = 0; i < sceneLayerDatas.Count; i++)
        {
            sceneLayerDatas[i].Clear();
        }
        sceneLayerDatas.Clear();
        sceneLayerDatas = null;

        sceneTexNameList.Clear();
        _reachDis = 0;
        _liveTime = 0;
        _bossNum = -100;
        isOver = false;
        _maxReviveTime = -1;
        reviveTime = 0;
    }

    /// <summary>
    /// Zeroes all four slots of the existing array and drops currentTask.
    /// </summary>
    public static void ClearDrama()
    {
        for (var idx = 0; idx < dramIdArr.Length; idx++)
        {
            dramIdArr[idx] = 0;
        }
        currentTask = null;
    }

}
