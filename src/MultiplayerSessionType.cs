/*
 * Kinds of multiplayer session, lobby, game or match, with Unknown at 0.
 */
namespace Multiplayer
{
    public enum MultiplayerSessionType
    {
        Unknown,
        LobbySession,
        GameSession,
        MatchSession
    }
}
