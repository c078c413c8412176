/*
 * Holds one leaderboard row, with rank, girl id, name and four generic string properties, encoded
 * by protobuf-net.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[Serializable, ProtoContract]
	public class ProtoRanking
	{
		[ProtoMember(1)]
		public int Rank { get; set; }

		[ProtoMember(2)]
		public int GirlId { get; set; }

		[ProtoMember(3)]
		public string Name { get; set; }

		/// <summary>
		/// Prop1 to Prop4 are plain strings, so this type fixes neither their meaning nor their
		/// format.
		/// </summary>
		[ProtoMember(4)]
		public string Prop1 { get; set; }

		[ProtoMember(5)]
		public string Prop2 { get; set; }

		[ProtoMember(6)]
		public string Prop3 { get; set; }

		[ProtoMember(7)]
		public string Prop4 { get; set; }
	}
}
