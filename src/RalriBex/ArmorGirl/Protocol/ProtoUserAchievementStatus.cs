using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Achievement progress in rising order, which AchieveMono sorts by.
	/// </summary>
	[ProtoContract()]
	public enum ProtoUserAchievementStatus
	{
		Uncompleted = 0,
		Completed = 1,
		RewardGetted = 2
	}
}
