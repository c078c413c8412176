using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Room duty of a girl: free, on duty, or duty finished with the award not yet taken.
	/// </summary>
	[ProtoContract()]
	public enum ProtoDutyStatus
	{
		Free = 0,
		OnDuty = 1,
		Finish = 2
	}
}
