/*
 * Shows one chapter's map. Assigning Data clears the old entries and loads the chapter's map
 * texture. The load callback, InitUI, sets the three backgrounds, creates one scene entry per
 * scene under moveBgContainer, positions the camera, sorts the entries and links neighbours with
 * stretched, rotated arrows. Entries and arrows are tracked in two lists so that Clear can destroy
 * them before the next chapter. SetChannel must run before the load finishes, since each entry is
 * given the channel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIStrikePanel : BaseMono
{
	private CommandChannel channel;
	private Transform dragTarget;
	public Vector3 posScreen;
	private ChapterVO _data;
	public Action<SceneVO> onItemClickEvt;
	private float s;
	public UI2DSprite _bg1;
	public UI2DSprite _bg2;
	public UI2DSprite _bg3;
	private Vector2 _mStart;
	private Vector2 _mEnd;
	private bool _isDrag;
	private List<UISceneItem> sceneList = new List<UISceneItem>();
	private string mapIconID;
	private List<GameObject> _arrawList = new List<GameObject>();
	public GameObject moveBgContainer;

	public ChapterVO Data
	{
		get{ return _data; }
		set
		{
			// Null clears the map but leaves the previous chapter in _data.
			if(value == null){
				Clear ();
				return;
			}
			_data = value;
			Clear ();
			mapIconID = _data.chapterData.mapIconID;
			ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(_data.chapterData.mapIconID,ResType.png),InitUI);
		}
	}

	public void Clear()
	{
		while(sceneList.Count>0){
			NGUITools.Destroy(sceneList[0].gameObject);
			sceneList.RemoveAt(0);
		}
		while (_arrawList.Count > 0) {
			NGUITools.Destroy(_arrawList[0].gameObject);
			_arrawList.RemoveAt(0);
		}
	}

	public void InitUI(string resName)
	{
		// Load callbacks for a different map are ignored, so only the texture for the chapter set
		// last builds the map.
		if(!resName.Contains(mapIconID)){
			return;
		}
		Texture2D tex = ioo.resourceManager.GetResource<Texture2D>(resName);

		// One sprite, cut from a fixed region of the texture, is shared by all three backgrounds.
		Sprite sprite = Sprite.Create(tex,new Rect(0,0,1024,782),new Vector2(0,-26));
		_bg1.sprite2D = sprite;
		_bg2.sprite2D = sprite;
		_bg3.sprite2D = sprite;
		// Chapter type 2 tints the backgrounds yellow; other types get white.
		if(_data.chapterData.type == 2){
			_bg1.color = Color.yellow;
			_bg2.color = Color.yellow;
			_bg3.color = Color.yellow;
		}else{
			_bg1.color = Color.white;
			_bg2.color = Color.white;
			_bg3.color = Color.white;
		}
		
		for (int i=0;i<_data.sceneList.Count;i++)
		{
			GameObject go = null;
			if(_data.sceneList[i].sceneData.sceneType == 2){//boss关卡
				go = AddChild(moveBgContainer,"UILevelItem_1");
			}
			else{
				go = AddChild(moveBgContainer,"UILevelItem_0");
			}
			
			UISceneItem item = go.GetComponent<UISceneItem>();
			item.SetChannel(channel);
			item.Data = _data.sceneList[i];
			item.gameStartTime = _data.gameStartTime;
			item.bossSceneTime = _data.bossSceneTime;
			item.OnItemClick = onItemClickEvt;
			sceneList.Add(item);
		}

		UpdateBgPosition();	
		
		// Entries are sorted by sceneType, then by id, before the arrows are placed.
		sceneList.Sort(CompareScene);

		//设置箭头
		int count = _data.sceneList.Count;
		// Chapter 1000 gets no arrows.
		if(_data.chapterID == 1000){
			return;
		}
		// The name switches once a next scene is new and never switches back, so every later arrow
		// also uses the second prefab.
		string arrawName = "carrowmv_end";
		for (int i = 0; i < count; i++) {
			// An arrow is placed from each entry to the next, unless the next one has sceneType 2.
			if((i < count-1) && (sceneList[i+1].Data.sceneData.sceneType != 2)){
				if(_data.sceneList[i+1].isNewScene){
					arrawName = "checkpoint_arrowMv";
				}
				GameObject arraw = AddChild(moveBgContainer,arrawName);
				Vector3 pos = sceneList[i].transform.localPosition;
				pos.y = pos.y-45;
				pos.z = pos.z+34;
				arraw.transform.localPosition = pos;
				Vector3 pos2 = sceneList[i+1].transform.localPosition;
				pos2.y = pos2.y-45;
				pos2.z = pos2.z+34;
				// Angle of the segment from the x axis. Subtracting 90 turns the arrow's up axis
				// toward the next entry, e.g. an entry straight above gives 90 and a z rotation of
				// 0.
				var rotation = Mathf.Atan2(pos2.y - pos.y, pos2.x - pos.x) * Mathf.Rad2Deg;
				Vector3 euler = arraw.transform.rotation.eulerAngles;
				euler.z = rotation - 90;
				arraw.transform.rotation = Quaternion.Euler(euler);

				float dis3 = (float)System.Math.Sqrt(87016);
				float dis4 = (float)System.Math.Sqrt((pos2.y - pos.y) * (pos2.y - pos.y) + (pos2.x - pos.x) * (pos2.x - pos.x));
				Vector3 newScale = arraw.transform.localScale;
				newScale.x = 1;
				// The y scale is the segment length over a fixed reference length, minus 0.1, so a
				// segment exactly that long gets 0.9.
				newScale.y = dis4 / dis3 - 0.1f;
				arraw.transform.localScale = newScale;
				_arrawList.Add (arraw);
			}
		}
	}

	void Awake()
	{
		UIDragObject drag = moveBgContainer.GetComponent<UIDragObject>();
		dragTarget = drag.target;
	}


	void UpdateBgPosition()
	{
		int count = _data.sceneList.Count;
		// The camera start follows positionY of the last scene in chapter order.
		float pos = _data.sceneList[count-1].sceneData.positionY;
		gameObject.GetComponentInChildren<CameraMoveCore>().StartPosition(pos);
	}

	public void SetChannel(CommandChannel _channel)
	{
		channel = _channel;
	}

	public int CompareScene(UISceneItem data1,UISceneItem data2)
	{
		if(data1.Data.sceneData.sceneType.CompareTo(data2.Data.sceneData.sceneType) != 0){
			return data1.Data.sceneData.sceneType.CompareTo(data2.Data.sceneData.sceneType);
		}
		if(data1.Data.sceneData.id.CompareTo(data2.Data.sceneData.id) != 0){
			return data1.Data.sceneData.id.CompareTo(data2.Data.sceneData.id);
		}
		
		// Equal entries return 1, never 0.
		return 1;
	}
}
