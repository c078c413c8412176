using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Rank in a union. Members are listed in ascending order, so the chairman comes first.
	/// </summary>
	[ProtoContract()]
	public enum UnionPosition
	{
		ChairMan = 0,
		Management = 1,
		Member = 2
	}
}
