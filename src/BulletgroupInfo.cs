/*
 * Wraps one BulletgroupData record and derives three values once in the constructor: a random
 * flag, a follow mode and a list of 2D points. The properties only return these cached values. The
 * follow mode comes from a substring search over targetPositions, and the same string is then
 * scanned for "x,y" number pairs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Foundation.AssetLoader;
using UnityEngine;

public class BulletgroupInfo
{
    public const int BASIC_ID = 500000;
    public const string FOLLOW_TARGET = "target";
    public const string FOLLOW_SELF = "self";
    public const string SCENE = "scene";

    private bool _isRandom;
    private List<Vector2> _posList;
    private string _positionType;

    private BulletgroupData _localFileData;

    public BulletgroupInfo(BulletgroupData data)
    {
        _localFileData = data;

        // Any nonzero isRandom counts as random.
        _isRandom = _localFileData.isRandom != 0;

        _posList = new List<Vector2>();

        // init PositionType
        if (_localFileData.targetPositions.IndexOf(FOLLOW_TARGET) >= 0) { _positionType = FOLLOW_TARGET; }
        else if (_localFileData.targetPositions.IndexOf(FOLLOW_SELF) >= 0) { _positionType = FOLLOW_SELF; }
        else _positionType = SCENE;

        // init targetPositions

        Vector2 targetPosition;

        // A pair needs digits with an optional minus sign and fraction, joined by a comma with no
        // spaces. For example, "target:10,-2.5;3,4" yields (10, -2.5) and (3, 4). Invariant
        // culture keeps '.' as the decimal point on any locale.
        Regex getXYByString = new Regex(@"(?<x>-?\d+(?:\.\d+)?),(?<y>-?\d+(?:\.\d+)?)",
                               RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.CultureInvariant);
        MatchCollection forwardMatches = getXYByString.Matches(_localFileData.targetPositions);

        foreach (Match matche in forwardMatches)
        {
            if (matche.Success)
            {
                targetPosition = new Vector2();

                targetPosition.x = float.Parse(matche.Groups["x"].Value, CultureInfo.InvariantCulture);
                targetPosition.y = float.Parse(matche.Groups["y"].Value, CultureInfo.InvariantCulture);

                _posList.Add(targetPosition);
            }
        }
    }

    public bool IsRandom
    {
        get { return _isRandom; }
    }

    public List<Vector2> PosList
    {
        get { return _posList; }
    }

    public string PositionType
    {
        get { return _positionType; }
    }

    public BulletgroupData localFileData
    {
        get { return _localFileData; }
    }
}
