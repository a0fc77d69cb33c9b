/*
 * Progress and outcome of a quality-of-service measurement: NotStarted is 0, Succeeded is 3, and
 * every later value ends it without success.
 */
namespace Multiplayer
{
    public enum QualityOfServiceMeasurementStatus
    {
        NotStarted,
        InProgress,
        InProgressWithProvisionalResults,
        Succeeded,
        NoLocalNetwork,
        NoCompatibleNetworkPaths,
        LocalSystemNotAuthorized,
        Canceled,
        TimedOut,
        RemoteSystemNotAuthorized,
        RefusedDueToConfiguration,
        UnexpectedInternalError
    }
}
