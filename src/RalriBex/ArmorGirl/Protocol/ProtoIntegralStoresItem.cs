/*
 * Describes one entry of a points-priced store, carried by protobuf-net.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoIntegralStoresItem
	{
		[ProtoMember(1)]
		public int Id { get; set; }

		[ProtoMember(2)]
		public string ItemInfo { get; set; }

		[ProtoMember(3)]
		public int NumberRemaining { get; set; }

		[ProtoMember(4)]
		public int Price { get; set; }

		[ProtoMember(5)]
		public int Count { get; set; }

		/// <summary>
		/// This property has no ProtoMember, so it is never serialized. It is true only when
		/// NumberRemaining is exactly 0, so a value of -1 gives false.
		/// </summary>
		public bool IsSlotOut
		{
			get
			{
				return 0 == this.NumberRemaining;
			}
		}
	}
}
