/*
 * Carries three integer counters for a room as a protobuf-net message: interaction count, surplus
 * time and remaining duty time.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoRoomInfo
	{
		[ProtoMember(1)]                                                    // int
		public int InteractNum { get; set; }

		[ProtoMember(2)]                                                    // int
		public int SurplusTime { get; set; }

		[ProtoMember(3)]                                                    // int
		public int RemainDutyTime { get; set; }
	}
}
