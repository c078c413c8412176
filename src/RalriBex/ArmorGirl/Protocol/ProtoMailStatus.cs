using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Whether a mail has been read.
	/// </summary>
	[ProtoContract()]
	public enum ProtoMailStatus
	{
		Unread = 0,
		Readed = 1
	}
}
