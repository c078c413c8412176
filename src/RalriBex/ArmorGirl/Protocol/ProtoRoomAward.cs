/*
 * Carries a crystal amount and a coin amount as a protobuf-net message.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoRoomAward
	{
		[ProtoMember(1)]
		public int Crystal { get; set; }

		[ProtoMember(2)]
		public int Coin { get; set; }
	}
}
