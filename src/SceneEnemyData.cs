/*
 * Drives enemy spawning for a whole scene. decode builds one PartEnemyData per entry of
 * totalBlockArr and copies the player start position, reach distance and live time into
 * SceneEditorData. Each frame, UpdateScene advances the current part; a part that does not lock
 * the camera moves to a running list and keeps updating there while the scene goes on to the next
 * part. Parts deliver enemies into a pending buffer through AddNextEnemyData, and the caller
 * drains it with GetEnemysToBeCreated. Start and end events go out as named commands on the
 * channel and through OnNewWave and OnNewPart.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class SceneEnemyData
{

    public Action OnNewWave;
    public Action OnNewPart;

    private float _roleX;
    private float _roleY;

    private float _reachDis;
    private float _liveTime;

    /// <summary>
    /// True at the start of each part, so the part's first drained batch posts "enemyWaveStart"
    /// exactly once.
    /// </summary>
    private bool _firstWave = true;

    public List<object> totalBlockArr = new List<object>();
    public List<PartEnemyData> partEnemyDatas = new List<PartEnemyData>();

    private int _partIndex;

    private List<WaveEnemyData> _enemysToBeCreated;
    /// <summary>
    /// Parts already handed off because they don't lock the camera. They keep spawning until their
    /// IsOver, then are removed.
    /// </summary>
    private List<PartEnemyData> _runningParts;

    private CommandChannel _channel;

    public SceneEnemyData(CommandChannel channel)
    {
        _channel = channel;
    }


    public void decode(Dictionary<string, object> srcData)
    {
        _roleX = (float)srcData["roleX"];
        _roleY = (float)srcData["roleY"];
        _reachDis = (float)srcData["reachDis"];
        _liveTime = (float)srcData["liveTime"];

        SceneEditorData.RoleX = _roleX;
        SceneEditorData.RoleY = _roleY;
        SceneEditorData.ReachDis = _reachDis;
        SceneEditorData.LiveTime = _liveTime;

        List<object> totalBlockArrDatas = (List<object>)srcData["totalBlockArr"];

        for (var i = 0; i < totalBlockArrDatas.Count; i++)
        {
            PartEnemyData totalBlockArrData = new PartEnemyData(_channel);
            totalBlockArrData.decode((Dictionary<string, object>)totalBlockArrDatas[i]);
            partEnemyDatas.Add(totalBlockArrData);
        }

        _enemysToBeCreated = new List<WaveEnemyData>();
        _runningParts = new List<PartEnemyData>();
    }

    public bool IsOver {
        get { return _isOver; }
    }

    public int PartIndex {
        get { return _partIndex; }
    }

    private bool _isOver;

    public PartEnemyData CurrentEnemyPart
    {
        get { return _partIndex < partEnemyDatas.Count ? partEnemyDatas[_partIndex] : null; }
    }

	protected bool _nextIsBoss;

    public bool NextIsBoss {
        get { return _nextIsBoss; }
        set {  _nextIsBoss = value;}
        
    }

	protected bool _showGoSign;

    public bool ShowGoSign {
        get { return _showGoSign; }
    }

	/// <summary>
	/// The reported wave is the current wave's Index, or WaveIndex - 1 once the part has run past
	/// its last wave. "enemyWaveEnd" carries the part index before the increment. After the final
	/// part, it posts "ShowWaveCompleted" with the part count, returns false and skips OnNewPart.
	/// </summary>
	public bool EnterNextPart()
	{
        int waveIndex = 0;
        if (this.CurrentEnemyPart != null)
        {
            waveIndex = this.CurrentEnemyPart.CurrentWaveData != null ? this.CurrentEnemyPart.CurrentWaveData.Index : this.CurrentEnemyPart.WaveIndex - 1;

        }
        else
        {
            waveIndex = this.CurrentEnemyPart.WaveIndex-1;
        }
        

        _channel.PostCommand("enemyWaveEnd", _partIndex);
        _firstWave = true;
		_partIndex++;
		if (_partIndex >= partEnemyDatas.Count)
		{
            _isOver = true;
            _showGoSign = false;
            _channel.PostCommand("ShowWaveCompleted", _partIndex, waveIndex);
            return false;
		}

        if (OnNewPart != null)
        {
            OnNewPart();
        }
        return true;
	}

	/// <summary>
	/// Returns null, not an empty array, when nothing is pending. The buffer is cleared, so each
	/// enemy is returned once. _nextIsBoss is reset on every call, so NextIsBoss must be read
	/// between UpdateScene and this call.
	/// </summary>
	public WaveEnemyData[] GetEnemysToBeCreated()
	{
        WaveEnemyData[] wavs = null;
        if (_enemysToBeCreated.Count > 0)
        {
            if (_firstWave)
            {
                _firstWave = false;
                _channel.PostCommand("enemyWaveStart", _partIndex);
            }

           wavs  = _enemysToBeCreated.ToArray();
            _enemysToBeCreated.Clear();

            if (OnNewWave != null)
		    {
			    OnNewWave();
		    }
        }

        _nextIsBoss = false;

        return wavs;
    }

    /// <summary>
    /// Passed to every part as its spawn callback; an enemy with isBoss exactly 1 flags the pending
    /// batch as a boss batch.
    /// </summary>
    protected void AddNextEnemyData(WaveEnemyData data)
    {

        _enemysToBeCreated.Add(data);

        if (data.isBoss == 1)
        {
            _nextIsBoss = true;
        }
    }

    /// <summary>
    /// Running parts update first. RemoveAt followed by i-- keeps the loop on the element that
    /// shifted into slot i. A part handed off below gets its first background update on the next
    /// call, while the new current part is updated in this call. At most one part is handed off per
    /// call. A camera-locking part that is over only gives way once no enemies remain.
    /// </summary>
    public void UpdateScene(float deltaTime, float playerX, GameCamera gameCamera, int remainEnemyNum)
    {
        for (var i = 0; i < _runningParts.Count; i++)
        {
            _runningParts[i].UpdateEnemyPart(deltaTime, playerX, gameCamera, remainEnemyNum, AddNextEnemyData);
            if (_runningParts[i].IsOver)
            {
                _runningParts.RemoveAt(i);
                i--;
            }
        }

        if (_isOver) { return; }

        // The go sign shows while the player has not reached the current part's start and the
        // screen is clear.
        _showGoSign = !CurrentEnemyPart.IsStarted && remainEnemyNum==0;

        if (!CurrentEnemyPart.LockCamera)
        {
            _runningParts.Add(CurrentEnemyPart);
            EnterNextPart();
        }

        if (_isOver) { return; }

        if (!CurrentEnemyPart.IsOver)
        {
            CurrentEnemyPart.UpdateEnemyPart(deltaTime, playerX, gameCamera, remainEnemyNum, AddNextEnemyData);
        }
        else if (remainEnemyNum == 0)
        {
            EnterNextPart();
        }
    }

    /// <summary>
    /// Empties all parts and drops the channel and callbacks. _isOver, _firstWave and the pending
    /// buffer keep their values.
    /// </summary>
    public void Clear()
    {
        for (var i = 0; i < partEnemyDatas.Count; i++)
        {
            partEnemyDatas[i].Clear();
        }
        partEnemyDatas.Clear();

        _partIndex = 0;

        _runningParts.Clear();

        _channel = null;

        OnNewWave = null;
        OnNewPart = null;
    }
}
