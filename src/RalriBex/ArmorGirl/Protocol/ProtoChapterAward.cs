using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Which star award of a chapter a request claims.
	/// The client names no value; the server's numbers pass through unchanged.
	/// </summary>
	[ProtoContract()]
	public enum ProtoChapterAward
	{
	}
}
