/*
 * Flag set; InitiateFromThisDevice | AcceptFromOtherDevices gives 3, both directions at once.
 */
namespace Multiplayer
{
    [System.Flags]
    public enum SecureDeviceAssociationUsage
    {
        Default = 0,
        InitiateFromThisDevice = 1,
        AcceptFromOtherDevices = 2
    }
}
