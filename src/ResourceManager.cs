/*
 * Caches asset bundles by key in resDic, each ResData tracking a load state (0 while loading, 1
 * once loaded) and a use count. Loads run as coroutines on this component: LoadMoreResource works
 * through a list one entry at a time, retrying failures while loadNum stays non-negative, then
 * hands every key to a callback and runs a final action. On a cache miss, GetResource falls back
 * to the blocking LoadBundleImmediate. Dependency ("rely") bundles named in RelyConst are queued
 * ahead of their owner and released once the batch ends. ClearResDic, RemoveLastPanel and
 * OnDestroy unload entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Action = System.Action;

public class ResourceManager : MonoBehaviour {

	private RelyConst relyConst;
	/// <summary>
	/// Keys are the plain name, or name + "_gameObject" for ResType.gameObject, as built by
	/// InitResData.
	/// </summary>
	private Dictionary<string,ResData> resDic;
	/// <summary>
	/// Lists of ResOtherInfo under the same key scheme; RemoveLastPanel clears all of them.
	/// </summary>
	private Dictionary<string,List<ResOtherInfo>> otherDic;
	/// <summary>
	/// Matched against ResData.name, not the key, so "Alert" also spares the entry keyed
	/// "Alert_gameObject".
	/// </summary>
	private List<string> notDestroyName;
	/// <summary>
	/// One instance is reused by every coroutine that waits for the end of a frame.
	/// </summary>
	private WaitForEndOfFrame waitForEndOfFrame;
	/// <summary>
	/// Keys of png entries; ClearAllPng releases them.
	/// </summary>
	private List<string> pngNames;

	private void Start()
	{
		Init();
	}

	/// <summary>
	/// Runs only while resDic is null, so Load2_Res can call it before Start without resetting the
	/// caches.
	/// </summary>
	public void Init()
	{
		if(resDic == null)
		{
			relyConst = new RelyConst();
			resDic = new Dictionary<string, ResData>();
			otherDic = new Dictionary<string, List<ResOtherInfo>>();
			pngNames = new List<string>();
			waitForEndOfFrame = new WaitForEndOfFrame();

			notDestroyName = new List<string>();
			notDestroyName.Add("permanentAtlas");
			notDestroyName.Add("permanentTexture");
			notDestroyName.Add("Alert");
			notDestroyName.Add("FloatPanel");
			notDestroyName.Add("AnimationAddons");
			notDestroyName.Add("AnimationWeapon");
			notDestroyName.Add("AnimationOutfit");
			notDestroyName.Add("AnimationMonster");
			notDestroyName.Add("700012");
			notDestroyName.Add("700013");
			notDestroyName.Add("700014");
			notDestroyName.Add("TurnPreLoading");
		}
	}

	public bool IsResDicContainsKey(string resName,bool isGameObject=false)
	{
		if(isGameObject)
		{
			return resDic.ContainsKey(resName + "_" + ResType.gameObject);
		}
		else
		{
			return resDic.ContainsKey(resName);
		}
	}

	public bool IsOtherDicContainsKey(string resName,bool isGameObject=false)
	{
		if(isGameObject)
		{
			return otherDic.ContainsKey(resName + "_" + ResType.gameObject);
		}
		else
		{
			return otherDic.ContainsKey(resName);
		}
	}

	public void RemoveOtherInfos(string resName,bool isGameObject=false)
	{
		if(isGameObject)
		{
			if(otherDic.ContainsKey(resName + "_" + ResType.gameObject))
			{
				otherDic.Remove(resName + "_" + ResType.gameObject);
			}
		}
		else
		{
			if(otherDic.ContainsKey(resName))
			{
				otherDic.Remove(resName);
			}
		}
	}

	/// <summary>
	/// Returns the stored list itself, or null when the key is absent.
	/// </summary>
	public List<ResOtherInfo> GetOtherInfos(string resName,bool isGameObject=false)
	{
		if(isGameObject)
		{
			if(otherDic.ContainsKey(resName + "_" + ResType.gameObject))
			{
				return otherDic[resName + "_" + ResType.gameObject];
			}
		}
		else
		{
			if(otherDic.ContainsKey(resName))
			{
				return otherDic[resName];
			}
		}
		return null;
	}

	/// <summary>
	/// Appends to any list already under the key, so repeated adds pile up.
	/// </summary>
	public void AddOtherInfo(ResOtherInfo otherInfo,bool isGameObject=false)
	{
		string key = otherInfo.name;
		if(isGameObject)
		{
			key = otherInfo.name + "_" + ResType.gameObject;
		}

		if(otherDic.ContainsKey(key))
		{
			otherDic[key].Add(otherInfo);
		}
		else
		{
			List<ResOtherInfo> list = new List<ResOtherInfo>();
			list.Add(otherInfo);
			otherDic[key] = list;
		}
	}

	/// <summary>
	/// Returns the queued keys in order so the caller can poll GetLoadProgress; Load2_Back runs
	/// when the batch ends, then act.
	/// </summary>
	public List<string> Load2_Res(Action act)
	{
		Init();

		List<ResData> resDatas = new List<ResData>();
		resDatas.Add(InitResData(GameState.Geti18nName("excelData"),ResType.excel));
		resDatas.Add(InitResData("permanentTexture",ResType.share,true));
		resDatas.Add(InitResData("700012"));
		resDatas.Add(InitResData("700013"));
		resDatas.Add(InitResData("700014"));
		resDatas.AddRange(GetRelyList("Alert"));
		resDatas.AddRange(GetRelyList("FloatPanel"));
		resDatas.Add(InitResData("TurnPreLoading"));
		resDatas.Add(InitResData("AnimationAddons",ResType.json));
		resDatas.Add(InitResData("AnimationWeapon",ResType.json));
		resDatas.Add(InitResData("AnimationOutfit",ResType.json));
		resDatas.Add(InitResData("AnimationMonster",ResType.json));
		
		List<string> names = new List<string>();
		for(int i=0;i<resDatas.Count;i++)
		{
			names.Add(resDatas[i].key);
		}
		
		StartLoadMore(resDatas,Load2_Back,act);
		
		return names;
	}
		
	/// <summary>
	/// Entries missing after the batch are logged. Rely entries are released, and every other entry
	/// stays cached.
	/// </summary>
	private void Load2_Back(List<string> names)
	{
		for(int i=0;i<names.Count;i++)
		{
			ResData resData = GetResData(names[i]);
			if(resData == null)
			{
				Debug.LogError("Load Error : " + names[i] + " not Loaded###########");
				continue;
			}
			if(resData.type == ResType.excel)
			{
				continue;
			}
			if(resData.type == ResType.rely)
			{
				UnLoadRes(names[i]);
				continue;
			}
		}
	}

	/// <summary>
	/// Takes the last listed key present in resDic and adds that entry's own progress. Example: 4
	/// names, the first three present, the third at 0.5 gives (2 + 0.5) / 4 = 0.625.
	/// </summary>
	public float GetLoadProgress(List<string> names)
	{
		int loadIndex = 0;
		for(int i=0;i<names.Count;i++)
		{
			if(resDic.ContainsKey(names[i]))
			{
				loadIndex = i;
			}
		}
		if(resDic.ContainsKey(names[loadIndex]))
		{
			return (loadIndex + resDic[names[loadIndex]].GetProress())/names.Count;
		}
		else
		{
			return loadIndex / names.Count;
		}
	}

	public void UnLoadRes(string resName,bool isGameObject=false)
	{
		if(isGameObject)
		{
			resName = resName + "_" + ResType.gameObject;
		}
		
		if(resDic.ContainsKey(resName))
		{
			// useNum is counted down on every call, but the entry is only freed once it is loaded
			// (state 1) and the count reaches zero. An entry still loading is dropped at once and
			// cached again when its load completes.
			resDic[resName].useNum--;
			if(resDic[resName].state == 1)
			{
				if(resDic[resName].useNum <= 0)
				{
					// Unload(false) frees the bundle but keeps assets already loaded from it.
					if(resDic[resName].isBundle)
					{
						AssetBundle ab = (AssetBundle)resDic[resName].res;
						ab.Unload(false);
					}
					else
					{
						resDic[resName].res = null;
					}
					resDic[resName].www = null;
					resDic.Remove(resName);
				}
			}
			else
			{
				resDic.Remove(resName);
			}
		}
	}

	private ResData GetResData(string resName,bool isGameObject=false)
	{
		if(isGameObject)
		{
			resName = resName + "_" + ResType.gameObject;
		}
		
		if(resDic.ContainsKey(resName))
		{
			return resDic[resName];
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// An existing key returns the cached ResData unchanged, so later requests share it and keep
	/// its first type. Otherwise the path is the name, "_png" for png, rely and png_pre, then
	/// ".assetbundle": a rely "Alert" maps to "Alert_png.assetbundle".
	/// </summary>
	public ResData InitResData(string name,ResType type=ResType.gameObject,bool isBundle=false)
	{
		string key = name;
		if (type == ResType.gameObject)
		{
			key = name + "_" + ResType.gameObject;
		}
		ResData resData;
		if (resDic.ContainsKey(key))
		{
			resData = GetResData(key);
		}
		else
		{
			resData = new ResData ();
			resData.name = name;
			resData.type = type;
			resData.key = key;
			resData.isBundle = isBundle;

            resData.path = name;
            if (resData.type == ResType.png || resData.type == ResType.rely||
                resData.type == ResType.png_pre)
            {
                resData.path += "_png";
            }
            resData.path += ".assetbundle";
            
            if (string.IsNullOrEmpty(resData.path))
			{
				Debug.LogError (name + " is not path>>>>>>>>>");
			}
		}

		return resData;
	}

	/// <summary>
	/// The RelyDic value is a comma-separated list; each name becomes a rely bundle, and the named
	/// game object is added last, so the sequential loader fetches dependencies first.
	/// </summary>
	public List<ResData> GetRelyList(string name)
	{
		List<ResData> datas = new List<ResData> ();
		if (relyConst.RelyDic.ContainsKey (name)) 
		{
			string[] array = relyConst.RelyDic[name].Split(new char[] { ',' });
			for(int i=0;i<array.Length;i++)
			{
				ResData resData = InitResData(array[i],ResType.rely,true);
				datas.Add(resData);
			}
		}

		ResData depData = InitResData(name,ResType.gameObject);
		datas.Add(depData);

		return datas;
	}
	
	/// <summary>
	/// An empty or null list still calls action, one frame later through DelayedCallBack, rather
	/// than synchronously.
	/// </summary>
	public void ModulePreLoad(string[] preLoadNames,Action action)
	{
		List<ResData> resDatas = new List<ResData>();

		if(preLoadNames != null && preLoadNames.Length>0)
		{
			for(int i=0; i<preLoadNames.Length; i++)
			{
				if (relyConst.RelyDic.ContainsKey (preLoadNames[i])) 
				{
					string[] array =  relyConst.RelyDic[preLoadNames[i]].Split(new char[] { ',' });
					for(int j=0;j<array.Length;j++)
					{
						ResData resData = InitResData(array[j],ResType.rely,true);
						resDatas.Add(resData);
					}
				}
				
				ResData depData = InitResData(preLoadNames[i],ResType.gameObject);
				resDatas.Add(depData);
			}
			
			StartLoadMore(resDatas,ModulePreLoadBack,action);
		}
		else
		{
			StartCoroutine(DelayedCallBack(action));
		}
	}

	/// <summary>
	/// Rely entries are released, and every other loaded entry gains one use, which a later
	/// UnLoadRes from RemoveLastPanel takes back.
	/// </summary>
	public void ModulePreLoadBack(List<string> loadNames)
	{
		foreach(string name in loadNames)
		{
			if(resDic.ContainsKey(name))
			{
				ResData data = GetResData(name);
				if(data.type == ResType.rely)
				{
					UnLoadRes(name);
				}
				else
				{
					resDic[name].useNum ++;
				}
			}
		}
	}

	/// <summary>
	/// With no action the coroutine ends without waiting.
	/// </summary>
	private IEnumerator DelayedCallBack(Action action)
	{
		if(action != null)
		{
			yield return waitForEndOfFrame;
			action();
		}
	}

	/// <summary>
	/// Keys are gathered first because a dictionary cannot be changed while it is enumerated.
	/// Bundles with a null res stay in the cache. Unload(true) also destroys assets loaded from
	/// them, and non-bundle entries are dropped without that step.
	/// </summary>
	public void ClearResDic()
	{
		List<string> keys = new List<string>();
		foreach(var res in resDic.Values)
		{
			if(notDestroyName.Contains (res.name)) 
			{
				continue;
			}
			else
			{
				if (res.isBundle) 
				{
					if(res.res != null)
					{
						AssetBundle ab = (AssetBundle)res.res;
						ab.Unload(true);
						keys.Add(res.key);
					}
				}
				else
				{
					keys.Add(res.key);
				}
			}
		}
		
		foreach(var key in keys)
		{
			resDic.Remove(key);
		}
		Resources.UnloadUnusedAssets();
        System.GC.Collect();
	}

	/// <summary>
	/// The suffix is added here because UnLoadRes is called without isGameObject.
	/// </summary>
	public void RemoveLastPanel(string[] preLoadNames)
	{
		if(preLoadNames != null && preLoadNames.Length>0)
		{
			for(int i=0; i<preLoadNames.Length; i++)
			{
				UnLoadRes(preLoadNames[i] + "_" + ResType.gameObject);
			}
		}
		otherDic.Clear();
		ClearAllPng();
	}

	/// <summary>
	/// Drains pngNames from the front, releasing each cached key once.
	/// </summary>
	private void ClearAllPng()
	{
		while(pngNames.Count > 0)
		{
			if(IsResDicContainsKey(pngNames[0]))
			{
				UnLoadRes(pngNames[0]);
			}
			pngNames.RemoveAt(0);
		}
		Resources.UnloadUnusedAssets();
	}
	
	public GameObject GetGameObject(string name)
	{
		string key = name + "_" + ResType.gameObject;
		if(resDic.ContainsKey(key))
		{
			if(resDic[key].isBundle)
			{
				AssetBundle ab = (AssetBundle)resDic[key].res;
				return ab.mainAsset as GameObject;
			}
			else
			{
				return resDic[key].res as GameObject;
			}
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// GameObject requests use the suffixed key. On a miss the type picks the ResType: Texture2D
	/// gives png, AudioClip gives mp3, and anything else gives gameObject. The bundle is then
	/// loaded without yielding.
	/// </summary>
	public I GetResource<I>(string name) where I : Object
	{
		string key = name;
		if(typeof(I) == typeof(GameObject))
		{
			key = name + "_" + ResType.gameObject;
		}

		if(resDic.ContainsKey(key))
		{
			if(resDic[key].isBundle)
			{
				AssetBundle ab = (AssetBundle)resDic[key].res;
				return ab.mainAsset as I;
			}
			else
			{
				return resDic[key].res as I;
			}
		}
		else
		{
			ResType _type = ResType.gameObject;
			switch(typeof(I).ToString())
			{
			case "UnityEngine.Texture2D":
				_type = ResType.png;
				break;
			case "UnityEngine.AudioClip":
				_type = ResType.mp3;
				break;
			}
			return LoadBundleImmediate(name,_type) as I;
		}
	}

	/// <summary>
	/// Json entries are stored under the plain name; a res that is not a dictionary gives null.
	/// </summary>
	public Dictionary<string,object> GetJsonData(string name)
	{
		if(resDic.ContainsKey(name))
		{
			return resDic[name].res as Dictionary<string,object>;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Unloads every bundle with Unload(true), which also destroys assets loaded from them, before
	/// emptying the cache.
	/// </summary>
	private void OnDestroy()
	{
		foreach(ResData data in resDic.Values)
		{
			if(data.isBundle)
			{
				AssetBundle ab = (AssetBundle)data.res;
				ab.Unload(true);
			}
		}

		resDic.Clear();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// A loaded entry calls both callbacks at once, before returning; anything else starts a
	/// coroutine.
	/// </summary>
	public void StartLoadOne(ResData data,System.Action<string> act=null,Action finalAct=null)
	{
		if(data.state == 1)
		{
			if(act != null)
			{
				act(data.key);
			}
			if(finalAct != null)
			{
				finalAct();
			}
		}
		else
		{
			if (GameState.showLoadLog) 
			{
				Debug.Log (data.name + "<<<<<<<<<<ready load<<<<<<<<<");
			}
			StartCoroutine(loadOneResource(data,act,finalAct));
		}
	}

	public void StartLoadMore(List<ResData> datas,System.Action<List<string>> act=null,Action finalAct=null)
	{
		StartCoroutine(LoadMoreResource(datas,act,finalAct));
	}

	/// <summary>
	/// When a callback is given and another load of the same key is pending (state 0), this waits
	/// until that entry loads or is removed. It then calls back if the key is present, or loads the
	/// key itself.
	/// </summary>
	private IEnumerator loadOneResource(ResData data,System.Action<string> act=null,Action finalAct=null)
	{
		if(data.type == ResType.png && !pngNames.Contains(data.key))
		{
			pngNames.Add(data.key);
		}

		if(act!=null || finalAct!=null)
		{
			while(resDic.ContainsKey(data.key) && resDic[data.key].state == 0)
			{
				yield return waitForEndOfFrame;
			}
		}

		if(resDic.ContainsKey(data.key))
		{
			if(act != null)
			{
				act(data.key);
			}
			if(finalAct != null)
			{
				finalAct();
			}
		}
		else
		{
			// Registered before the download so concurrent requests see the pending entry and wait
			// instead of starting a second download.
			resDic[data.key] = data;
			data.www = new WWW(GetBundle.GetFileURI(data.path));
			yield return data.www;
			if(data.www.error!=null)
			{
				resDic.Remove(data.key);
				data.loadFail();
				// A failed load is retried until loadNum drops below zero, as in LoadMoreResource.
				if(data.loadNum >= 0)
				{
					StartCoroutine(loadOneResource(data,act,finalAct));
				}
				else
				{
					if(act != null)
					{
						act(data.key);
					}
					if(finalAct != null)
					{
						finalAct();
					}
				}
			}
			else
			{
				resDic[data.key] = data;
                data.LoadSucc();

				if(act != null)
				{
					act(data.key);
				}
				if(finalAct != null)
				{
					finalAct();
				}
			}
		}
	}

	/// <summary>
	/// The head of the list stays in place until it loads or its loadNum drops below zero, so
	/// failures are retried where they stand. Keys that end up failed are still passed to act,
	/// which is why Load2_Back checks for missing entries.
	/// </summary>
	private IEnumerator LoadMoreResource(List<ResData> datas,System.Action<List<string>> act=null,Action finalAct=null)
	{
		List<string> loadNames = new List<string>();
		while(datas.Count > 0)
		{
			ResData data = datas[0];
			
			if(data.type == ResType.png && !pngNames.Contains(data.key))
			{
				pngNames.Add(data.key);
			}

			if(!loadNames.Contains(data.key))
			{
				loadNames.Add(data.key);
			}

			// A key already present is waited on; if it vanishes meanwhile because that load
			// failed, this loop loads it below.
			if(resDic.ContainsKey(data.key))
			{
				while(resDic.ContainsKey(data.key) && resDic[data.key].state == 0)
				{
					yield return waitForEndOfFrame;
				}
				
				if(resDic.ContainsKey(data.key))
				{
					datas.RemoveAt(0);
				}
			}
			
			if(!resDic.ContainsKey(data.key))
			{
				resDic[data.key] = data;
				data.www = new WWW(GetBundle.GetFileURI(data.path));
				yield return data.www;
				if(data.www.error!=null)
				{
					resDic.Remove(data.key);
					data.loadFail();
					
					if(data.loadNum < 0)
					{
						datas.RemoveAt(0);
					}
				}
				else
				{
					try
					{
						// A download with no assetBundle counts as a failure and goes through the
						// same retry path.
						if(data.www.assetBundle != null)
						{
							resDic[data.key] = data;
                            data.LoadSucc();
                            datas.RemoveAt(0);
						}
						else
						{
							resDic.Remove(data.key);
							data.loadFail();

							if(data.loadNum < 0)
							{
								datas.RemoveAt(0);
							}
						}
					}
					catch (System.Exception ex)
					{
						Debug.LogError(ex.ToString());
						resDic.Remove(data.key);
						data.loadFail();

						if(data.loadNum < 0)
						{
							datas.RemoveAt(0);
						}
					}
				}
			}
		}

		if(act != null)
		{
			act(loadNames);
		}
		if(finalAct != null)
		{
			finalAct();
		}
	}

	/// <summary>
	/// Reads the bundle at once without yielding. Non-bundle entries keep only the main asset, with
	/// json parsed into a dictionary, and the bundle is unloaded with Unload(false), so the asset
	/// survives. The entry is cached as loaded (state 1).
	/// </summary>
	private object LoadBundleImmediate(string resourceName,ResType rt)
	{
		if (GameState.showLoadLog) 
		{
			Debug.LogError (resourceName + ">>>" + rt + " 准备同步加载，没有预加载！！！");
		}

		float befroeTime = Time.time;

		ResData data = InitResData(resourceName,rt);

		if(data.type == ResType.png && !pngNames.Contains(data.key))
		{
			pngNames.Add(data.key);
		}

        string path = GetBundle.GetFilePath(data.path);

        AssetBundle ab = new WWW("file://" + path).assetBundle;

		if (GameState.showLoadLog) 
		{
			Debug.Log(data.key + " ############# load use time :" + (Time.time-befroeTime));
		}

		if(data.isBundle)
		{
			data.res = ab;
		}
		else
		{
			if(data.type == ResType.json)
			{
				data.res = Spine.Json.Deserialize(new System.IO.StringReader((ab.mainAsset as TextAsset).text)) as Dictionary<string,object>;
			}
			else
			{
				data.res = ab.mainAsset;
			}

			ab.Unload(false);
		}

		data.state = 1;
		data.www = null;
		resDic[data.key] = data;
		return data.res;
	}

	/// <summary>
	/// type 0 means a game object and uses the suffixed key, 1 json, 2 png, 4 mp3; any other value
	/// loads as a game object.
	/// </summary>
	public object GetResource(string resourceName,int type)
	{
		if(IsResDicContainsKey(resourceName,type==0))
		{
			return GetResData(resourceName,type==0).res;
		}
		else
		{
			ResType rt = ResType.gameObject;
			switch(type)
			{
			case 2:
				rt = ResType.png;
				break;
			case 1:
				rt = ResType.json;
				break;
			case 4:
				rt = ResType.mp3;
				break;
			}

			return LoadBundleImmediate(resourceName,rt);
		}
	}
}

/// <summary>
/// Pairs a ResData with a per-key callback and a final callback, the same shapes StartLoadOne
/// takes.
/// </summary>
internal class LoadOneInfo
{
	public ResData data;
	public System.Action<string> act;
	public Action finalAct;
}
