/// <summary>
/// Holds one PartData record set by InitData and exposes it read-only; Distroy drops the reference.
/// </summary>
public class OtakuPartInfo
{
    private PartData _localFileData;

    #region Properties
    public PartData localFileData
    {
        get
        {
            return _localFileData;
        }
    }
    #endregion

    public void InitData(PartData partData)
    {
        this._localFileData = partData;
    }

    public void Distroy()
    {
        _localFileData = null;
    }
}
