/*
 * Session visibility levels; Unknown is 0, so a default value reads as Unknown.
 */
namespace Multiplayer
{
    public enum MultiplayerSessionVisibility
    {
        Unknown,
        Any,
        PrivateSession,
        Visible,
        Full,
        Open
    }
}
