/*
 * Describes one limited store entry with its type, stock, price and discount, carried by
 * protobuf-net.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoLimitedStoresItem
	{
		[ProtoMember(1)]
		public int Id { get; set; }

		[ProtoMember(2)]
		public int ItemId { get; set; }

		/// <summary>
		/// The enum travels as its underlying integer value.
		/// </summary>
		[ProtoMember(3)]
		public LimitedStoresType Type { get; set; }

		[ProtoMember(4)]
		public int Count { get; set; }

		[ProtoMember(5)]
		public int NumberRemaining { get; set; }

		[ProtoMember(6)]
		public int Price { get; set; }

		[ProtoMember(7)]
		public int Discount { get; set; }

		/// <summary>
		/// This property is computed and not serialized. Any NumberRemaining of 0 or below counts
		/// as sold out, so -1 gives true.
		/// </summary>
		public bool IsSlotOut
		{
			get
			{
				return this.NumberRemaining <= 0;
			}
		}
	}
}
