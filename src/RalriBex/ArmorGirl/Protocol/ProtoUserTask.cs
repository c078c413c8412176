/*
 * Carries one task's id, status, progress count, int timestamp, event task type and related girl
 * id as a protobuf-net message with tags 1 to 6.
 */
using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	[ProtoContract()]
	[Serializable()]
	public class ProtoUserTask
	{
		public ProtoUserTask()
		{
		}

		[ProtoMember(1)]
		public int taskID
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public ProtoTaskStatus status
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
		public int timestamp
		{
			get;
			set;
		}

		[ProtoMember(5)]
		public ProtoEventTaskType taskType
		{
			get;
			set;
		}

		[ProtoMember(6)]
		public int girlId
		{
			get;
			set;
		}
	}
}
