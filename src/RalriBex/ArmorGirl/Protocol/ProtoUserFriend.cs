/*
 * Describes one friend entry for protobuf-net: identity, level, icon, status, VIP level, last
 * login and two daily flags. It also nests one ProtoUserGirl, one ProtoUserCore and a list of
 * further ProtoUserGirl messages.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserFriend
	{
		public ProtoUserFriend()
		{
			// protobuf-net runs this constructor before reading, so a message with no tag 12
			// entries still yields an empty list rather than null.
			this.Girls = new List<ProtoUserGirl>();
		}

		[ProtoMember(1)]
		public int friendID
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public string nickName
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int level
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public int headiconId
		{
			get;
			set;
		}

		[ProtoMember(5)]
		public ProtoFriendStatus status
		{
			get;
			set;
		}

		[ProtoMember(6)]
		public ProtoUserGirl girl
		{
			get;
			set;
		}

		[ProtoMember(7)]
		public ProtoUserCore core
		{
			get;
			set;
		}

		[ProtoMember(8)]
		public int VIPLevel
		{
			get;
			set;
		}

		[ProtoMember(9)]
		public DateTime LoginAt
		{
			get;
			set;
		}

		[ProtoMember(10)]
		public bool CanInteractToday
		{
			get;
			set;
		}

		[ProtoMember(11)]
		public bool IsFeedback
		{
			get;
			set;
		}

		[ProtoMember(12)]
		public List<ProtoUserGirl> Girls
		{
			get;
			set;
		}
	}
}
