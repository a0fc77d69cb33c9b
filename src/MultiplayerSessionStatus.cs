/*
 * Session states; Unknown is 0, so a default value reads as Unknown.
 */
namespace Multiplayer
{
    public enum MultiplayerSessionStatus
    {
        Unknown,
        Active,
        Inactive,
        Reserved
    }
}
