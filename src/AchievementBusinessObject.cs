/*
 * Keeps the player's achievements and daily quest state and tells listeners on the command channel
 * when either changes. Achievements are stored by achiId. The Init methods fill the state with no
 * notifications. The Refresh methods apply server updates and then send the named notifications
 * through the channel. ClearBusinessObject empties everything for reuse.
 */
using System;
using System.Collections.Generic;

using RalriBex.ArmorGirl.Protocol;

public class AchievementBusinessObject : BaseBusinessObject
{
	CommandChannel _channel;
	
	Dictionary<int, ProtoUserAchievement> _achievementList;
	List<ProtoQuestData> _questList;
	List<int> _rrList;
	int _qscore;

	public AchievementBusinessObject(CommandChannel channel)
	{
		_channel = channel;
		
		_achievementList = new Dictionary<int, ProtoUserAchievement>();
		_questList = new List<ProtoQuestData>();
		_rrList = new List<int>();
		_qscore = 0;
	}

	public void AddAchieveToList(ProtoUserAchievement data)
	{
		// Indexer assignment, so a repeated achiId overwrites the earlier entry instead of
		// throwing.
		_achievementList[data.achiId] = data;
	}

	public Dictionary<int, ProtoUserAchievement> achievementList
	{
		get { return _achievementList; }
	}

	public void InitBusinessObject(List<ProtoUserAchievement> data)
	{
		foreach (ProtoUserAchievement item in data)
		{
			AddAchieveToList(item);
		}
	}

	/// <summary>
	/// Replaces or deletes an entry matched by type. The sign of typeId selects the action: stored
	/// typeId 5 with incoming 5 swaps in the new data, and incoming -5 only removes. If no stored
	/// entry has that type, nothing is added.
	/// </summary>
	public void RefreshAchievementItem(ProtoUserAchievement data)
	{
		foreach (KeyValuePair<int, ProtoUserAchievement> item in _achievementList)
		{
			if (item.Value.typeId == Math.Abs(data.typeId))
			{
				_achievementList.Remove(item.Key);
				if (data.typeId > 0)
				{
					AddAchieveToList(data);
				}
				// Leaving the loop right after Remove stops enumeration from continuing over a
				// dictionary that has just changed, which would throw.
				break;
			}
		}
	}

	public void RefreshBusinessObject(List<ProtoUserAchievement> data)
	{
		foreach (ProtoUserAchievement item in data)
		{
			RefreshAchievementItem(item);
		}

		_channel.Notify("achievement_notity"); // 成就
		_channel.Notify("refresh_achieve_items");
		_channel.Notify("refresh_inachieve_mono");
	}

	public List<ProtoQuestData> questList
	{
		get { return _questList; }
	}

	public List<int> rrList
	{
		get { return _rrList; }
	}

	public int qScore
	{
		get { return _qscore; }
	}

	// 任务
	public void InitQuestsObject(ProtoUserQuests data)
	{
		// These fields point at the same list objects as data, so ClearBusinessObject later
		// empties those lists in place.
		_questList = data.Quests;
		_rrList = data.ReceivedRewardList;
		_qscore = data.Scores;
	}

	public void RefreshQuestsObject(ProtoUserQuests data)
	{
		_questList = data.Quests;
		_rrList = data.ReceivedRewardList;
		_qscore = data.Scores;

		_channel.Notify("achievement_notity"); // 成就
		_channel.Notify("refresh_questbar"); // 更新首页的每日任务条
		_channel.Notify("refresh_quest_items");
	}

	public override void ClearBusinessObject()
	{
		_achievementList.Clear();
		_questList.Clear();
		_rrList.Clear();
		_qscore = 0;
	}
}
