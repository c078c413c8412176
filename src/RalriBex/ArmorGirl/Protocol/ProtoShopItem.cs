/*
 * Describes one shop entry with item info, bought flag, price and info type. Tag 3 is unused, so
 * data under it is skipped.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoShopItem
	{
		[ProtoMember(1)]
		public int Id { get; set; }

		[ProtoMember(2)]
		public string iteminfo { get; set; }

		[ProtoMember(4)]
		public bool isBought { get; set; }

		[ProtoMember(5)]
		public int price { get; set; }

		[ProtoMember(6)]
		public int infotype { get; set; }
	}
}
