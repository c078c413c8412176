using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// One battle drop, in a reply's drop list and in a request's. The client only stores them.
	/// </summary>
	[ProtoContract()]
	[Serializable()]
	public class ProtoDropItem
	{
	}
}
