/*
 * Levels of session requirement: None is 0, Exists 1, Bound 2.
 */
namespace Multiplayer
{
    public enum MultiplayerSessionRequirement
    {
        None,
        Exists,
        Bound
    }
}
