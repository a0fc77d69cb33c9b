/*
 * Whether a ticket's session is kept; tests pass Always and Never.
 */
namespace Multiplayer
{
    public enum PreserveSessionMode
    {
        Unknown,
        Always,
        Never
    }
}
