/*
 * Kinds of session restriction; Unknown is 0, so a default value reads as Unknown.
 */
namespace Multiplayer
{
    public enum MultiplayerSessionRestriction
    {
        Unknown,
        None,
        Local,
        Followed
    }
}
