/*
 * Spawn description for one enemy in a wave. It is decoded from parsed data where numbers arrive
 * as floats and are truncated to int. The position getters convert editor units to world units by
 * dividing by 100 and negating y: stored (250, 120) reads as (2.5, -1.2).
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class WaveEnemyData
{
    private string _type;
    private int _section;
    private float _posX;
    private float _posY;
    private int _dir;
    private int _wave;
    private int _enemyId;
    private int _isBoss;
    private bool _isMove;
    //怪物等级
    private int _level;

    

    public WaveEnemyData()
    {
    }

    public void decode(Dictionary<string, object> srcData)
    {

        _section = (int)(float)srcData["section"];
        _posX = (float)srcData["posX"];
        _posY = (float)srcData["posY"];
        _dir = (int)(float)srcData["dir"];
        _wave = (int)(float)srcData["wave"];
        _enemyId = (int)(float)srcData["enemyId"];
        // Kept as an int; SceneEnemyData treats exactly 1 as a boss.
        _isBoss = (int)(float)srcData["isBoss"];
        // isMove must be stored as a real bool, and type as a string; any other type makes the
        // cast throw.
        _isMove = (bool)srcData["isMove"];
        _type = (string)srcData["type"];
    }

    public string Type
    {
        get { return _type; }
    }

    public int Section
    {
        get { return _section; }
    }

    public float PosX
    {
        get { return _posX /100f; }
    }

    public float PosY
    {
        get { return - _posY /100f; }
    }

    public int Dir
    {
        get { return _dir; }
    }
    

    public int EnemyId
    {
        get { return _enemyId; }
    }

    public int isBoss
    {
        get { return _isBoss; }
    }
	
	public bool isMove {
		get { return _isMove; }
    }

    /// <summary>
    /// decode never sets the level, so it stays 0 until assigned here.
    /// </summary>
    public int Level {
        get { return _level; }
        set { _level = value; } 
    }
}
