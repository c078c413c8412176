/*
 * Holds per-battle results: the ordered list of dropped items, kill and score figures, level and
 * scene IDs, and condition results. ChangeBusinessObject swaps in a new drop list and sends
 * scenedrops_notify. ClearBusinessObject resets only the scene ID, battle result, pre-fight star,
 * level ID and drop list; the other fields keep their values.
 */
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using Assets.Scripts.@extension.sprite.statistics;

public class SceneDropBusinessObject : BaseBusinessObject
{
	CommandChannel _channel;
	
	List<ProtoDropItem> _sceneDropList;

    private List<ConditionResult> _conditionResultList;
	
	/// <summary>
	/// ClearBusinessObject restores this same starting value.
	/// </summary>
	int _currentLevelID = 20501;
	
	/// <summary>
	/// -1 is the value before any scene is set and after clearing.
	/// </summary>
	int _sceneID = -1;

	int _fightBeforeStar = 0;	
	public bool lastIsWin = false;
	
	public SceneDropBusinessObject(CommandChannel channel) {
		_channel = channel;
		_sceneDropList = new List<ProtoDropItem>();
	}
	
	bool _battleResult = true;
	
	public int fightCount = 1;

	private int _killedEnemyNum;
	public int KilledEnemyNum {
		get {
			return _killedEnemyNum;
		} set {
			_killedEnemyNum = value;
		}
	}
	
	private int _scoreKill;

	public int ScoreKill {
		get {
			return _scoreKill;
		} set {
			_scoreKill = value;
		}
	}

	private int _scoreTimeRemain;

	public int ScoreTimeRemain {
		get {
			return _scoreTimeRemain;
		} set {
			_scoreTimeRemain = value;
		}
	}	
	private float _timeRemain;
	
	public float TimeRemain {
		get {
			return _timeRemain;
		} set {
			_timeRemain = value;
		}
	}
	
	private int _waveNum;
	
	public int WaveNum {
		get {
			return _waveNum;
		} set {
			_waveNum = value;
		}
	}

	public int FightBeforeStar {
		get {
			return _fightBeforeStar;
		} set {
			_fightBeforeStar = value;
		}
	}
	
	public int activityLastSceneID;
	public float chapterScrollX;
	public int Exp;
	public int Coin;
	
	//score display
	public int baseScore = 0;
	public float scoreCoefficient = 0;
	
	public void AddDropToList(ProtoDropItem protoSceneDrop)
	{
		_sceneDropList.Add(protoSceneDrop);
	}
	
	/// <summary>
	/// Returns null when index is at or past the end of the list.
	/// </summary>
	public ProtoDropItem GetDropByIndex(int index)
	{
		if(index >= dropsCount)
		{
			return null;
		}
		ProtoDropItem sceneDrop = _sceneDropList[index];
		return sceneDrop;
	}

	public void RemoveDropByIndex(int index)
	{
		if(index >= dropsCount)
		{
			return;
		}
		_sceneDropList.RemoveAt(index);		
	}
	
	public int dropsCount {
		get {
			return _sceneDropList.Count;
		}
	}
	
	public void DestroyDropList()
	{
		_sceneDropList.Clear();
	}
	
	/// <summary>
	/// Clears first, so the list ends up holding exactly dropsDatas in order, even when dropsDatas
	/// is empty.
	/// </summary>
	public void ChangeBusinessObject(List<ProtoDropItem> dropsDatas)
	{
		DestroyDropList();
		
		int count = dropsDatas.Count;
		for (int i = 0; i < count; i++)
		{
			ProtoDropItem userItem = dropsDatas[i];
			AddDropToList(userItem);
		}
		_channel.Notify("scenedrops_notify");
	}
	
	public int currentLevelID {
        get { 
			return _currentLevelID;
		}
		set { 
			_currentLevelID = value;
		}
    }
	
	public int sceneID {
        get { 
			return _sceneID;
		}
		set { 
			_sceneID = value;
		}
    }

	public bool battleResult{
		get{
			return _battleResult;
		}
		set{
			_battleResult = value;
		}	
	}

    /// <summary>
    /// Keeps the caller's list reference; ConditionResultList is null until this is called, and
    /// ClearBusinessObject does not reset it.
    /// </summary>
    public void SetConditionResultList(List<ConditionResult> list)
    {
        _conditionResultList = list;
    }

    public List<ConditionResult> ConditionResultList
    {
        get { return _conditionResultList; }
    }
	
	public override void ClearBusinessObject() {
		_sceneID = -1;
		_battleResult = true;
		_fightBeforeStar = 0;
		_currentLevelID = 20501;
		_sceneDropList.Clear();
	}
}
