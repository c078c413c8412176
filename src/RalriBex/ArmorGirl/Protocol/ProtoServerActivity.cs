/*
 * Reports one server activity's id, open flag, chapter, surplus time, ranking, score and fight
 * count as a protobuf-net message.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoServerActivity
	{
		[ProtoMember(1)]
		public int id { get; set; }

		/// <summary>
		/// A closed activity and a flag that was never sent both read back as false.
		/// </summary>
		[ProtoMember(2)]
		public bool open { get; set; }

		[ProtoMember(3)]
		public int ChapterID { get; set; }

		[ProtoMember(4)]
		public int SurplusTime { get; set; }

		[ProtoMember(5)]
		public int Ranking { get; set; }

		[ProtoMember(6)]
		public int Score { get; set; }

		[ProtoMember(7)]
		public int FightCount { get; set; }
	}
}
