/*
 * Pairs a clothing id with its remaining seconds for protobuf-net transport.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoSellingClothes
	{
		[ProtoMember(1)]
		public int ID { get; set; }

		[ProtoMember(2)]
		public int RemainSec { get; set; }
	}
}
