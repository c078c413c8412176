using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Ids of the daily counters kept in the count list (ProtoUserCount.id).
	/// </summary>
	[ProtoContract()]
	public enum ProtoCountType
	{
		ReviveCount = 903
	}
}
