using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Server side state of one development. A negative Id asks the client to delete that entry.
	/// </summary>
	[ProtoContract()]
	[Serializable()]
	public class ProtoDevData
	{
		public ProtoDevData()
		{
		}

		[ProtoMember(1)]
		public int Id
		{
			get;
			set;
		}
	}
}
