/*
 * Transport for a secure device connection: Udp is 0, Tcp is 1.
 */
namespace Multiplayer
{
    public enum SecureIpProtocol
    {
        Udp,
        Tcp
    }
}
