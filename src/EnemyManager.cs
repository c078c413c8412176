/*
 * Loads a scene's enemy configuration, tallies its units, and spawns enemies, neutrals, friends,
 * traps and summoned units onto the battlefield as the player advances. LoadSceneConfigJson leads
 * to DecodeData, which decodes into SceneEnemyData and, on the first load, runs GetAllEnemyId to
 * count units and keep one WaveEnemyData per distinct id. Init must run with the camera before
 * Update, since it reads the current part's bounds and the camera's half view. Update asks the
 * scene data for the next batch and creates one unit per call, while EnemyDead keeps the kill
 * counts. Requests go through the CommandChannel, and one shared VSpriteInfo is filled and cleared
 * for each spawn.
 */
using UnityEngine;
using System.Collections.Generic;
using habit;

public class EnemyManager
{
	/// <summary>
	/// Id counters start in separate ranges by unit kind, and each spawn post-increments its
	/// counter, e.g. the first enemy gets 20000 and the next 20001.
	/// </summary>
	private int _enemyId = 20000;
	private int _enemySummonedId = 30000;
	private int _otherId = 40000;
	private int _friendId = 50000;
	/// <summary>
	/// Holds each distinct EnemyId once; DecodeData also checks it so the totals are only tallied
	/// while it is empty.
	/// </summary>
	private List<int> _enemyIds = new List<int> ();
	public System.Action<float> OnRoleMove;
	public System.Action<CombatantInfo> OnEnemyDead;
	public System.Action<Combatant> OnCreateEnemy;
	public System.Action OnNewWave;
	public System.Action OnNewPart;
	private SceneEnemyData _sceneEnemyData;

	public PartEnemyData partEnemyData;
	public WaveData waveData;
	private WaveEnemyData _waveEnemyData;
	public List<WaveEnemyData> waveEnemyDatas;
	private int _partNo;
	private int _groupNo;
	private int _currentNo;
	private bool _enterNext = false;
	private float _dx;
	private int _totalEnemyNum;
	private int _deadEnemyNum;
	private int _totalBossNum;
	private int _deadBossNum;

	private int _friendNum;
	private int _assistantNum;

	private int _totalPartNum;
	private CommandChannel _channel;
	private VSpriteInfo _info;
	private VSpriteInfo _bossInfo;
	private GameCamera _gameCamera;
	private SpriteManager _spriteManager;
	private bool _isOver = false;
	private bool _isStart = false;
	private Combatant _player;
	/// <summary>
	/// X of the current part's exit line, copied from the scene data in each started Update while
	/// the scene is not over; SetLocked and SetDx measure the player against it.
	/// </summary>
	private float _outEnemyX;
	private float _nextEnemyTime;
	private float _delayTimeAfterLastWaveDie;
	private float _enemyCreateTimeCounter;
	private float _remainEnemyNo;
	private float _currentTime ;
	private float _beforeLastWaveTime;
	private float _halfScreenWidth;
	private float _halfScreenHeight;
	private List<WaveEnemyData> _enemyDataList;
	private Assets.gameSystem.bullet.ReuseBulletFactory _bulletFactory;
	private bool _creatingEnemy = false;
	/// <summary>
	/// Batch returned by GetEnemysToBeCreated; Update spawns the element at _createIndex once per
	/// call until the batch is used up, then sets it to null.
	/// </summary>
	private WaveEnemyData[] _enemyTobeCreated;
	private int _createIndex;
	private int _enemyCounter;
	
	private int _sceneLevel;
	private int _maxLevel;

	private scene.sceneMissions.SceneMission _sceneMission;

	private BattleFieldBusinessObject _battleData = null;

