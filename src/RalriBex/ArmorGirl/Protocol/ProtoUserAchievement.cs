/*
 * Carries one achievement's type, status, progress count and achievement id as a protobuf-net
 * message keyed by tags 1 to 4.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserAchievement
	{
		public ProtoUserAchievement()
		{
		}

		[ProtoMember(1)]
		public int typeId
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public ProtoUserAchievementStatus status
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int count
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public int achiId
		{
			get;
			set;
		}
	}
}
