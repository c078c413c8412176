/// <summary>
/// The friend-confirm module: MODULETYPE says which player it shows.
/// </summary>
public class FriendConfirmModule
{
    public static ShowFriendConfirmModuleType MODULETYPE;
}
