/*
 * Holds one private message between two players, identified by numeric ids, with sender name, head
 * icon, time and text.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoPrivateLetter
	{
		[ProtoMember(1)]
		public int FromId { get; set; }

		[ProtoMember(2)]
		public int ToId { get; set; }

		[ProtoMember(3)]
		public string Name { get; set; }

		[ProtoMember(4)]
		public int HeadIcon { get; set; }
		
		/// <summary>
		/// Protobuf has no native DateTime type, so protobuf-net applies its own mapping, and both
		/// ends must agree on it.
		/// </summary>
		[ProtoMember(5)]
		public DateTime CreateAt { get; set; }

		[ProtoMember(6)]
		public string Content { get; set; }
	}
}
