/*
 * How a session write treats the stored session; tests use CreateNew and UpdateExisting.
 */
namespace Multiplayer
{
    public enum MultiplayerSessionWriteMode
    {
        CreateNew,
        UpdateExisting,
        UpdateOrCreateNew,
        SynchronizedUpdate
    }
}
