/*
 * Ticket states; a TicketStatus left unset is 0, which reads as Unknown.
 */
namespace Multiplayer
{
    public enum TicketStatus
    {
        Unknown,
        Expired,
        Searching,
        Found,
        Canceled
    }
}
