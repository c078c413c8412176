/// <summary>
/// Why the friend-confirm module opens: a searched player, or the player who assisted in battle.
/// </summary>
public enum ShowFriendConfirmModuleType
{
    SEARCHFRIEND,
    FIGHTASSISTANT,
}
