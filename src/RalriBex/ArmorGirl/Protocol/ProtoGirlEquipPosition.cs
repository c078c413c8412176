using ProtoBuf;

namespace RalriBex.ArmorGirl.Protocol
{
	/// <summary>
	/// Equipment slot of a girl. MainWeapon is the first weapon slot under another name.
	/// </summary>
	[ProtoContract()]
	public enum ProtoGirlEquipPosition
	{
		Weapon1 = 1,
		MainWeapon = Weapon1,
		Weapon2 = 2,
		Outfit = 3,
		Addons = 4
	}
}
