/*
 * One layer of a scene: decode reads its width, speed and tile list, building a SceneTexData for
 * each tile. SceneEditorData sets the layer's name after decoding.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class SceneLayerData
{
	public List<SceneTexData> sceneTileDatas=new List<SceneTexData>();

	private float _width;

	private float _speed;

	private string _sceneLayerName;

	public SceneLayerData()
	{
		
	}

	public void decode(Dictionary<string, object> srcData)
	{
		// The "_width" and "v" keys are required. Width is returned divided by 100, while Speed is
		// returned raw.
		_width = (float)srcData["_width"];
		_speed = (float)srcData["v"];


	
		SceneTexData std;

		List<object>dataObj=(List<object>)srcData["dataObj"];
		
		for (var i = 0; i < dataObj.Count; i++)
		{
			std = new SceneTexData();
			std.decode((Dictionary<string, object>)dataObj[i]);
			sceneTileDatas.Add(std);
		}

	}

	//---------get/set-----------------------

	public float Width {
		get { return _width / 100f; }
	}

	public float Speed {
		get { return _speed; }
	}

	public string SceneLayerName {
		get { return _sceneLayerName; }
		set { _sceneLayerName = value; }
	}

	/// <summary>
	/// Empties only the tile list; names already added to SceneEditorData.sceneTexNameList stay
	/// there.
	/// </summary>
	public void Clear()
	{
		sceneTileDatas.Clear();
	}

}
