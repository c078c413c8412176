/*
 * Turns one AddonsData record into the runtime view of an add-on. InitData stores the record and
 * limit-break level, picks the skill ID for that level through GameTools, builds one OtakuPartInfo
 * per part ID of the record's model, and parses the firework timing. The properties and value
 * lookups read what InitData set, so it must run first.
 */
using System.Collections.Generic;

public class OtakuAddonsInfo
{
    private AddonsData _localFileData;
    private List<OtakuPartInfo> _partInfos;
    private int _skillID;
    private string _passiveSkillIDs;
    private int _limitBreakLevel;

    //附加层展示时开始烟火的时间点
    private float _shootStartTime;
    //附加层展示时结束烟火的时间点
    private float _endStartTime;

    public OtakuAddonsInfo()
    {
        this._partInfos = new List<OtakuPartInfo>();
    }

    #region Properties
    public AddonsData localFileData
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

    /// <summary>
    /// 附加层展示时开始烟火的时间点,1为卡牌展示的结束时间
    /// </summary>
     public float shootStartTime
    {
        get
        {
            return _shootStartTime;
        }
    }

     /// <summary>
     /// 附加层展示时烟火停止的时间点，1为卡牌展示的结束时间
     /// </summary>
     public float endStartTime
     {
         get
         {
             return _endStartTime;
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

    public void InitData(AddonsData addonsData, int limitBreakLevel = 0)
    {
        this._localFileData = addonsData;
        // Stored before the lookup below, which reads it to choose the level-dependent skillID.
        _limitBreakLevel = limitBreakLevel;
        this._skillID = (int)this.GetPropertyValueByLevel("skillID");
        this._passiveSkillIDs = _localFileData.passiveSkillIDs;
        ModelInfo info = new ModelInfo(FileDataManagerLagacy.GetInstance().GetSystemData(41, _localFileData.modelID) as ModelData);
        // Each part ID of the model is resolved to a PartData record and appended, so a second
        // InitData call adds to the parts of the first.
        foreach (int id in info.PartIDs)
        {
            OtakuPartInfo info2 = new OtakuPartInfo();
            info2.InitData(FileDataManagerLagacy.GetInstance().GetSystemData(48, id) as PartData);
            this._partInfos.Add(info2);
        }

        // attackMovieData holds two '|'-separated numbers, start then end: "0.5|0.9" gives 0.5 and
        // 0.9. The invariant culture keeps '.' as the decimal point on any locale. With fewer than
        // two fields the second index throws. When the string is null or empty, both times stay 0.
        if((addonsData.attackMovieData != string.Empty) && (addonsData.attackMovieData != null))
        {
            string[] movieDatas = addonsData.attackMovieData.Split('|');
            _shootStartTime = float.Parse(movieDatas[0], System.Globalization.CultureInfo.InvariantCulture);
            _endStartTime = float.Parse(movieDatas[1], System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    private object GetPropertyValueByLevel(string propertyName)
    {
        return GameTools.GetValueByLevel(_localFileData, propertyName, _limitBreakLevel);
    }

    /// <summary>
    /// Returns specialValue only when type equals specialType, else 0; GetInnateValue does the same
    /// with the innate pair.
    /// </summary>
    public int GetSpecialValue(int type)
    {
        if (type == this._localFileData.specialType)
        {
            return this._localFileData.specialValue;
        }
        return 0;
    }

    public int GetInnateValue(int type)
    {
        if (type == this._localFileData.innateType)
        {
            return this._localFileData.innateValue;
        }
        return 0;
    }
}
