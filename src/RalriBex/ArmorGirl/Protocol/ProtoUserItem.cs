/*
 * Carries one item's id, stack size, enhancement level and experience, and rank for protobuf-net.
 * ProtoUserGirl nests it for each equipment slot.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserItem
	{
		public ProtoUserItem()
		{
		}

		[ProtoMember(1)]
		public int itemID
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public int stackNum
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int strongLevel
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public int strongExperience
		{
			get;
			set;
		}

		[ProtoMember(5)]
		public int Rank
		{
			get;
			set;
		}
	}
}
