/*
 * Wraps a single head icon id as a one-field protobuf-net message under tag 1.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserHeadIcon
	{
		public ProtoUserHeadIcon()
		{
		}

		[ProtoMember(1)]
		public int headId
		{
			get;
			set;
		}
	}
}
