/*
 * Instantiates UI panel prefabs by resource name and parents them under one of several named NGUI
 * layers. Start caches the layer objects, so it must run before any panel is created. CreatePanel
 * waits until the end of the frame, then builds the panel and hands it to the callback;
 * SyncCreatePanel builds it at once. Both return null instead of a second copy when a child of
 * that name already exists under the GUI camera parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class KeyValue
{
	public string key;
	public string value;

	public KeyValue(string key,string value)
	{
		this.key=key;
		this.value=value;
	}
}

public class PanelManager : MonoBehaviour
{
	static Queue<KeyValue> events = new Queue<KeyValue>();

	CommandChannel _channel;

	public void Start ()
	{
		GameObject _cam = GameObject.Find("UI Root/Camera");
		// Forces the UI camera to render only the layers in this fixed mask.
		if(_cam.GetComponent<Camera>().cullingMask != 32)
		{
			_cam.GetComponent<Camera>().cullingMask = 32;
		}
				
		uiLayer = GameObject.Find("UI Root/Camera/uiLayer").GetComponent<UIPanel>();
		alertLayer = GameObject.Find("UI Root/Camera/alertLayer").GetComponent<UIPanel>();
		messageLayer = GameObject.Find("UI Root/Camera/messageLayer").GetComponent<UIPanel>();
		effectLayer = GameObject.Find("UI Root/Camera/effectLayer").GetComponent<UIPanel>();
		rootLayer = GameObject.Find("UI Root/BgLayer/Camera");
	}

	Transform parent;
	UIPanel uiLayer;
	UIPanel alertLayer;
	UIPanel messageLayer;
	UIPanel effectLayer;
	GameObject rootLayer;
	/// <summary>
	/// Falls back to ioo.guiCamera lazily, since it may not be set when this component starts.
	/// </summary>
	Transform Parent { get {
		if (parent == null) {
			parent=ioo.guiCamera;
		}
		return parent;
	}}

	public GameObject GetGameObject(string name)
	{
		// Only names registered with a "prefab_" prefix are served: "FloatPanel" needs the key
		// "prefab_FloatPanel", and any other name gives null.
		if(ViewConst.dic.ContainsKey("prefab_"+name))
		{
			return ioo.resourceManager.GetResource<GameObject>(name);
		}
		
		return null;
	}
	
	string _createPanelName;
	LayerType _createPanelFlag;
	TimerUtil _timeOut;
	public void CreatePanel(string name,LayerType flag= LayerType.LAYER_UI,System.Action<GameObject> action=null)
	{
		StartCoroutine (DelayInit(name,flag,action));
	}
	/// <summary>
	/// Waiting for WaitForEndOfFrame creates the panel after the current frame's updates. The
	/// callback still runs when creation fails, and then it receives null.
	/// </summary>
	private IEnumerator DelayInit(string name,LayerType flag= LayerType.LAYER_UI,System.Action<GameObject> action=null)
	{
		yield return new WaitForEndOfFrame();
		if(action!=null)
			action(StartCreatePanel(name,flag));
		else
			StartCreatePanel(name,flag);
	}

	GameObject _panelPrefab; 
	public GameObject SyncCreatePanel(string name, LayerType flag= LayerType.LAYER_UI)
	{
		return StartCreatePanel(name, flag);
	}

	void GetParent()
	{
		if(_createPanelFlag==LayerType.LAYER_UI)
		{
			_panelPrefab.transform.parent=uiLayer.transform;//UI
			_timeOut.Destroy();
		}
		else if(_createPanelFlag==LayerType.LAYER_ALERT)
		{
			_panelPrefab.transform.parent=alertLayer.transform;//Alert
			_timeOut.Destroy();
		}
		else if(_createPanelFlag==LayerType.LAYER_MESSAGE)
		{
			_panelPrefab.transform.parent=messageLayer.transform;//Message
			_timeOut.Destroy();
		}
		else if(_createPanelFlag==LayerType.LAYER_EFFECT)
		{
			_panelPrefab.transform.parent=effectLayer.transform;//Effect
			_timeOut.Destroy();
		}
		else if(_createPanelFlag==LayerType.LAYER_ROOT)
		{
			_panelPrefab.transform.parent=rootLayer.transform;//Root
			_timeOut.Destroy();
		}
		else
		{
			TimerUtil.SetTimeout(GetParent,0.1f);
		}
	}

	GameObject StartCreatePanel(string name, LayerType flag)
	{
		// Refuses to create when a same-named child already sits under Parent or the resource is
		// not in the dictionary, so callers must handle null.
		if(null!=Parent.FindChild(name)||!ioo.resourceManager.IsResDicContainsKey(name,true))
		{
			Debug.Log(" prename is nulll........");
			return null;
		}
		GameObject _panelPrefab=Instantiate(ioo.resourceManager.GetResource<GameObject>(name)) as GameObject;
		// Naming the instance after its resource is what lets the duplicate check above find it
		// next time.
		_panelPrefab.name=name;
		GameTools.LanguageUILabel(_panelPrefab);
		if(flag==LayerType.LAYER_UI)
		{
			_panelPrefab.transform.parent=uiLayer.transform;//UI
		}
		else if(flag==LayerType.LAYER_ALERT)
		{
			_panelPrefab.transform.parent=alertLayer.transform;//Alert
		}
		else if(flag==LayerType.LAYER_MESSAGE)
		{
			_panelPrefab.transform.parent=messageLayer.transform;//Message
		}
		else if(flag==LayerType.LAYER_EFFECT)
		{
			_panelPrefab.transform.parent=effectLayer.transform;//Effect
		}
		else
		{
			// LAYER_ROOT and any other flag fall through to the GUI camera transform, not
			// rootLayer.
			_panelPrefab.transform.parent=Parent;//Root
		}
		
		// Assigning transform.parent keeps the world transform, so scale and position are reset to
		// put the panel at its layer's origin at native size.
		_panelPrefab.transform.localScale=Vector3.one;
		_panelPrefab.transform.localPosition=Vector3.zero;

		return _panelPrefab;
	}

	public void OnRequestResource(string type,AssetBundle bundle,string text=null)
	{
	}

	public void Init(CommandChannel channel)
	{
		_channel=channel;
	}
}
