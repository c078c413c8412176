using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Relation to another player. The zero value also marks a friend request still waiting.
	/// </summary>
	[ProtoContract()]
	public enum ProtoFriendStatus
	{
		FRIEND_NONE = 0,
		Friend = 1,
		Employ = 2
	}
}
