using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Task progress: not yet accepted, accepted, ready to hand in, done.
	/// </summary>
	[ProtoContract()]
	public enum ProtoTaskStatus
	{
		UnReceived = 0,
		Received = 1,
		Referable = 2,
		Completed = 3
	}
}
