/*
 * Session joinability settings, from None at 0 to Closed at 4.
 */
namespace Multiplayer
{
    public enum Joinability
    {
        None,
        JoinableByFriends,
        InviteOnly,
        DisableWhileGameInProgress,
        Closed
    }
}
