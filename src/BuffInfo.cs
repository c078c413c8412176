/// <summary>
/// Wraps one BuffData record for use at runtime. The constructor copies buffType into the writable
/// buffProperty, which can then change apart from the record. power and damageRatio divide stored
/// integers by 100, so a stored 150 reads as 1.5. GetSpecialValue checks the prop1, prop2 and prop3
/// slots in that order and returns the value of the first slot whose type matches, or 0 when none
/// does. GetBuffDataForRemove builds a new BuffInfo over a copied record in which every field is
/// kept except the three property values, which are negated (prop1Value 20 becomes -20).
/// </summary>
public class BuffInfo
{
    private BuffData _localFileData;

    public BuffInfo( BuffData data )
    {
        this._localFileData = data;
        buffProperty = _localFileData.buffType;
    }

    public int buffProperty
    {
        get;
        set;
    }

    public BuffData LocalFileData
    {
        get { return _localFileData; }
    }

    public int buffRatio
    {
        get { return _localFileData.buffRatio; }
    }

    public float power
    {
        get { return _localFileData.power / 100f; }
    }

    public float damageRatio
    {
        get { return _localFileData.damageRatio / 100f; }
    }

    public float GetSpecialValue(int type)
    {
        if (type == _localFileData.prop1)
            return _localFileData.prop1Value;
        else if (type == _localFileData.prop2)
            return _localFileData.prop2Value;
        else if (type == _localFileData.prop3)
            return _localFileData.prop3Value;

        return 0;
    }
	
	public BuffInfo GetBuffDataForRemove()
	{
		BuffInfo resultBuff = new BuffInfo( new BuffData()
		{
			id = _localFileData.id,
			type = _localFileData.type,
			name = _localFileData.name,
			prop1 = _localFileData.prop1,
			prop1Value = -_localFileData.prop1Value,
			prop2 = _localFileData.prop2,
			prop2Value = -_localFileData.prop2Value,
			prop3 = _localFileData.prop3,
			prop3Value = -_localFileData.prop3Value,
			period = _localFileData.period,
			buffID = _localFileData.buffID,
			buffRatio = _localFileData.buffRatio,
			buffDuration = _localFileData.buffDuration,
			damageType = _localFileData.damageType,
			power = _localFileData.power,
			damage = _localFileData.damage,
			damageRatio = _localFileData.damageRatio,
			effectID = _localFileData.effectID,
			buffType = _localFileData.buffType
		});
		return resultBuff;
	}
	
}
