using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One entry of ResourceManager's cache: the bundle file it loads (path, under the streaming
/// assets), the WWW that loads it, and the kept asset (res) once loaded. state is 0 while loading
/// and 1 (ResState.Done) when done; useNum counts the modules using it; loadNum is the number of
/// failed loads still allowed.
/// </summary>
public class ResData
{
	public string name;
	public string key;
	public string path;
	public ResType type;
	public bool isBundle;
	public object res;
	public WWW www;
	public int state;
	public int useNum;
	public int loadNum = 3;

	public float GetProress()
	{
		if(state == 1 || (www != null && www.isDone))
		{
			return 1f;
		}
		return 0f;
	}

	/// <summary>
	/// Keeps the loaded file as ResourceManager.LoadBundleImmediate does: a bundle entry keeps the
	/// bundle; otherwise json is parsed into a Dictionary, anything else keeps the main asset, and
	/// the bundle is unloaded.
	/// </summary>
	public void LoadSucc()
	{
		AssetBundle ab = www.assetBundle;
		if(isBundle)
		{
			res = ab;
		}
		else
		{
			if(type == ResType.json)
			{
				res = Spine.Json.Deserialize(new System.IO.StringReader((ab.mainAsset as TextAsset).text)) as Dictionary<string,object>;
			}
			else
			{
				res = ab.mainAsset;
			}
			ab.Unload(false);
		}
		state = 1;
	}

	public void loadFail()
	{
		loadNum--;
	}
}
