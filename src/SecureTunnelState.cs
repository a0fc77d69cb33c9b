/*
 * States of a secure tunnel, from Invalid at 0 through Deleted.
 */
namespace Multiplayer
{
    public enum SecureTunnelState
    {
        Invalid,
        CreatingOutbound,
        CreatingInbound,
        Ready,
        DeletingLocally,
        RemoteEndpointTerminated,
        Deleted
    }
}
