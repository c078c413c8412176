/*
 * Carries one mail for protobuf-net: a string id, title, content and reward text, the sender's id
 * and name, a status, a type and an int time.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserMail
	{
		public ProtoUserMail()
		{
		}

		[ProtoMember(1)]
		public string id
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public string title
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public string content
		{
			get;
			set;
		}

		/// <summary>
		/// Rewards is plain text on the wire, and this class does not interpret it.
		/// </summary>
		[ProtoMember(4)]
		public string rewards
		{
			get;
			set;
		}

		[ProtoMember(5)]
		public int fromUserId
		{
			get;
			set;
		}

		[ProtoMember(6)]
		public string fromUserName
		{
			get;
			set;
		}

		[ProtoMember(7)]
		public ProtoMailStatus status
		{
			get;
			set;
		}

		[ProtoMember(8)]
		public ProtoMailType type
		{
			get;
			set;
		}

		[ProtoMember(9)]
		public int time
		{
			get;
			set;
		}
	}
}
