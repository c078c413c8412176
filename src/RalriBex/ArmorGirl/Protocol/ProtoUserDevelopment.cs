/*
 * Carries a development id, a count and an int timestamp as a protobuf-net message with tags 1 to
 * 3.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserDevelopment
	{
		public ProtoUserDevelopment()
		{
		}

		[ProtoMember(1)]
		public int deveID
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public int deveCount
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int deveTimestamp
		{
			get;
			set;
		}
	}
}
