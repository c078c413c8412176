using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Kind of a limited-store offer.
	/// The client names no value; the server's numbers pass through unchanged.
	/// </summary>
	[ProtoContract()]
	public enum LimitedStoresType
	{
	}
}