	public EnemyManager (CommandChannel channel, SpriteManager spriteManager, scene.sceneMissions.SceneMission sceneMission)
	{
		_channel = channel;
		_spriteManager = spriteManager;
		_sceneMission = sceneMission;
		_sceneEnemyData = new SceneEnemyData (_channel);
		// The scene data calls back into EnterNewPart when it moves to a new part, so the part
		// counter and role event follow the data.
		_sceneEnemyData.OnNewPart = EnterNewPart;
		_info = new VSpriteInfo ();
		_bossInfo = new VSpriteInfo ();
		_bulletFactory = _channel.PostCommand(BattleFieldCommandConst.GET_BULLET_FACTORY) as Assets.gameSystem.bullet.ReuseBulletFactory;
		_battleData = (BattleFieldBusinessObject)_channel.PostCommand("getBusiness","battleField");
	}

	public event DataPoint.EventFunction PRELOAD_COMPLETE_FUN;

	public int friendNum {
		get {
			return _friendNum;
		}
	}

	public int assistantNum {
		get {
			return _assistantNum;
		}
	}

	public int totalEnemyNum {
		get {
			return _totalEnemyNum;
		}
	}
	
	public int deadEnemyNum {
		get {			
			return _deadEnemyNum;
		}
	}

	public int totalBossNum {
		get {			
			return _totalBossNum;
		}
	}
	
	public int deadBossNum {
		get {			
			return _deadBossNum;
		}
	}

	public int totalPartNum {
		get {			
			return _totalPartNum;
		}
	}

	private void EnterNewPart ()
	{
		// _partNo is raised first, so the role is told the number of the part just passed: leaving
		// part 0 makes _partNo 1 and dispatches passMonsterWave with 0.
		_partNo ++;
		Combatant role = _channel.PostCommand(BattleFieldCommandConst.GET_ACTIVE_ROLE)as Combatant;
		role.roleProxy.roleEventManager.DispatchEvent("passMonsterWave",_partNo-1);
		if (OnNewPart != null) {		
			OnNewPart();
		}
	}

	private void EnterNewWave ()
	{
		if (OnNewWave != null) {
			OnNewWave ();
		}
	}

