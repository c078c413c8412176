/*
 * Holds the player's scene records keyed by sceneID, the drops from a cleared stage, and the
 * current maze state. Scene updates follow a sign rule: a positive ID inserts or replaces, and a
 * negative ID removes its absolute value. For the maze, the whole proto is stored, and the map
 * whose FloorId equals CurrentFloorId is picked out with its cell list.
 */
using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class SceneBusinessObject : BaseBusinessObject
{
	CommandChannel _channel;
	
	Dictionary<int, ProtoUserScene> _userSceneList;

	private List<List<string>> _clearDrops;

	public string worldtype = "normal";
	private ProtoUserMaze _protomaze;
	private ProtoMazeMap _protomazemap;
	private List<ProtoMazeMapCell> _protomazecelllist;	
	
	public SceneBusinessObject(CommandChannel channel) {
		_channel = channel;
		
		_userSceneList = new Dictionary<int, ProtoUserScene>();
		_clearDrops = new List<List<string>>();
		_protomazecelllist = new List<ProtoMazeMapCell>();
	}
	
	public void AddSceneToList(ProtoUserScene sceneData) {
		_userSceneList[sceneData.sceneID] = sceneData;
	}
	
	public ProtoUserScene GetSceneById(int sceneID)
	{
		if(_userSceneList.ContainsKey(sceneID))
		{
			return _userSceneList[sceneID];
		}
		return null;
	}
	
	public int scenesCount {
		get {
			return _userSceneList.Count;
		}
	}
	
	/// <summary>
	/// Example: sceneID -305 removes 305 if present; a sceneID of 0 changes nothing.
	/// </summary>
	public void RefreshScenesList(ProtoUserScene scene)
	{
		int id = scene.sceneID;
		if (id > 0)
		{
			if(_userSceneList.ContainsKey(id))
			{
				_userSceneList.Remove(id);
			}
			AddSceneToList(scene);
		}
		else
		{
			if(id < 0 && _userSceneList.ContainsKey(Math.Abs(id)))
			{
				_userSceneList.Remove(Math.Abs(id));
			}
		}
	}

	public List<List<string>> clearDrops{
		get{
			return _clearDrops;
		}
		set{
			_clearDrops = value;
		}
	}
	
	public void InitBusinessObject(List<ProtoUserScene> userSceneDatas)
	{
		int count = userSceneDatas.Count;
		for (int i = 0; i < count; i++)
		{
			ProtoUserScene userScene = userSceneDatas[i];
			AddSceneToList(userScene);
		}
	}
	
	public void RefreshBusinessObject(List<ProtoUserScene> userSceneDatas)
	{
		int count = userSceneDatas.Count;
		for (int i = 0; i < count; i++)
		{	
			ProtoUserScene userScene = userSceneDatas[i];	
			RefreshScenesList(userScene);
		}	
		// Sent once per batch, after all changes are applied.
		_channel.Notify("scenes_notify");
	}
	
	public List<int> GetSceneIDs()
	{
		List<int> list = new List<int>(_userSceneList.Keys);
		return list;
	}
	
	/// <summary>
	/// Resets the scene map, drops and cells; worldtype and the maze proto and map keep their
	/// values.
	/// </summary>
	public override void ClearBusinessObject() {
		_userSceneList.Clear();
		_clearDrops.Clear();
		_protomazecelllist.Clear();
	}

	//maze
	public ProtoUserMaze UserMazeProto
	{
		get {
			return _protomaze;
		} set {
			_protomaze = value;
		}
	}

	public ProtoMazeMap UserMazeMap
	{
		get {
			return _protomazemap;
		} set {
			_protomazemap = value;
		}
	}

	public List<ProtoMazeMapCell> ProtoMazeCellList
	{
		get {
			return _protomazecelllist;
		}
		set{
			_protomazecelllist = value;
		}
	}

	/// <summary>
	/// If no map matches CurrentFloorId, the previous map and cell list are kept, though _protomaze
	/// is still replaced.
	/// </summary>
	public void InitMazeObject(ProtoUserMaze usermazedata) {

		_protomaze = usermazedata;
		foreach (ProtoMazeMap map in usermazedata.Maps) {
			
			if(map.FloorId == usermazedata.CurrentFloorId)
			{
				_protomazemap = map;
				// Refers to the same list object as the map's Cells, so ClearBusinessObject
				// empties that list too.
				_protomazecelllist = _protomazemap.Cells;
				break;
			}
			
		}
	}
	
	/// <summary>
	/// Uses the same floor selection as InitMazeObject, then sends refresh_maze_activity and
	/// arrive_box_event in that order.
	/// </summary>
	public void RefreshMazeObject(ProtoUserMaze usermazedata){
		_protomaze = usermazedata;
		
		foreach (ProtoMazeMap map in usermazedata.Maps) {
			
			if(map.FloorId == usermazedata.CurrentFloorId)
			{
				_protomazemap = map;
				_protomazecelllist = _protomazemap.Cells;
				break;
			}
		}
		_channel.Notify("refresh_maze_activity");
		_channel.Notify("arrive_box_event");
	}


}
