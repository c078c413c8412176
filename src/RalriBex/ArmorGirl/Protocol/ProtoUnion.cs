/*
 * Summarizes one union for protobuf-net: id, name, notice, level, experience, member count,
 * auto-agree flag, and level and battle-power entry limits.
 */
using System;
using ProtoBuf;
namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoUnion
	{
		[ProtoMember(1)]
		public String UnionId { get; set; }

		[ProtoMember(2)]
		public String Name { get; set; }

		[ProtoMember(3)]
		public String Notice { get; set; }

		[ProtoMember(4)]
		public int Level { get; set; }

		[ProtoMember(5)]
		public int Exp { get; set; }

		/// <summary>
		/// MemberCount at tag 6 has no counterpart in ProtoUnionInfo, and from here on the tags of
		/// the two types are offset by one.
		/// </summary>
		[ProtoMember(6)]
		public int MemberCount { get; set; }

		[ProtoMember(7)]
		public bool IsOpenAutoAgree { get; set; }

		[ProtoMember(8)]
		public int LevelLimit { get; set; }

		[ProtoMember(9)]
		public int BattlePowerLImit { get; set; }
	}
}
