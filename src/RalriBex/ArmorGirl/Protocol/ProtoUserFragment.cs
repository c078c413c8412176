/*
 * Carries a fragment's item id and stack size as a two-field protobuf-net message.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserFragment
	{
		public ProtoUserFragment()
		{
		}

		[ProtoMember(1)]
		public int itemID
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public int stackNum
		{
			get;
			set;
		}
	}
}
