/*
 * Flag set of socket roles; Initiate | Accept combines to 3.
 */
namespace Multiplayer
{
    [System.Flags]
    public enum SecureDeviceSocketUsage
    {
        None = 0,
        Initiate = 1,
        Accept = 2
    }
}