	public void LoadSceneConfigJson(System.Action enemyLoadBack){
		ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(_battleData.sceneConfig, ResType.json, false), DecodeData, enemyLoadBack);
	}

	private void DecodeData(string jsonName){
		_sceneEnemyData.decode(ioo.resourceManager.GetJsonData(jsonName));

		// Totals and the id list are built only on the first decode; a later decode with ids
		// present leaves the counts unchanged.
		if(_enemyIds.Count == 0)
		{
			GetAllEnemyId();
		}
	}

	private void GetAllEnemyId ()
	{
		_enemyDataList = new List<WaveEnemyData>();
		_totalPartNum = _sceneEnemyData.partEnemyDatas.Count;

		for(int k = 0; k < _sceneEnemyData.partEnemyDatas.Count; k ++)
		{
			PartEnemyData partEnemyData = _sceneEnemyData.partEnemyDatas[k];			
			
			for(int i = 0; i < partEnemyData.waveDatas.Count; i ++)
			{
				WaveData waveData = partEnemyData.waveDatas[i];
				
				for(int j = 0; j < waveData.waveEnemyDatas.Count; j ++)
				{
					WaveEnemyData waveEnemyData = waveData.waveEnemyDatas[j];
					// Each unit lands in at most one bucket: a trap counts nowhere, a boss counts
					// as a boss whatever its type, and only non-boss enemies get Level set to
					// _maxLevel. Every unit, traps included, still adds its EnemyId to the
					// distinct list.
					if(waveEnemyData.Type == "trap")
					{
						// traps are not counted
					}else if (waveEnemyData.isBoss == 1)
					{
						_totalBossNum ++;	
					}else if(waveEnemyData.Type == "enemy")
					{
						_totalEnemyNum ++;
						waveEnemyData.Level = _maxLevel;
					}else if(waveEnemyData.Type == "friend")
					{
						_friendNum ++;
					}else if(waveEnemyData.Type == "assistant")
					{
						_assistantNum ++;
					}
					if(_enemyIds.IndexOf(waveEnemyData.EnemyId) < 0)
					{
						_enemyIds.Add(waveEnemyData.EnemyId);
						_enemyDataList.Add(waveEnemyData);
					}
				}
			}
		}

		// The mission is bound to this manager only after all totals exist.
		_sceneMission.InitEvent(this);
	}

	public List<WaveEnemyData> GetEnemyDatas(){
		return _enemyDataList;
	}

	/// <summary>
	/// Builds a fresh info per distinct unit; enemy and other types are marked as monsters, the
	/// rest keep VSpriteInfo's own combatantType, and all get camp 1.
	/// </summary>
	public List<VSpriteInfo> GetEnemyInfos()		
	{
		List<VSpriteInfo> tempList = new List<VSpriteInfo>();

		for(int i = 0; i < _enemyDataList.Count; i ++)
		{
			WaveEnemyData waveEnemyData = _enemyDataList[i];
			VSpriteInfo tempInfo = new VSpriteInfo();
			tempInfo.id = waveEnemyData.EnemyId;
			tempInfo.roleID = waveEnemyData.EnemyId;
			if(waveEnemyData.Type == "enemy")
			{
				tempInfo.combatantType = CombatantType.MONSTER;
			}else if(waveEnemyData.Type == "other")
			{
				tempInfo.combatantType = CombatantType.MONSTER;
			}
			tempInfo.dirX = waveEnemyData.Dir;
			tempInfo.camp = 1;
			tempList.Add(tempInfo);
		}

		return tempList;
	}

	public void Init (GameCamera _gameCamera)
	{
		this._gameCamera = _gameCamera;
		ComputeScreen ();
		// cameraLeft is set from SceneLeft before SceneLeft is replaced by the current part's
		// Left, while cameraRight uses the new SceneRight; moving these lines changes the left
		// camera limit.
		_gameCamera.cameraLeft = SceneEditorData.SceneLeft + _halfScreenWidth;
		
		SceneEditorData.SceneLeft = _sceneEnemyData.CurrentEnemyPart.Left;
		SceneEditorData.SceneRight = _sceneEnemyData.CurrentEnemyPart.Right;
		
		_gameCamera.cameraRight = SceneEditorData.SceneRight - _halfScreenWidth;
		_gameCamera.cameraTop = SceneEditorData.SceneTop - _halfScreenHeight;
		_gameCamera.cameraBottom = SceneEditorData.SceneBottom + _halfScreenHeight;
	}

	void ComputeScreen ()
	{
		_halfScreenWidth = _gameCamera.halfViewWidth;
		_halfScreenHeight = _gameCamera.halfViewHeight;
	}

	public void SetIsStart (bool isStart)
	{
		_isStart = isStart;
		
		_sceneMission.IsRunning = isStart;
	}

	object chatEndHandler(params object[] values){
		// Removes itself on the first chatEndNotify, so the alert, scene effect and boss music
		// play once per listener that Update adds.
		_channel.RemoveDataListener ("chatEndNotify", chatEndHandler);
		_channel.PostCommand ("playSceneSound", "BossAlert");
		_channel.PostCommand ("showSceneEffect", 1);	
		_channel.PostCommand ("playSceneSound", "BossMusic");	
		return null;
	}

	void SetLocked ()
	{
		// Once the player passes _outEnemyX the left bound is locked: if the camera is past
		// SceneLeft plus half a view, movement stops at SceneLeft; otherwise both lock at the
		// camera's spot, e.g. SceneLeft 5, half width 8, camera x 12 gives MoveLeft 4 and
		// cameraLeft 12.
		if (_player.GetPosition ().x > _outEnemyX) {				
			if (_gameCamera._currentPos.x > SceneEditorData.SceneLeft + _halfScreenWidth) {
					
				SceneEditorData.MoveLeft = SceneEditorData.SceneLeft;
				_gameCamera.cameraLeft = SceneEditorData.SceneLeft + _halfScreenWidth;
					
			} else {				
				SceneEditorData.MoveLeft = _gameCamera._currentPos.x - _halfScreenWidth;
				_gameCamera.cameraLeft = _gameCamera._currentPos.x;
			}
		}
	}

	public Combatant CreateExtraUnit (int id, float x, float y, int dir = -1, int isBoss = 0,int camp = 1,bool doStart=true,int level = 0)
	{	
		// Summoned ids use their own counter and the unit is flagged isSummoned, which EnemyDead
		// uses to leave it out of the kill count.
		_info.id = _enemySummonedId++;
		_info.roleID = id;
		_info.isSummoned = true;
		_info.combatantType = CombatantType.MONSTER;
			
		
		// Camp 0 is an ally with no boss flag and the given level; camps 1 and 2 get the battle's
		// enemy buffs, may show the boss bar, and fall back to the mission's enemy level when
		// level is 0 or less. Other camp values set only position and direction.
		if(camp == 0)
		{
			_info.name = "援助";			
			_info.camp = camp;
			_info.isBoss = 0;
			_info.level = level;
		}else if(camp == 1 || camp == 2)
		{
			_info.name = "怪物";
			_info.camp = camp;
			_info.isBoss = isBoss;
			_info.defaultBuffs.AddRange(_battleData.BattleEnemyBuffs);

			if(_info.isBoss == 1)
			{
				_channel.PostCommand("setBossHPBarDisplay",true);
			}
			
			if (level > 0) {
				_info.level = level;
			} else {
				_info.level = _sceneMission.enemyLevel;
			}
		}
			
			_info.x = x;
			// In scene type 4 the given x is ignored and the unit appears one unit left of the
			// camera's visible left edge.
			if(SceneEditorData.SceneType == 4)
			{
				_info.x = _gameCamera.GetRealCameraPos().x-_halfScreenWidth-1;
			}
			_info.y = y;
			_info.dirX = dir;
		
		
			_info.doStartAction = doStart;
		
			Combatant combat = _channel.PostCommand ("createSpriteToBattleField", _info) as Combatant;
			
		// _info is shared by every spawn, so it is cleared after each create to keep values from
		// carrying into the next one.
		_info.Clear ();
		
		return combat;		
	}

	private void AddEnemy (int enemyId, WaveEnemyData waveEnemyData)
	{
		_info.roleID = waveEnemyData.EnemyId;
		_info.combatantType = CombatantType.MONSTER;
		_info.y = waveEnemyData.PosY;

		if (waveEnemyData.Type == "enemy") {
			_info.id = _enemyId++;

			_info.name = "敌人";
			_info.camp = 1;
			_info.defaultBuffs.AddRange(_battleData.BattleEnemyBuffs);
			// Enemy y is clamped into the movable band: with MoveBottom -2 and MoveTop 3, a PosY
			// of 5 becomes 3.
			_info.y = Mathf.Max(_info.y, SceneEditorData.MoveBottom);
			_info.y = Mathf.Min(_info.y, SceneEditorData.MoveTop);
		} else if (waveEnemyData.Type == "other") {
			_info.id = _otherId++;
			_info.name = "中立";
			_info.camp = 2;
			_info.defaultBuffs.AddRange(_battleData.BattleEnemyBuffs);
		} else if (waveEnemyData.Type == "friend") {
			_info.id = _friendId++;
			_info.name = "友军";
			_info.camp = 0;
		}
		
		// Moving units are shifted by how far the player is past _outEnemyX, so PosX 10 with the
		// player 4 past the line spawns at 14; static units use PosX as is.
		SetDx (waveEnemyData.isMove);
		_info.x = waveEnemyData.PosX + _dx;
		
		// In scene type 4 only static units are moved to one unit left of the camera's visible
		// left edge.
		if(SceneEditorData.SceneType == 4)
		{	
			if(!waveEnemyData.isMove)
			{
				_info.x = _gameCamera.GetRealCameraPos().x-_halfScreenWidth-1;
			}
		}

		_info.isBoss = waveEnemyData.isBoss;	

		if(_info.isBoss == 1)
		{
			_channel.PostCommand("setBossHPBarDisplay",true);
		}
		
		_info.dirX = waveEnemyData.Dir;
		_info.doStartAction = true;

			// Wave units always take the mission's enemy level, unlike CreateExtraUnit, which can
			// take a given level.
			_info.level = _sceneMission.enemyLevel;
		_enemyCounter++;
		Combatant combat = _channel.PostCommand ("createSpriteToBattleField", _info) as Combatant;
		// OnCreateEnemy runs before the error check, so listeners also receive a unit that is
		// destroyed just after.
		if (OnCreateEnemy != null) {
			OnCreateEnemy(combat);
		}
		// A unit that failed to build is logged and destroyed; exceptions from Destroy are
		// swallowed so spawning carries on.
		if (combat.hasError) {
				Debug.LogError("创建怪物 "+ _info.roleID + " 出错!");
				
                try {
                    combat.Destroy ();
                } catch {
                }
            }
		
		_info.Clear ();
	}

	public void AddTrap(WaveEnemyData enemyData)
	{
		// Traps are bullets: the bullet data is looked up by EnemyId, the factory creates it at
		// the trap's position tagged with its Section, and a TrapRemoveBehaviour is reused if
		// present or else added, then bound to the bullet.
		int bulletId = enemyData.EnemyId;

		BulletData bulletdata = _channel.PostCommand("getSystemData",new object[]{(int)SYSTEM_DATA.BULLE_DATA,bulletId})as BulletData;
		EffectData fefectdata = _channel.PostCommand("getSystemData",new object[]{(int)SYSTEM_DATA.EFFECT_DATA,bulletdata.flyState})as EffectData;
		
		Assets.gameSystem.bullet.BulletInfo info = new Assets.gameSystem.bullet.BulletInfo(_channel, null, bulletdata, null, null);
		info.Init2(1, enemyData.Dir, (int)(-enemyData.PosY * 100), enemyData.PosY);
		info.SetPosition(enemyData.PosX, enemyData.PosY, 0);
		
		Assets.gameSystem.bullet.BaseBullet bullet = _bulletFactory.AddSingleBullet(info);
		bullet.PartIndex = enemyData.Section;
		TrapRemoveBehaviour trap = bullet.gameObject.GetComponent<TrapRemoveBehaviour>();
		if (trap == null)
		{
			trap = bullet.gameObject.AddComponent<TrapRemoveBehaviour>();
		}
		trap.Init(bullet, _channel);
	}
	
	
	void SetDx (bool isMove)
	{
		if (isMove) {
			_dx = _player.GetPosition ().x - _outEnemyX;
		} else {
			_dx = 0;
		}
	}

	public void EnemyDead (CombatantInfo info)
	{
		// Bosses count as dead bosses; other units count only if not summoned and their default
		// camp is 1. When dead equals total, the role gets passMonsterWave with the current part
		// number, then OnEnemyDead fires.
		if (info.isBoss == 1) {
			_deadBossNum ++;
		} else if (!info.IsSummoned && info.defaultCamp == 1) {			
			_deadEnemyNum ++;
		}
		
		if (_totalEnemyNum == _deadEnemyNum) {
			Combatant role = _channel.PostCommand(BattleFieldCommandConst.GET_ACTIVE_ROLE) as Combatant;
			role.roleProxy.roleEventManager.DispatchEvent("passMonsterWave", _partNo);
		}
		
		if (OnEnemyDead != null) {
			OnEnemyDead (info);
		}
	}

	public void Update ()
	{
		// Returns early while paused, frozen, without an active combatant, or once the mission is
		// over; the go sign is refreshed before the mission check so it still updates after the
		// end.
		if ((bool)_channel.PostCommand(BattleFieldCommandConst.GET_IS_PAUSED)) {
			return;
		}

		if (RunTimeState.isFreezeAll) {
			return;
		}
		
		_player = _spriteManager.ActiveCombant;
		if (_player == null) {
			return;
		}
		_channel.PostCommand(BattleFieldCommandConst.SHOW_GO_SIGN, _sceneEnemyData.ShowGoSign);
		
		if (_sceneMission.IsOver)
		{
			return;
		}
		
		float currentPosX = _player.GetPosition ().x;
		if (OnRoleMove != null) {			
			OnRoleMove (currentPosX);
		}
		
		if (_isStart) {
			// A pending batch is spawned one unit per call; while units remain the call returns
			// here, skipping the scene update and SetLocked, so the scene only advances once the
			// whole batch exists.
			if(_enemyTobeCreated != null)
			{
					if(_enemyTobeCreated[_createIndex].Type == "trap")
					{
						AddTrap(_enemyTobeCreated[_createIndex]);
					}else
					{
						AddEnemy (0, _enemyTobeCreated [_createIndex]);
					}
					_createIndex ++;
					if(_createIndex >= _enemyTobeCreated.Length)
					{
						_enemyTobeCreated = null;
					}else
					{
						return;
					}

			}
			_sceneEnemyData.UpdateScene (Time.deltaTime, currentPosX, _gameCamera,_spriteManager.MonsterHash.Count);
			
			if (!_sceneEnemyData.IsOver) {
				
				_outEnemyX = _sceneEnemyData.CurrentEnemyPart.OutEnemyX;
				
			}

			_channel.PostCommand(BattleFieldCommandConst.SHOW_GO_SIGN, _sceneEnemyData.ShowGoSign);

			// A boss wave halts spawning: the flag is reset, SetIsStart(false) stops this manager
			// and the mission, and the boss chat plays, with chatEndHandler playing the alerts
			// when it ends.
			if(!_sceneEnemyData.NextIsBoss)
			{
				_enemyTobeCreated = _sceneEnemyData.GetEnemysToBeCreated();
				_createIndex = 0;
				if(_enemyTobeCreated != null)
				{
					EnterNewWave();
				}
			}else
			{
				_sceneEnemyData.NextIsBoss = false;
				SetIsStart(false);
				_channel.AddDataListener ("chatEndNotify", chatEndHandler);  
				_channel.Notify("chat_play_notify",TaskChatEvent.boss);	
			}		
		}
		
		SetLocked ();
	}

	public void Destroy ()
	{
		// Nulls references and resets counters; afterwards the instance cannot be used again,
		// since Update and EnemyDead dereference the nulled channel and scene data.
		_sceneMission = null;

		_gameCamera = null;
		_spriteManager = null;
		_channel = null;
		_player = null;
		waveEnemyDatas = null;
		partEnemyData = null;
		waveData = null;
		_waveEnemyData = null;
		_enemyDataList = null;

		_enemyId = 20000;
		_otherId = 30000;
		_friendId = 40000;

		_currentTime = 0;
		_remainEnemyNo = 0;
		_nextEnemyTime = 0;
		_enterNext = false;
		_isOver = false;
		_isStart = false;
		_partNo = 0;
		_sceneEnemyData.Clear ();
		_sceneEnemyData = null;

		_info.Clear ();
		_info = null;
		_bossInfo.Clear ();
		_bossInfo = null;

		_enemyIds.Clear ();
		_enemyIds = null;
		_bulletFactory = null;

#region EVENT
		OnRoleMove = null;
		OnEnemyDead = null;
		OnCreateEnemy = null;

		OnNewWave = null;
		OnNewPart = null;
#endregion
    }
}
