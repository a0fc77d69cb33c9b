/*
 * Match states used for matchmaking progress; values run in declaration order, from None at 0 to
 * Failed at 14.
 */
namespace UnityPlugin
{
    public enum MatchStatus
    {
        None,
        SubmittingMatchTicket,
        Searching,
        Found,
        Joining,
        WaitingForRemoteClientsToJoin,
        Measuring,
        UploadingQosMeasurements,
        WaitingForRemoteClientsToUploadQos,
        Evaluating,
        Completed,
        Resubmitting,
        Expired,
        Canceled,
        Failed
    }
}
