using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Whether a girl rests or fights, as first or second girl of the team.
	/// </summary>
	[ProtoContract()]
	public enum ProtoGirlStatus
	{
		Normal = 0,
		Fighting = 1,
		SecondFighting = 2
	}
}
