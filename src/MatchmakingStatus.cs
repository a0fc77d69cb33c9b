/*
 * Matchmaking states; Unknown takes 0, so None is 1, not 0.
 */
namespace Multiplayer
{
    public enum MatchmakingStatus
    {
        Unknown,
        None,
        Searching,
        Expired,
        Found,
        Canceled
    }
}
