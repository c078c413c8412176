/*
 * Builds part data for an outfit's fire model. InitData takes the ModelData directly, resolves
 * each of its part IDs to a PartData record and appends an OtakuPartInfo for it. GetPartInfo and
 * PartCount then read that list.
 */
using System.Collections.Generic;

public class OtakuOutfitFireInfo
{
    private ModelData _localFileData;
    private List<OtakuPartInfo> _partInfos;
    private int _limitBreakLevel;

    public OtakuOutfitFireInfo()
    {
        this._partInfos = new List<OtakuPartInfo>();
    }
    #region Properties
    public ModelData localFileData
    {
        get
        {
            return _localFileData;
        }
    }
    #endregion

    /// <summary>
    /// Returns null only for a null element; an index outside the list throws.
    /// </summary>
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

    public void InitData(ModelData firModelData, int limitBreakLevel = 0)
    {
        _localFileData = firModelData;
        _limitBreakLevel = limitBreakLevel;
       
        ModelInfo info = new ModelInfo(_localFileData);
        foreach (int id in info.PartIDs)
        {
            OtakuPartInfo info2 = new OtakuPartInfo();
            info2.InitData(FileDataManagerLagacy.GetInstance().GetSystemData(48, id) as PartData);
            this._partInfos.Add(info2);
        }
    }
}
