/*
 * Causes of a measurement failure; Unknown is 0 and None is 1.
 */
namespace Multiplayer
{
    public enum MultiplayerMeasurementFailure
    {
        Unknown,
        None,
        Timeout,
        Latency,
        BandwidthUp,
        BandwidthDown,
        Group,
        Network,
        Episode
    }
}
