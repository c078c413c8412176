/*
 * One placed texture tile within a layer: decode reads its texture name, position and skew, and
 * appends the name to the shared SceneEditorData.sceneTexNameList.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class SceneTexData
{
	private string _childrenTexName;
	private float _x;
	private float _y;
	private float _skewX;
	private float _skewY;

	public SceneTexData()
	{

	}

	public void decode(Dictionary<string, object> srcData)
	{
		_childrenTexName = (string)srcData["childrenTex"];

        // The name is added before the coordinates are read, so it stays in the shared list even
        // if a later key is missing.
        SceneEditorData.sceneTexNameList.Add(_childrenTexName);

		_x = (float)srcData["_x"];
		_y = (float)srcData["_y"];
		_skewX=(float)srcData["_skewX"];
		_skewY=(float)srcData["_skewY"];
	}
	

	//--------------------------------------
	public float X {
		// X and Y are divided by 100 but, unlike other vertical values, Y is not negated; the skew
		// values have no getter.
		get { return _x / 100f; }
	}

	public float Y {
		get { return _y / 100f; }
	}



	public string ChildrenTexName {
		get { return _childrenTexName; }
	}

}
