/*
 * Builds a role's action tables from ROLE_ACTION data, using entry 0 as common defaults. Init
 * reads every public field of RoleactionData by reflection, takes the common value for each empty
 * field, and sorts fields by name: names containing "time" become floats, those containing
 * "changeGun" stay strings, and the rest are split on '#'. Lookups return null or 0 when a key is
 * missing.
 */
using System;
using System.Collections;
using UnityEngine;

public class RoleActionInfo {
	
	public Hashtable actionList = new Hashtable();
	public Hashtable changeGunList = new Hashtable();
	public Hashtable shootTimeList = new Hashtable();
	
	public RoleActionInfo () {	
	}

	public virtual void Init(int id) {
		RoleactionData commData = FileDataManagerLagacy.GetInstance().GetSystemData((int)DataType.ROLE_ACTION, 0) as RoleactionData;
		RoleactionData data = FileDataManagerLagacy.GetInstance().GetSystemData((int)DataType.ROLE_ACTION, id) as RoleactionData;
		if (data == null) {
			data = commData;
		}

		RoleactionData commDatas = commData;
		RoleactionData datas = data;
		// Every field except id and role is read as a string; a missing row for id falls back to
		// the whole common row.
		System.Reflection.FieldInfo[] fields = typeof(RoleactionData).GetFields();
		foreach (System.Reflection.FieldInfo o2 in fields) {
			string key = o2.Name;
			if (key == "id" || key == "role") {
				continue;
			}
			string keyValue = (string) o2.GetValue(datas);
			if (keyValue == string.Empty) {
				keyValue = (string) o2.GetValue(commDatas);
			}			
			if (key.IndexOf("time") > -1) {
				// Invariant culture keeps "0.25" parsing the same in every locale.
				shootTimeList[key] = Convert.ToSingle(keyValue, System.Globalization.CultureInfo.InvariantCulture);
			} else if (key.IndexOf("changeGun") > -1) {
				changeGunList[key] = keyValue;
			} else {
				string[] array;
				// Example: "run#loop" gives ["run","loop"], and "idle" gives ["idle", ""].
				if (keyValue.IndexOf('#') > -1) {
					array = keyValue.Split(new char[] {'#'});
				} else {
					array = new string[] {keyValue, string.Empty};
				}
				actionList[key] = array;
			}
		}
	}


	
	
	public virtual bool HasKey(string actionProxyName) {
		if (actionList.ContainsKey(actionProxyName)) {
			return true;
		}
		return false;
	}
	
	public string[] GetKey(string actionProxyName) {
		if (actionList.ContainsKey(actionProxyName)) {
			return actionList[actionProxyName] as string[];
		}
		return null;
	}

	public float GetFireStartTime(string shootActionType) {
		string key = "time_" + shootActionType;
		if (shootTimeList.ContainsKey(key)) {
			return ((float)shootTimeList[key]);
		}
		return 0;
	}
	
	public virtual void Destroy() {
		actionList = null;
		changeGunList = null;
		shootTimeList = null;
	}
}
