/*
 * Turns one WeaponData record into runtime weapon values. InitData parses the scaled power, the
 * '|'-separated bullet IDs, bone-to-effect pairs and cluster-shot settings, loads one part info
 * per part of the weapon's model and splits the animation type into two action IDs.
 * weaponAccumulateData, set from outside, scales Power and can override bulletID. The bullet IDs
 * are parsed before the cluster settings because a zero cluster bullet ID falls back to bulletID.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Assets.gameSystem.bullet;

public class OtakuWeaponInfo {

  private WeaponData _localFileData;

  // 技能id
  private int[] _bulletIDs;
   
  // 武器特效
  private WeaponEffect[] _weaponEffects;

  private ClusterBulletData _grapeshotData;

  /// <summary>
  /// Stored in units of one, after InitData divides the level value by 100.
  /// </summary>
  private float _power;

  // 武器动作ID
  protected int[] _weaponActionIDs;

  private string _passiveSkillIDs;

  private int _limitBreakLevel;

  public AccumulateData weaponAccumulateData;
  
  protected List<OtakuPartInfo> _partInfos;


  public OtakuWeaponInfo() {
    _partInfos = new List<OtakuPartInfo>();
  }

  public WeaponEffect[] WeaponEffects {
    get { return _weaponEffects; }
  }

  public ClusterBulletData GrapshotData {
    get { return _grapeshotData; }
  }

  public float Power {
    get { 
      if(weaponAccumulateData != null) {
        // Example: _power 1.5 with ratio 2 gives 3.
        return _power * weaponAccumulateData.currentPowerRatio;
      } else {
        return _power; 
      }
    }
  }

  public WeaponData localFileData {
    get { return _localFileData; }
  }

  public string PassiveSkillIDs {
    get { return _passiveSkillIDs; }
  }

  public OtakuPartInfo GetPartInfo(int index) {
    OtakuPartInfo res = null;
    // Returns the element as is; an out-of-range index throws.
    if(_partInfos[index] != null) {
      res = _partInfos[index];
    }
    return res;
  }

  public int PartCount() {
    return _partInfos.Count;
  }

  /// <summary>
  /// Only the part infos are cleared; the parsed arrays remain.
  /// </summary>
  public void Distroy() {
    _partInfos.Clear();
  }

  public void InitData(WeaponData weaponData, int limitBreakLevel = 0) {
    _localFileData = weaponData;
    _limitBreakLevel = limitBreakLevel;
    // The level value for the limit-break level is cast to int and divided by 100, so 250 becomes
    // 2.5.
    _power = (int)GetPropertyValueByLevel("power") / 100f;
    _passiveSkillIDs = _localFileData.passiveSkillIDs;
    // Example: "101|102" gives [101, 102]; a non-numeric entry makes Convert.ToInt32 throw.
    string[] bulletIDList = _localFileData.bulletID.Split('|');
    _bulletIDs = new int[bulletIDList.Length];
    for(int i = 0; i < bulletIDList.Length; ++i) {
      _bulletIDs[i] = Convert.ToInt32(bulletIDList[i]);
    }

    // Entries take the form "bone=effectID". "muzzle=5" gives boneName "muzzle" and effectID 5,
    // and an empty field leaves _weaponEffects null.
    string[] weaponEffectList = _localFileData.weaponEffect.Split('|');
    if(weaponEffectList[0] != string.Empty) {
      _weaponEffects = new WeaponEffect[weaponEffectList.Length];
      for(int i = 0; i < weaponEffectList.Length; i++) {
        string[] weaponEffectInfo = weaponEffectList[i].Split('=');
        _weaponEffects[i] = new WeaponEffect();
        _weaponEffects[i].boneName = weaponEffectInfo[0];
        _weaponEffects[i].effectID = Convert.ToInt32(weaponEffectInfo[1]);
      }
    }

	if(_localFileData.grapeshot != string.Empty)
	{
		_grapeshotData = new ClusterBulletData();
		
		// The keyed form is recognised only by the substring "id"; any other string is read as
		// positional "id|count|angle".
		if(_localFileData.grapeshot.IndexOf("id") >= 0)
		{
			// Only id, num and ang keys with digit values match. Keys that do not appear keep
			// their default values.
			Regex pattern = new Regex(@"(?<name>id|num|ang):(?<value>\d+)",RegexOptions.Multiline|RegexOptions.Singleline|RegexOptions.CultureInvariant);
			MatchCollection mc = pattern.Matches(_localFileData.grapeshot);
			foreach(Match ma in mc)
			{
				if(ma.Success)
				{
					var valuename = ma.Groups["name"].Value;
					var valuecheck = int.Parse(ma.Groups["value"].Value);
					switch(valuename)
					{
					   case "num":
						_grapeshotData.BulletCount = valuecheck;
						break;
						
						case "id":
						_grapeshotData.BulletID = valuecheck;
						break;
						
						 case "ang":
						_grapeshotData.Angle = valuecheck;
						break;
						
						default :
						break;
					}
				}
			}
		}
		else
		{
			string[] grapeshotList = _localFileData.grapeshot.Split('|');
			_grapeshotData.BulletID = int.Parse(grapeshotList[0]);
			_grapeshotData.BulletCount = int.Parse(grapeshotList[1]);
			_grapeshotData.Angle = int.Parse(grapeshotList[2]);
		}
		
		// A zero ID takes the bulletID property, so the bullet IDs parsed above must already be
		// set.
		if(_grapeshotData.BulletID == 0)
		{
			_grapeshotData.BulletID = bulletID;
		}
		
		// Example: "id:7 num:3" leaves Angle at 0, which becomes 30 here.
		if(_grapeshotData.Angle == 0)
		{
			_grapeshotData.Angle = 30;
		}
	}

    int partID = 0;
    // Loads the model data for modelID, then creates one OtakuPartInfo from the part data of each
    // of the model's part IDs.
    ModelData modelData = FileDataManagerLagacy.GetInstance().GetSystemData(41, _localFileData.modelID) as ModelData;
    ModelInfo modelInfo = new ModelInfo(modelData);
    for(int i = 0, partNum = modelInfo.PartIDs.Length; i < partNum; ++i) {    	
      partID = modelInfo.PartIDs[i];
      OtakuPartInfo partInfo = new OtakuPartInfo();
      partInfo.InitData(FileDataManagerLagacy.GetInstance().GetSystemData(48, partID) as PartData);
      _partInfos.Add(partInfo);
    }

    _weaponActionIDs = new int[2];
    // Example: "3_7" gives [3, 7], and "3" gives [3, 0].
    if(weaponData.animationType.IndexOf('_') > -1) {
      string[] animations = weaponData.animationType.Split('_');
      _weaponActionIDs[0] = int.Parse(animations[0]);
      _weaponActionIDs[1] = int.Parse(animations[1]);
    } else {
      _weaponActionIDs[0] = int.Parse(weaponData.animationType);
      _weaponActionIDs[1] = 0;
    }
  }

  public int bulletID {
    get {
      // A positive current bullet ID from the accumulate data wins. Otherwise one ID is picked at
      // random, since Random.Range with int bounds excludes the upper bound.
      if(weaponAccumulateData != null && weaponAccumulateData.currentBulletID > 0) {
        return weaponAccumulateData.currentBulletID;
      }
      return _bulletIDs[UnityEngine.Random.Range(0,_bulletIDs.Length)];
    }
  }

  private object GetPropertyValueByLevel(string propertyName)
  {
    return GameTools.GetValueByLevel(_localFileData, propertyName, _limitBreakLevel);
  }

  public int GetSpecialValue(int type) {
    // Returns specialValue only when type equals specialType, else 0.
    return type == _localFileData.specialType ? _localFileData.specialValue : 0;
  }

  public int[] bulletIDs {
    get { return _bulletIDs; }
  }


  public int[] WeaponActionIDs {
    get { return _weaponActionIDs; }
  }

  public class WeaponEffect {
    public string boneName;
    public int effectID;
  }
}
