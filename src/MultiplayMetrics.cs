/*
 * Metrics a host can be selected by; Unknown takes 0.
 */
namespace Multiplayer
{
    public enum MultiplayMetrics
    {
        Unknown,
        BandwidthUp,
        BandwidthDown,
        Bandwidth,
        Latency
    }
}
