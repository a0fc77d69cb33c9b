/*
 * Kinds of host name; DomainName is 0 and Bluetooth is 3.
 */
namespace Multiplayer
{
    public enum HostNameType
    {
        DomainName,
        Ipv4,
        Ipv6,
        Bluetooth
    }
}
