/*
 * Carries quest progress for protobuf-net: a score, a list of received reward ids, and per-quest
 * entries that each hold an id, a finished flag and a count.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoQuestData
	{
		public ProtoQuestData()
		{
		}

		[ProtoMember(1)]
		public int Id
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public bool IsFinished
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int Count
		{
			get;
			set;
		}
	}
	
	
	
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserQuests
	{
		public ProtoUserQuests()
		{
			ReceivedRewardList = new List<int>();
			Quests = new List<ProtoQuestData>();
		}

		[ProtoMember(1)]
		public int Scores
		{
			get;
			set;
		}

		/// <summary>
		/// protobuf-net writes one tag-2 entry per element because this member is not marked
		/// packed, and an empty list writes nothing.
		/// </summary>
		[ProtoMember(2)]
		public List<int> ReceivedRewardList { get; set; }

		[ProtoMember(3)]
		public List<ProtoQuestData> Quests { get; set; }
	}
}
