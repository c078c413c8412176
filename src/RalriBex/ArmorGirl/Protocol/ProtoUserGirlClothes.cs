/*
 * Wraps a single clothes id as a one-field protobuf-net message under tag 1.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserGirlClothes
	{
		public ProtoUserGirlClothes()
		{
		}

		[ProtoMember(1)]
		public int ID
		{
			get;
			set;
		}
	}
}
