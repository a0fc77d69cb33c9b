/*
 * States of a tournament registration; an unset value, 0, reads as Unknown.
 */
namespace Multiplayer
{
    public enum TournamentRegistrationState
    {
        Unknown,
        Pending,
        Withdrawn,
        Rejected,
        Registered,
        Completed
    }
}
