/*
 * Flags for the parts of a session that a change covers. Each value except None is a single bit,
 * so kinds combine by OR; for example, MemberListChange | CustomPropertyChange is 144. Everything
 * is bit 1, not all bits combined.
 */
namespace UnityPlugin
{
    [System.Flags]
    public enum MultiplayerSessionChangeTypes
    {
        None = 0,
        Everything = 1,
        HostDeviceTokenChange = 2,
        InitializationStateChange = 4,
        MatchmakingStatusChange = 8,
        MemberListChange = 16,
        MemberStatusChange = 32,
        SessionJoinabilityChange = 64,
        CustomPropertyChange = 128,
        MemberCustomPropertyChange = 256
    }
}
