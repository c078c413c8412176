/*
 * Carries a chapter id and three star-award values as a protobuf-net message. Each int is
 * varint-encoded, and a value of zero is left out of the output.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserChapter
	{
		public ProtoUserChapter()
		{
		}

		[ProtoMember(1)]
		public int chapterID
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public int starAwardGet1
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int starAwardGet2
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public int starAwardGet3
		{
			get;
			set;
		}
	}
}
