using System;
using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Position of a role. The client reads none of its fields.
	/// </summary>
	[ProtoContract()]
	[Serializable()]
	public class RolePosition
	{
	}
}
