/*
 * Keeps the player's open tasks keyed by taskID and tracks which main task is current. The initial
 * load drops completed tasks and takes the highest main task ID. Refreshes apply per-task changes
 * and send tasks_notify after each one, plus chat_play_notify when the stage type is hall.
 */
using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

public class TaskBusinessObject : BaseBusinessObject
{
    public CommandChannel _channel;
	Dictionary<Int32, ProtoUserTask> _userTaskDic;

	int _mainTaskID;
	
	public TaskBusinessObject(CommandChannel channel) {
		_channel = channel;
		_userTaskDic = new Dictionary<int, ProtoUserTask>();
	}
	

	/// <summary>
	/// Returns null when no stored task has the current main task ID.
	/// </summary>
	public ProtoUserTask GetMainTask()
	{
		return GetTaskByID(_mainTaskID);
	}
	
	public ProtoUserTask GetTaskByID(Int32 taskID)
	{
		if (_userTaskDic.ContainsKey(taskID))
		{
			return _userTaskDic[taskID];
		}
		return null;
	}

	public List<ProtoUserTask> GetRoomTaskByGirlID(Int32 girlID)
	{
		List<ProtoUserTask> task_list = new List<ProtoUserTask>();
		foreach (ProtoUserTask task in _userTaskDic.Values) {
			if(task.girlId == girlID)
			{
				task_list.Add(task);
			}
		}
		return task_list;
	}

    /// <summary>
    /// Removes by ID regardless of task type; a missing ID is ignored, but tasks_notify is still
    /// sent.
    /// </summary>
    public void DeleteRoomTaskByTaskID(Int32 roomTaskID)
    {
        _userTaskDic.Remove(roomTaskID);
        _channel.Notify("tasks_notify");
    }

	public void InitBusinessObject(List<ProtoUserTask> tasks) {
		int count = tasks.Count;
		for (int i = 0; i < count; i++) {
			if(tasks[i].taskType == ProtoEventTaskType.MainTask){
				// _mainTaskID is not reset here, so it ends as the largest of its prior value and
				// every main task ID in the list, completed or not.
				if(_mainTaskID < tasks[i].taskID)
				{
					_mainTaskID = tasks[i].taskID;
				}
			}
			if(tasks[i].status != ProtoTaskStatus.Completed)
			{
				_userTaskDic[tasks[i].taskID] = tasks[i];
			}
		}
	}

	public void RefreshBusinessObject(List<ProtoUserTask> tasks) {
		int count = tasks.Count;
		for (int i = 0; i < count; i++) {
			Debug.LogWarning(tasks[i].status+"================="+tasks[i].taskID);
			// The stored key is always the absolute ID, and a negative ID removes that entry right
			// after storing it. Example: -42 stores and then removes key 42.
			int taskID = Math.Abs(tasks[i].taskID);
			_userTaskDic[taskID] = tasks[i];
			
			if(tasks[i].taskID < 0){
				_userTaskDic.Remove(taskID);
			}else if(tasks[i].taskType == ProtoEventTaskType.MainTask)
			{
				if(tasks[i].status == ProtoTaskStatus.Completed)
				{
					// Removes the completed task just stored; the main task ID is cleared only when
					// it is this task.
					_userTaskDic.Remove(taskID);
					if(_mainTaskID == taskID)
						_mainTaskID = 0;
				}else{
					// A main task that is not completed becomes current even when its ID is lower
					// than the present one.
					_mainTaskID = tasks[i].taskID;
				}
			}
			// Sent inside the loop, so a batch of n tasks produces n notifications.
			_channel.Notify("tasks_notify");

            if ((string)_channel.PostCommand("getStageType") == "hall")
            {
                _channel.Notify("chat_play_notify", TaskChatEvent.update);
            }
		}
	}

	/// <summary>
	/// Builds a new dictionary containing only RoomTask entries, keyed by taskID.
	/// </summary>
	public Dictionary<int, ProtoUserTask> GetRoomTaskList()
	{
		Dictionary<int, ProtoUserTask> roomtasklist = new Dictionary<int, ProtoUserTask>();
		foreach (ProtoUserTask task in _userTaskDic.Values) {

			if(task.taskType == ProtoEventTaskType.RoomTask)
			{
				roomtasklist.Add(task.taskID,task);
			}
		}
		return roomtasklist as Dictionary<int, ProtoUserTask>;
	}
	
	public override void ClearBusinessObject() {
		_mainTaskID = 0;
		_userTaskDic.Clear();
	}
}
