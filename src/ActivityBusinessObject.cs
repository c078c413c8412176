/*
 * Caches server activities by id and decides whether an activity can be entered.
 * RefreshBusinessObject rebuilds the cache from a full server list and then sends
 * "activity_notify". IsOpen combines the cached open flag, configuration data, the user's level
 * and a per-activity usage count. It gets the configuration, level and count through channel
 * commands. The class also exposes ranking and store lists for other code to fill.
 */
using System;
using System.Collections.Generic;

using RalriBex.ArmorGirl.Protocol;

public class ActivityBusinessObject : BaseBusinessObject
{
	CommandChannel _channel;

	Dictionary<int, ProtoServerActivity> _activityList;

	public List<ProtoLimitedStoresItem> LimitedStoresItems;
	public List<ProtoIntegralStoresItem> IntegralStoresItems;
	public Dictionary<ProtoActivitys, long> ActivitysTicks;

	public List<ProtoRanking> rankinglist;
	public List<int> openranklist;
	int _rankingindex;

	public ActivityBusinessObject(CommandChannel channel)
	{
		this._channel = channel;

		_activityList = new Dictionary<int, ProtoServerActivity>();
		rankinglist = new List<ProtoRanking>();
		openranklist = new List<int>();
	}

	public void AddActivityToList(ProtoServerActivity activityData)
	{
		_activityList[activityData.id] = activityData;
	}

	public ProtoServerActivity GetActivityByID(int id)
	{
		if (_activityList.ContainsKey(id))
		{
			return _activityList[id];
		}

		return null;
	}

	public List<int> GetActivityIDs()
	{
		// Returns a copy of the keys, so callers can change the list without touching the cache.
		return new List<int>(_activityList.Keys);
	}

	/// <summary>
	/// A positive id inserts or replaces the entry, a negative id removes the entry with the
	/// matching positive id, and id 0 is ignored.
	/// </summary>
	public void RefreshActivityList(ProtoServerActivity activity)
	{
		int id = activity.id;
		if (id > 0)
		{
			if (_activityList.ContainsKey(id))
			{
				_activityList.Remove(id);
			}
			AddActivityToList(activity);
		}
		else if (id < 0)
		{
			if (_activityList.ContainsKey(Math.Abs(id)))
			{
				_activityList.Remove(Math.Abs(id));
			}
		}
	}
	
	public void InitBusinessObject(List<ProtoServerActivity> activitys)
	{
		int count = activitys.Count;
		for (int i = 0; i < count; i++)
		{
			ProtoServerActivity temp = activitys[i];
			AddActivityToList(temp);
		}
	}
	
	public void RefreshBusinessObject(List<ProtoServerActivity> activitys)
	{
		// The cache is cleared first, so a negative id only undoes an entry added earlier in the
		// same batch: [3, -3] leaves nothing, while [-3, 3] keeps 3.
		_activityList.Clear();
		int count = activitys.Count;
		for (int i = 0; i < count; i++)
		{
			ProtoServerActivity temp = activitys[i];
			RefreshActivityList(temp);
		}

		_channel.Notify("activity_notify");
	}


	public bool IsOpen(int id)
	{
		ProtoServerActivity serverActivity = this.GetActivityByID(id);
		if (serverActivity == null)
		{
			return false;
		}
		
		// 开启条件
		ActivityData systemData = _channel.PostCommand("getSystemData", 0, id) as ActivityData;
		GameUserBusinessObject gameUserBusinessObject = _channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
		CountListBusinessObject countListBusinessObject = _channel.PostCommand("getBusiness", "countList") as CountListBusinessObject;
		// The activity id is also the key for its usage counter, and a missing counter counts as
		// zero uses.
		ProtoUserCount countdata = countListBusinessObject.GetCountByID(id);
		int meter = 0;
		if(countdata != null)
			meter = countdata.num;
		// A meter of 0 means there is no cap. Otherwise, reaching the cap closes the activity:
		// with meter 3 and 3 recorded uses, the result is false.
		if (systemData.meter != 0 && meter >= systemData.meter)
		{
			return false;
		}

		// Reached only when the activity is cached and under its cap. The server's open flag and
		// the configured minimum level must both pass.
		return serverActivity.open && (gameUserBusinessObject.gameUserProto.level >= systemData.limitLevel);
	}
	

	public int RankingIndex
	{
		get { return this._rankingindex;}
		set{ this._rankingindex =value;}
	}

	public override void ClearBusinessObject()
	{
		_activityList.Clear();
		rankinglist.Clear();
		openranklist.Clear();
	}
}
