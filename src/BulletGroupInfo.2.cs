/*
 * Wraps one bullet group's data and parses its targetPositions text once in the constructor. The
 * position type is picked by substring, checking "target" before "self" and otherwise defaulting
 * to scene. Every "x,y" number pair is then read into the position list. Example: "target
 * 1.5,-2;3,4" gives type target and positions (1.5,-2) and (3,4).
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

public class BulletGroupInfo
{
    public const int BASIC_ID=500000;
    /// <summary>
    /// Each number is an optional minus sign, digits and an optional fractional part, with no space
    /// allowed around the comma, so "1, 2" is not read as a pair.
    /// </summary>
    const string PATTERN="(?<x>-?\\d+(?:\\.\\d+)?),(?<y>-?\\d+(?:\\.\\d+)?)";
    public const string FOLLOW_TARGET="target";
    public const string FOLLOW_SELF="self";
    public const string SCENE="scene";
    private BulletgroupData _localFileData;
    private List<Vector2> _posList;
    public string positionType;
	public BulletGroupInfo(BulletgroupData data)
    {
        _localFileData = data;
        _posList=new List<Vector2>();
        // A string containing both "target" and "self" is treated as target.
        if (_localFileData.targetPositions.IndexOf(FOLLOW_TARGET) >= 0)
        {
            positionType = FOLLOW_TARGET;
        }
        else if (_localFileData.targetPositions.IndexOf(FOLLOW_SELF) >= 0)
        {
            positionType = FOLLOW_SELF;
        }
        else
        {
            positionType = SCENE;
        }

        Vector2 point;
        Regex r = new Regex(PATTERN, RegexOptions.Singleline |RegexOptions.Multiline
        |RegexOptions.CultureInvariant);
        MatchCollection mc=r.Matches(_localFileData.targetPositions);
        foreach (Match _m in mc)
        {
            if (_m.Success)
            {
                point = new Vector2();
                // float.Parse uses the invariant culture, so values read the same under any
                // decimal separator setting.
                point.x = float.Parse(_m.Groups["x"].Value, CultureInfo.InvariantCulture);
                point.y = float.Parse(_m.Groups["y"].Value, CultureInfo.InvariantCulture);
                _posList.Add(point);
            }
        }
    }
    /// <summary>
    /// Gets the local file data.本地子弹组数据
    /// </summary>
    /// <value>The local file data.</value>
    public BulletgroupData LocalFileData {
        get { return _localFileData; }
    }
    public Vector2 randomPos
    {
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Count-1
        // can be picked; the list must hold at least one position.
        get { return _posList[Random.Range(0, _posList.Count)]; }
    }
    public List<Vector2> PositionList
    {
        get { return _posList; }
    }
    public bool isRandom {
        //是否根据顺序来一股脑显示，还是随机显示
        get { return _localFileData.isRandom == 0 ? false : true ; }
    }
}
