using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// The friend whose details the last reply carried, for the friend view.
/// </summary>
public class FriendInfo
{
    public static ProtoUserFriend RRIENDINFO;
}
