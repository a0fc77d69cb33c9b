/*
 * States a session member can be in; tests see Reserved and Active.
 */
namespace Multiplayer
{
    public enum MultiplayerSessionMemberStatus
    {
        Reserved,
        Inactive,
        Ready,
        Active
    }
}
