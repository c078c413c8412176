/*
 * Carries three combat stats, attack, defence and hp, as a protobuf-net message that
 * ProtoUserFriend embeds as a nested message.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserCore
	{
		public ProtoUserCore()
		{
		}

		[ProtoMember(1)]
		public int attack
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public int defence
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int hp
		{
			get;
			set;
		}
	}
}
