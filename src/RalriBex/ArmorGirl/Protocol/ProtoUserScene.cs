/*
 * Carries one scene's id, star mark, fight count and time, plus stage and isDead under tags 301
 * and 302, as a protobuf-net message.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserScene
	{
		public ProtoUserScene()
		{
		}

		[ProtoMember(1)]
		public int sceneID
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public int starMark
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public int fightCount
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public int fightTime
		{
			get;
			set;
		}

		[ProtoMember(301)]
		public int stage
		{
			get;
			set;
		}

		[ProtoMember(302)]
		public int isDead
		{
			get;
			set;
		}
	}
}
