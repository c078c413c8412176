/*
 * Wraps a ModelData record and, at construction, turns its '#'-separated partIDs string into the
 * int array exposed by PartIDs.
 */
using Foundation.AssetLoader;
using UnityEngine;

public class ModelInfo
{
    private ModelData _localFileData;

    public ModelInfo(ModelData data)
    {
        _localFileData = data;

        // "3#7#12" becomes [3, 7, 12]. An empty or non-numeric segment makes Convert.ToInt32
        // throw, so construction fails.
        string[] strs = data.partIDs.Split('#');
        _partIDs = new int[strs.Length];

        for (int i = 0; i < strs.Length; i++)
        {
            _partIDs[i] = System.Convert.ToInt32(strs[i]);
        }
    }

    public ModelData localFileData
    {
        get
        {
            return _localFileData;
        }
    }

    private int[] _partIDs;

    public int[] PartIDs
    {
        get
        {
            return _partIDs;
        }
    }
}
