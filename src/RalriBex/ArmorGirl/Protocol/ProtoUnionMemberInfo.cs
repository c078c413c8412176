/*
 * Holds one union member's identity, level, contribution counters, coin balance, last login time
 * and position for protobuf-net. The ProtoMember numbers, not the property names, identify each
 * value on the wire.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUnionMemberInfo
	{
		public ProtoUnionMemberInfo()
		{
		}

		[ProtoMember(1)]
		public int UserId
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public int HeadId
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public string Name
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public int Level
		{
			get;
			set;
		}

		[ProtoMember(5)]
		public int UnionContribution
		{
			get;
			set;
		}

		[ProtoMember(6)]
		public int DailyUnionContribution
		{
			get;
			set;
		}

		[ProtoMember(7)]
		public int UnionCoin
		{
			get;
			set;
		}

		/// <summary>
		/// Protobuf has no built-in date type, so protobuf-net chooses how DateTime is encoded, and
		/// a peer must decode the same layout.
		/// </summary>
		[ProtoMember(8)]
		public DateTime LoginTime
		{
			get;
			set;
		}

		[ProtoMember(9)]
		public UnionPosition Position
		{
			get;
			set;
		}
	}
}
