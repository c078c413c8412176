using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// The girls' rooms as the last reply that carried them gave them.
/// </summary>
public class RoomInfo
{
    public static ProtoRoomInfo PROTOROOMINFO;
}
