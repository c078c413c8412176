/*
 * One wave of enemies within a part: decode reads its timing rules and builds a WaveEnemyData for
 * each entry of enemyArray. GetWaveEnemyData hands every enemy to the callback at once and marks
 * the wave over. PartEnemyData then uses this wave's nextEnemyTime, nextEnemyLastDieTime,
 * remainEnemyNo and isAnd to time the wave that follows.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class WaveData
{

	public List<WaveEnemyData> waveEnemyDatas = new List<WaveEnemyData>();

    public float nextEnemyTime;
    public int remainEnemyNo;

    /// <summary>
    /// The default of 6 is always replaced by decode, which requires this key.
    /// </summary>
    public float nextEnemyLastDieTime = 6;

    public int Index { get; set; }
    private bool _isOver;

    private bool _isAnd = true;

    public bool isAnd {
        get { return _isAnd; }
    }

    private int _enemyIndex = -1;

    public void decode(Dictionary<string, object> srcData, int index)
    {

        nextEnemyTime = (float)srcData["nextEnemyTime"];
        remainEnemyNo = (int)(float)srcData["remainEnemyNo"];

        nextEnemyLastDieTime = (float)srcData["nextEnemyLastDieTime"];

        // If isAnd is absent, it defaults to true; if present, only the value 1 gives true, so 0
        // or 2 both select "or" mode.
        if (srcData.ContainsKey("isAnd"))
        {
            _isAnd = ((int)(float) srcData["isAnd"] == 1);
        }
        else
        {
            _isAnd = true;
        }

        parse((List<object>)srcData["enemyArray"]);
        Index = index;
    }

    public void parse(List<object> waveEnemys)
    {
        for (int i = 0; i < waveEnemys.Count; i++)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            WaveEnemyData wed = new WaveEnemyData();
            data = (Dictionary<string, object>)waveEnemys[i];
            wed.decode(data);
            waveEnemyDatas.Add(wed);
        }
    }


    public bool IsOver {
        get { return _isOver; }
    }

	/// <summary>
	/// Only _isOver changes, so a second call would emit the same enemies again.
	/// </summary>
	public void GetWaveEnemyData(Action<WaveEnemyData> AddNextEnemyData)
	{
	    for (var i = 0; i < waveEnemyDatas.Count; i++)
		{
            AddNextEnemyData(waveEnemyDatas[i]);
		}

        _isOver = true;
	}

    /// <summary>
    /// _isOver is not reset here.
    /// </summary>
    public void Clear()
    {
        waveEnemyDatas.Clear();

        _enemyIndex = -1;
    }

}
