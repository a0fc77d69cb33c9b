/*
 * Outcomes of a session write, read through WriteSessionResult.Status.
 */
namespace Multiplayer
{
    public enum WriteSessionStatus
    {
        Unknown,
        AccessDenied,
        Created,
        Conflict,
        HandleNotFound,
        OutOfSync,
        SessionDeleted,
        Updated
    }
}
