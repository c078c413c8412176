/*
 * Holds one part of a level's enemy plan. decode reads the part's bounds and wave list, optionally
 * keeping a random subset of waves, and UpdateEnemyPart is then called every frame to decide when
 * the next wave's enemies go to a callback. The part stays idle until the player's x reaches
 * OutEnemyX, clamping the camera meanwhile when LockCamera is set. Once started, it pushes its
 * left bound into SceneEditorData. EnterNextWave remembers the finished wave, so the next wave can
 * wait on that wave's timer and remaining-enemy count.
 */
using System;
using System.Collections.Generic;

using SimpleJSON;


using UnityEngine;


public class PartEnemyData
{
    private CommandChannel _channel;
    public List<object> waves = new List<object>();
    public List<WaveData> waveDatas = new List<WaveData>();

    private float _left;
    private float _right;
    private float _outEnemyX;
    private float _outEnemyY;

    private int _currentWaveNum;
    private int _maxWaveNum;
    private bool _isRandom;

    private bool _isStarted;

    private int _waveIndex;


    private bool _isOver;
    private WaveData _lastWaveData;
    private float _timeCounter;

    private bool _lockCamera = true;

    public PartEnemyData(CommandChannel channel)
    {
        _channel = channel;
    }


    /// <summary>
    /// Numbers arrive as floats, so integer fields are cast through float, and a missing required
    /// key throws. If maxWaveNum is absent or 0, every wave is used in file order.
    /// </summary>
    public void decode(Dictionary<string, object> srcData)
    {
        _left = (float)srcData["left"];
        _right = (float)srcData["right"];
        _outEnemyX = (float)srcData["outEnemyX"];
        _outEnemyY = (float)srcData["outEnemyY"];
        if (srcData.ContainsKey("maxWaveNum"))
        {
            // For example, maxWaveNum 3 with 5 source waves keeps 3 distinct, randomly chosen
            // waves.
            _maxWaveNum = (int)(float)srcData["maxWaveNum"];
            _isRandom = _maxWaveNum != 0;
        }

        List<object> waveDatas = (List<object>)srcData["waves"];

        if (srcData.ContainsKey("lockCamera"))
        {
            _lockCamera = ((int) (float) srcData["lockCamera"] != 0);
        }
        if (!_isRandom)
        {
            for (var i = 0; i < waveDatas.Count; i++)
            {
                WaveData data = new WaveData();
                // Index is the wave's position in this.waveDatas, not its position in the source
                // list.
                data.decode((Dictionary<string, object>) waveDatas[i], i);
                this.waveDatas.Add(data);
            }
        }
        else
        {
            GetRandomWaves(_maxWaveNum, waveDatas.Count);

            // _indices is in draw order, so the chosen waves play in that random order.
            for (var i = 0; i < _indices.Count; i++)
            {
                int dataIndex = _indices[i];

                WaveData data = new WaveData();
                data.decode((Dictionary<string, object>)waveDatas[dataIndex],i);
                this.waveDatas.Add(data);
            }
        }

        // Only OutEnemyX is scaled here (1250 becomes 12.5). Left and Right stay raw because
        // SceneEditorData divides them by 100 on read.
        OutEnemyX = _outEnemyX / 100f;
    }

    private List<int> _indices = new List<int>();

    /// <summary>
    /// Draws without replacement: each pick is removed from remainingIndices, so no wave repeats. A
    /// request above waveCount is clamped; for example, 5 waves with outWaveNum 8 gives all 5 in
    /// shuffled order.
    /// </summary>
    private void GetRandomWaves(int outWaveNum, int waveCount)
    {
        List<int> remainingIndices = new List<int>();
        for (var i = 0; i < waveCount; i++)
        {

            remainingIndices.Add(i);
        }

        if (outWaveNum > waveCount)
        {
            outWaveNum = waveCount;
        }

        for (var i = 0; i < outWaveNum; i++)
        {
            int i2 = UnityEngine.Random.Range(0, remainingIndices.Count);
            var pickedIndex = remainingIndices[i2];
            _indices.Add(pickedIndex);
            remainingIndices.Remove(pickedIndex);
        }
    }

    //---------get/set-----------------------

    public float Left {
        get { return _left;}
    }

    public float Right {
        get { return _right;}
    }

    public float OutEnemyX { get; set; }

    public float OutEnemyY {
        get { return _outEnemyY;}
    }

    public bool LockCamera {
        get { return _lockCamera; }
    }

	public bool isRandom {
		get { return _isRandom;}
	}

    public bool IsOver {
        get { return _isOver;}
    }


    public bool IsStarted {
        get { return _isStarted; }
    }


    public int WaveIndex {
        get { return _waveIndex; }
    }

    public WaveData CurrentWaveData {
        // Returns null once _waveIndex has moved past the last wave.
        get { return _waveIndex < waveDatas.Count ? waveDatas[_waveIndex] : null; }
    }
       
    //--------------------------------------

