using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Activity kind, the key of the per-activity tick counts.
	/// The client names no value; the server's numbers pass through unchanged.
	/// </summary>
	[ProtoContract()]
	public enum ProtoActivitys
	{
	}
}
