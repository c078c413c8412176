using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Kind of task: the main story line or a task given in a girl's room.
	/// </summary>
	[ProtoContract()]
	public enum ProtoEventTaskType
	{
		MainTask = 0,
		RoomTask = 1
	}
}