	protected void EnterNextWave()
	{
        // The countdown is reset to 0 so the next UpdateEnemyPart call reloads it from the
        // finished wave's timings.
        _lastWaveData = CurrentWaveData;
        _timeCounter = 0.0f;

		_waveIndex++;
		if (_waveIndex >= waveDatas.Count)
		{
			_isOver = true;
		}
	}

    /// <summary>
    /// Before the start, only the trigger and camera clamp run; the clamp also runs on the call
    /// that starts the part. After the start, each call either spawns the current wave when its
    /// condition holds or advances past a wave that has already spawned.
    /// </summary>
    public void UpdateEnemyPart(float deltaTime, float playerX, GameCamera gameCamera, int remainEnemyNum, Action<WaveEnemyData> AddNextEnemyData)
    {
        if (!_isStarted)
        {
            // _isStarted is only ever set to true, so a started part never goes back to waiting.
            if (playerX >= OutEnemyX)
            {
                _isStarted = true;
            }

            if (LockCamera)
            {
                // The camera centre is kept half a view inside the scene edges, so the visible
                // area never goes past the right, top or bottom bound.
                SceneEditorData.SceneRight = Right;
                gameCamera.cameraRight = SceneEditorData.SceneRight - gameCamera.halfViewWidth;
                gameCamera.cameraTop = SceneEditorData.SceneTop - gameCamera.halfViewHeight;
                gameCamera.cameraBottom = SceneEditorData.SceneBottom + gameCamera.halfViewHeight;
            }
        }
        else
        {
            SceneEditorData.SceneLeft = Left;

            if (!CurrentWaveData.IsOver)
            {
                // The part's first wave has no previous wave, so it spawns at once.
                if (_lastWaveData == null)
                {
                    CurrentWaveData.GetWaveEnemyData(AddNextEnemyData);
                }
                else
                {
                    // In "and" mode the remaining enemies must first drop to the previous wave's
                    // remainEnemyNo, and only then does the delay run. For example, with
                    // remainEnemyNo 2 and nextEnemyTime 3, nothing happens while 5 enemies live;
                    // once 2 or fewer remain, the wave spawns 3 seconds later.
                    if (_lastWaveData.isAnd)
                    {
                        if (remainEnemyNum > _lastWaveData.remainEnemyNo)
                        {
                            return;
                        }

                        // 0 means the countdown is not loaded. It loads nextEnemyTime if positive,
                        // else nextEnemyLastDieTime; if that is also 0 or less, the wave spawns in
                        // the same call.
                        if (_timeCounter == 0)
                        {

                            _timeCounter = _lastWaveData.nextEnemyTime > 0
                                               ? _lastWaveData.nextEnemyTime
                                               : _lastWaveData.nextEnemyLastDieTime;
                        }

                        if (_timeCounter > 0)
                        {
                            _timeCounter -= deltaTime;
                        }

                        if (_timeCounter <= 0)
                        {
                            CurrentWaveData.GetWaveEnemyData(AddNextEnemyData);
                            // Reset so the following wave's countdown reloads fresh.
                            _timeCounter = 0.0f;
                        }
                    }
                    else
                    {
                        // In "or" mode, whichever comes first spawns the wave: the delay running
                        // out, or the remaining enemies dropping to remainEnemyNo. For example,
                        // with remainEnemyNo 0 and nextEnemyTime 5, it spawns after 5 seconds, or
                        // sooner if every enemy dies.
                        if (_timeCounter == 0)
                        {
                            _timeCounter = _lastWaveData.nextEnemyTime > 0
                                               ? _lastWaveData.nextEnemyTime
                                               : _lastWaveData.nextEnemyLastDieTime;
                        }

                        if (_timeCounter > 0)
                        {
                            _timeCounter -= deltaTime;
                        }

                        if (_timeCounter <= 0 || remainEnemyNum <= _lastWaveData.remainEnemyNo)
                        {
							CurrentWaveData.GetWaveEnemyData(AddNextEnemyData);
                            _timeCounter = 0.0f;
                        }
                    }
                }

            }
            else
            {
                // A spawned wave is left for the next one when it is the part's first wave, when
                // few enough enemies remain, or when it has a positive timer.
                if (_lastWaveData == null || remainEnemyNum <= CurrentWaveData.remainEnemyNo ||
                    CurrentWaveData.nextEnemyTime > 0)
                {
                    EnterNextWave();
                }
				else if (_waveIndex == waveDatas.Count - 1)
				{
					// The part ends while _waveIndex stays on the last wave, so CurrentWaveData
					// still returns it.
					_isOver = true;
				}
            }
        }
    }

    /// <summary>
    /// Empties every wave and the list and drops the channel. _isStarted, _isOver and _lastWaveData
    /// keep their values.
    /// </summary>
    public void Clear()
    {
        for (var i = 0; i < waveDatas.Count; i++)
        {
            waveDatas[i].Clear();
        }
        waveDatas.Clear();

        _waveIndex = 0;

        _channel = null;
    }

}
