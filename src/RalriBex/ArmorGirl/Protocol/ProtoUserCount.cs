/*
 * Pairs an id with a number as a two-field protobuf-net message under tags 1 and 2.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserCount
	{
		public ProtoUserCount()
		{
		}

		[ProtoMember(1)]
		public int id
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public int num
		{
			get;
			set;
		}
	}
}
