/*
 * Pools GameObjects by type key. GetDisplay reuses a stored instance of that type or instantiates
 * a prefab fetched through the command channel. RetrieveDisplay stores an instance under its key,
 * deactivated and reparented to the pool. Init must run before either call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class DisplayPool : MonoBehaviour
{
	protected Dictionary<string, HashSet<GameObject>> _library;
	protected CommandChannel _channel;
	public void Init(CommandChannel channel)
	{
		_channel = channel;
		_library = new Dictionary<string, HashSet<GameObject>>();
	}

	/// <summary>
	/// HashSet has no order, so which stored instance is taken is not defined. Both reused and new
	/// instances are activated with unit scale.
	/// </summary>
	public GameObject GetDisplay(string type)
	{
		GameObject display = null;

		if (_library.ContainsKey(type))
		{
			HashSet<GameObject> displayList = _library[type];
			if (displayList.Count > 0)
			{
				display = displayList.First(); 
				displayList.Remove(display);

				OnInit(display);


				return display;
			}
		}

		display = CreateDisplay(type);
		if (display != null)
		{
			OnInit(display);
		}
		return display;
	}

	protected GameObject CreateDisplay(string type)
	{
		GameObject res = _channel.PostCommand("getOrLoadResource",type) as GameObject;
		if (res == null)
		{
			Debug.LogError("要初始化的预制物 "+type+" 为空!");
			return null;
		}
		GameObject display = Instantiate(res) as GameObject;
		display.transform.parent = this.transform;

		return display;
	}

	/// <summary>
	/// Without typeName the object's name is the key, and Unity names instantiated copies
	/// differently from their prefab, so passing the same type string keeps reuse working.
	/// </summary>
	public void RetrieveDisplay(GameObject display , string typeName = null)
	{
		string type = typeName != null?typeName:display.name;
		HashSet<GameObject> displayList=null;

		if (!_library.ContainsKey(type))
		{
			displayList = new HashSet<GameObject>();
			_library.Add(type, displayList);
		}
		else
		{
			displayList = _library[type];
		}

		OnRetrieve(display);
		displayList.Add(display);
	}

	protected void OnInit(GameObject display)
	{
		display.SetActive(true);
		display.transform.localScale = Vector3.one;
	}

	protected void OnRetrieve(GameObject display)
	{
		display.transform.parent = this.transform;
		display.SetActive(false);
	}

	/// <summary>
	/// Only empties the sets; the stored objects are children of the pool and are destroyed along
	/// with it.
	/// </summary>
	protected void OnDestroy()
	{
		foreach (HashSet<GameObject> value in _library.Values)
		{
			value.Clear();
		}
		_library.Clear();
		_library = null;
	}

	public void Destroy()
	{
		_channel = null;
	}
}
