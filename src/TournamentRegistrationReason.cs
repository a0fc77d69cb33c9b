/*
 * Reasons a tournament registration can carry; the default value 0 is Unknown.
 */
namespace Multiplayer
{
    public enum TournamentRegistrationReason
    {
        Unknown,
        RegistrationClosed,
        MemberAlreadyRegistered,
        TournamentFull,
        TeamEliminated,
        TournamentCompleted
    }
}
