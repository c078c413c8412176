/*
 * Holds a union's detail view: the same id, name, notice, level, experience, auto-agree flag and
 * limits as ProtoUnion, plus chairman name and daily contribution, but without a member count.
 */
using System;
using ProtoBuf;
namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoUnionInfo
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
		/// From tag 6 on, the numbers differ from ProtoUnion's. Here 6 is the auto-agree flag and 9
		/// is the chairman name, so mapping between the two types must go by property, not by tag.
		/// </summary>
		[ProtoMember(6)]
		public bool IsAutoAgree { get; set; }

		[ProtoMember(7)]
		public int LevelLimit { get; set; }

		[ProtoMember(8)]
		public int BattlePowerLImit { get; set; }

		[ProtoMember(9)]
		public String ChairManName { get; set; }

		[ProtoMember(10)]
		public int DailyContribution { get; set; }
	}
}
