/*
 * Carries one supporter's id, piece count, unlock flag and status as a protobuf-net message with
 * tags 1 to 4.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserSupporter
	{
		public ProtoUserSupporter()
		{
		}

		[ProtoMember(1)]
		public int supporterId
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public int pieceCount
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public bool unlocked
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public ProtoGirlStatus status
		{
			get;
			set;
		}
	}
}
