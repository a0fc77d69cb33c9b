/*
 * The latency and bandwidth figures a quality-of-service measurement can report, each as an
 * average, a minimum or a maximum.
 */
namespace Multiplayer
{
    public enum QualityOfServiceMetric
    {
        AverageLatencyInMilliseconds,
        MinLatencyInMilliseconds,
        MaxLatencyInMilliseconds,
        AverageOutboundBitsPerSecond,
        MinOutboundBitsPerSecond,
        MaxOutboundBitsPerSecond,
        AverageInboundBitsPerSecond,
        MinInboundBitsPerSecond,
        MaxInboundBitsPerSecond
    }
}
