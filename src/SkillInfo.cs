/*
 * Runtime settings for one skill, built from its SkillData. The constructor parses the string
 * fields once: '#'-separated feature and background ids, start-end spans for invincibility and
 * hard body, a bullet id list that may carry a bone marker, and a '|'-separated list of hit pause
 * times. BulletID and GetHitPauseTime then read these lists by index, clamping to the last entry.
 */
using System;
using UnityEngine;
using System.Globalization;

/// <summary>
/// 技能
/// </summary>
public class SkillInfo
{	
	/// <summary>
	/// 技能文件类
	/// </summary>
	private SkillData _localFileData;
	/// <summary>
	/// 背景层
	/// </summary>
	public string[] layerIDs;
	/// <summary>
	/// 全屏配置
	/// </summary>
	public string[] featureIDs;
	/// <summary>
	/// 无敌时间起始结束 x-x 用Parse(x)转换出来float
	/// </summary>
	public float noHitTimeStart;
	/// <summary>
	/// 一旦赋值后续不用再parse转换float
	/// </summary>
	public float noHitTimeEnd;
	/// <summary>
	/// 霸体时间起始结束 x-x 用Parse(x)转换出来float
	/// </summary>
	public float hardBodyTimeStart;
	/// <summary>
	/// 一旦赋值后续不用再parse转换float
	/// </summary>
	public float hardBodyTimeEnd;
	
	/// <summary>
	/// 这里即为SkillData中的majorType在SkillTypeConst中定义的类型，但是需要手动指定，
	/// 要不SkillFactory的<code>skillTypeMap</code>调不出来
	/// </summary>
	private string _skillType;
	private int[] _bulletGroup;
	private int _bulletIndex;
	private bool _appointBone; //是否骨骼触发
	private float[] _hitPauseGroup; //停顿时间组
	/// <summary>
	/// 需要在Cast时赋值
	/// </summary>
	private int _gunSlot=-1;
	
	public SkillInfo (SkillData data , int gunSlot)
	{
		_gunSlot = gunSlot;
		_localFileData = data;
		
		_skillType = _localFileData.skillType;
		
		// Values of length 0 or 1 are not split and leave the arrays null.
		if (_localFileData.featureBG.Length > 1)
			layerIDs = _localFileData.featureBG.Split('#');
		if (_localFileData.feature.Length > 1)
			featureIDs = _localFileData.feature.Split('#');
		
		/* noHit HardBody数据分析 */
		string[] noHitGroup;
		// The time span is given as "start-end". Without a '-', both values stay 0 and no buff is
		// applied. float.Parse uses the invariant culture.
		if (_localFileData.noHitTime.IndexOf('-') > -1)
		{
			// Only the first two parts are read, so 0.5-1.5 gives a start of 0.5 and an end of
			// 1.5.
			noHitGroup = _localFileData.noHitTime.Split('-');
			noHitTimeStart = float.Parse(noHitGroup[0], CultureInfo.InvariantCulture);
			noHitTimeEnd = float.Parse(noHitGroup[1], CultureInfo.InvariantCulture);
		}
		if (_localFileData.hardBodyTime.IndexOf('-') > -1)
		{
			noHitGroup = _localFileData.hardBodyTime.Split('-');
			hardBodyTimeStart = float.Parse(noHitGroup[0], CultureInfo.InvariantCulture);
			hardBodyTimeEnd = float.Parse(noHitGroup[1], CultureInfo.InvariantCulture);
		}
		
		string ids = _localFileData.bulletIDs;
		if(!string.IsNullOrEmpty(ids) )
		{			
			//区分boneline触发
			_appointBone = ids.Contains("bone");
			// Any "bone" text only sets the bone flag and is stripped before splitting on the
			// separators passed to GameTools.GetStringArrayBySeparator. Each remaining piece must
			// parse as an int.
			ids = ids.Replace("bone",string.Empty);

			string[] bulletIds = GameTools.GetStringArrayBySeparator(ids,",|;");
			_bulletGroup = new int[bulletIds.Length];
			for(int i=0; i < bulletIds.Length; i++)
			{
				_bulletGroup[i] = int.Parse(bulletIds[i]);
			}
		}
		
		//处理停顿时间组
		string pGroup = _localFileData.hitPause;
		if (!string.IsNullOrEmpty (pGroup)) {
			
			// Entries are separated by '|' and parsed with the invariant culture, so 0.1|0.2 gives
			// two pause times.
			string[] pStr = pGroup.Split('|');
			
			_hitPauseGroup = new float[pStr.Length];
			for (int i = 0; i < pStr.Length; i++) {
				_hitPauseGroup [i] = float.Parse (pStr [i], CultureInfo.InvariantCulture);
			}
		}
	}
	
#region 分级

	public int gunSlot {
		get { return _gunSlot; }
	}
	/// <summary>
	/// Returns 0 when there are no pauses, and an index past the end reuses the last value: with
	/// 0.1|0.2, index 5 returns 0.2.
	/// </summary>
	public float GetHitPauseTime(int i){
		if (_hitPauseGroup == null || _hitPauseGroup.Length == 0) {
			return 0;
		}
		if (i >= _hitPauseGroup.Length) {
			return _hitPauseGroup [_hitPauseGroup.Length - 1];
		}
		return _hitPauseGroup [i];
	}
	
	/// <summary>
	/// Rebuilds from the same SkillData and slot. The copy therefore starts at bullet index 0 and
	/// takes its type from the data again, without any SetSkillType change.
	/// </summary>
	public SkillInfo Clone()
	{
		SkillInfo info = new SkillInfo(_localFileData, _gunSlot);
		return info;
	}
	
	public int BulletID
	{
		get
		{
			// Without a bullet list, the data's single bulletID is used. Otherwise the index is
			// clamped to the last entry, so a list of 101,102,103 gives 102 at index 1 and 103 at
			// any index from 2 up.
			if(_bulletGroup == null)
				return _localFileData.bulletID;
			if(_bulletIndex < _bulletGroup.Length-1)
				return _bulletGroup[_bulletIndex];
			return _bulletGroup[_bulletGroup.Length-1];
		}
	}
	
	public int BulletIndex
	{
		get{return _bulletIndex;}
		set{_bulletIndex = value;}
	}
	
	//特殊逻辑，用来区别 bone 开头的骨骼挂点触发信息
	public int GetBulletID(string boneName)
	{
		// Applies only when the id list had a bone marker. The last character of the bone name is
		// parsed as a digit and taken as a 1-based index, so bone2 selects index 1. Otherwise the
		// current index is kept.
		if(_appointBone)
		{			
			int i = int.Parse(boneName.Substring(boneName.Length-1));
			_bulletIndex = i-1;							
		}		
		return BulletID;
	}
	
	/// <summary>
	/// 技能的配置文件类
	/// </summary>
	public SkillData localFileData
	{
		get
		{
			return _localFileData;
		}
	}
	
	public string actionName
	{
		get{return _localFileData.actionRole;}
	}
	
	public string actionAddon
	{
		get{return _localFileData.actionAddon;}
	}
	
	public int skillID
	{
		get{return _localFileData.id;}
	}
	
	public string skillType
	{
		get{return _skillType;}
	}
	
	/// <summary>
	/// Overrides the type read from SkillData; Clone does not carry the override.
	/// </summary>
	public void SetSkillType(string type)
	{
		_skillType = type;
	}
#endregion

}
