/*
 * Turns one OutfitData record into the runtime view of an outfit. InitData stores the record and
 * resolves the passive skill IDs for the limit-break level. It also parses the hit recovery values
 * and builds part infos from the record's model. When a fire model is set, it builds an
 * OtakuOutfitFireInfo for that too. The properties read state set by InitData, so they return null
 * or 0 before it runs.
 */
using System;
using System.Collections.Generic;

public class OtakuOutfitInfo
{

    private OutfitData _localFileData;
    private List<OtakuPartInfo> _partInfos;
    private OtakuOutfitFireInfo _fireModelInfo = null;
    private HitRecoverData _hitRecoverData;
    private string _passiveSkillIDs;
    private int _limitBreakLevel;
    private int _skillID;
    public OtakuOutfitInfo()
    {
        this._partInfos = new List<OtakuPartInfo>();
    }
    #region Properties

    public HitRecoverData HitRecoverData
    {
        get
        {
            return _hitRecoverData;
        }
    }

    public OtakuOutfitFireInfo FireModelInfo
    {
        get
        {
            return _fireModelInfo;
        }
    }


    public OutfitData localFileData
    {
        get
        {
            return _localFileData;
        }
    }

    public int skillID
    {
        get
        {
            return _skillID;
        }
    }

    public string PassiveSkillIDs
    {
        get
        {
            return _passiveSkillIDs;
        }
    }

    #endregion

    public OtakuPartInfo GetPartInfo(int index)
    {
        OtakuPartInfo info = null;
        if (this._partInfos[index] != null)
        {
            info = this._partInfos[index];
        }
        return info;
    }

    public int PartCount()
    {
        return this._partInfos.Count;
    }

    public void Distroy()
    {
        this._partInfos.Clear();
    }

    public void InitData(OutfitData outfitData, int limitBreakLevel = 0)
    {
        _localFileData = outfitData;
        _limitBreakLevel = limitBreakLevel;
        // skillID is taken straight from the record, while passiveSkillIDs depends on the
        // limit-break level stored just above.
        _skillID = _localFileData.skillID;
        _passiveSkillIDs = (string)GetPropertyValueByLevel("passiveSkillIDs");
        // A HitRecoverData is always created. Init is only called when the record has a
        // hitRecoverData string, which must hold two '|'-separated numbers parsed with the
        // invariant culture, such as "0.2|1.5".
        _hitRecoverData = new HitRecoverData();
        if (_localFileData.hitRecoverData != null)
        {
            string[] dataResult = _localFileData.hitRecoverData.Split('|');
            _hitRecoverData.Init(float.Parse(dataResult[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(dataResult[1], System.Globalization.CultureInfo.InvariantCulture), _localFileData.toleranceRate, Single.MaxValue, 1);
        }
        ModelInfo info = new ModelInfo(FileDataManagerLagacy.GetInstance().GetSystemData(41, _localFileData.modelID) as ModelData);
        foreach (int id in info.PartIDs)
        {
            OtakuPartInfo info2 = new OtakuPartInfo();
            info2.InitData(FileDataManagerLagacy.GetInstance().GetSystemData(48, id) as PartData);
            this._partInfos.Add(info2);
        }
        // A fireModelID of 0 means no fire model, and FireModelInfo stays null. Otherwise the fire
        // model is built at limit-break level 0, whatever this outfit's level is.
        if(_localFileData.fireModelID != 0)
        {
            _fireModelInfo = new OtakuOutfitFireInfo();
            ModelData fireModelData = FileDataManagerLagacy.GetInstance().GetSystemData(41, _localFileData.fireModelID) as ModelData;
            _fireModelInfo.InitData(fireModelData, 0);
        }
        

    }

    private object GetPropertyValueByLevel(string propertyName)
    {
        return GameTools.GetValueByLevel(_localFileData, propertyName, _limitBreakLevel);
    }

    /// <summary>
    /// Returns specialValue only when type matches specialType, otherwise 0.
    /// </summary>
    public int GetSpecialValue(int type)
    {
        if (type == this._localFileData.specialType)
        {
            return this._localFileData.specialValue;
        }
        return 0;
    }


}
