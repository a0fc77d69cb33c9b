/*
 * Declares the managed entry points into a native library named Multiplayer, through which C# code
 * creates, edits, queries and releases session objects held in native memory. Create or CreateAs
 * hands back an IntPtr handle, and nearly every other function takes such a handle as its first
 * argument, so that handle is the state they all share. Setters push values across as UTF-16
 * strings, one-byte booleans, enums or raw integers. Getters return either plain numbers or
 * further IntPtr values that the caller reads or walks. Collections such as members and host
 * candidates are read through a matching trio of Length, GetAt and Dispose functions, and
 * MultiplayerSession_Dispose is the release step for the session handle itself.
 */
using System;
using System.Runtime.InteropServices;

namespace Multiplayer
{
    /// <summary>
    /// Holds only static extern declarations and no fields, so it keeps no state of its own and
    /// every call goes straight to native code. The library is bound by name the first time any of
    /// these functions runs. If it cannot be found, that first call throws DllNotFoundException
    /// rather than the class failing to load.
    /// </summary>
    public class MultiplayerSessionPlugin
    {
        /// <summary>
        /// Every declaration here uses StdCall, and the native exports must use the same
        /// convention; a mismatch corrupts arguments or the stack on 32-bit targets. The session
        /// reference goes in as an existing native handle rather than as a managed object.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_Create", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_Create(Int32 userId, IntPtr multiplayerSessionReference);

        /// <summary>
        /// The initiator array is marshalled as an array of pointers to UTF-16 strings and copied
        /// in only. The native side receives just a pointer, which is why initiatorSize travels
        /// separately; it must not exceed the array's length, so three IDs need initiatorSize 3.
        /// The bool is sent as a single byte because the default bool marshalling is four bytes
        /// wide.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_CreateAs", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_CreateAs(Int32 userId, IntPtr multiplayerSessionReference, UInt32 maxMembersInSession, [MarshalAs(UnmanagedType.I1)] bool clientMatchmakingCapable, MultiplayerSessionVisibility multiplayerSessionVisibility, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.LPWStr)] String [] initiatorXboxUserIds, UInt32 initiatorSize, [MarshalAs(UnmanagedType.LPWStr)] String sessionCustomConstantsJson);

        /// <summary>
        /// Reserves a place for another user by ID, with member constants given as JSON text; this
        /// plain form has no initializeRequested flag, which the Ex variant below adds.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_AddMemberReservation", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_AddMemberReservation(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String xboxUserId, [MarshalAs(UnmanagedType.LPWStr)] String memberCustomConstantsJson);

        /// <summary>
        /// Same arguments as the plain reservation plus one flag. Each bool in this class carries
        /// MarshalAs I1, so the native side reads exactly one byte per flag.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_AddMemberReservationEx", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_AddMemberReservationEx(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String xboxUserId, [MarshalAs(UnmanagedType.LPWStr)] String memberCustomConstantsJson, [MarshalAs(UnmanagedType.I1)] bool initializeRequested);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_DeleteCurrentUserMemberCustomPropertyJson", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_DeleteCurrentUserMemberCustomPropertyJson(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String name);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_DeleteSessionCustomPropertyJson", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_DeleteSessionCustomPropertyJson(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String name);

        /// <summary>
        /// Returns an IntPtr rather than void, unlike most setters in this class; this layer does
        /// not interpret that value, so callers should treat it as opaque.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_Join", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_Join(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String memberCustomConstantsJson);

        /// <summary>
        /// Adds two one-byte flags to Join, one to request initialization and one to join with
        /// active status, and otherwise passes the same handle and constants JSON.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_JoinEx", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_JoinEx(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String memberCustomConstantsJson, [MarshalAs(UnmanagedType.I1)] bool initializeRequested, [MarshalAs(UnmanagedType.I1)] bool joinWithActiveStatus);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_Leave", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_Leave(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetCurrentUserMemberCustomPropertyJson", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetCurrentUserMemberCustomPropertyJson(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String name, [MarshalAs(UnmanagedType.LPWStr)] String valueJson);

        /// <summary>
        /// membersInGroup is a raw pointer, so the caller has to supply memory the native side can
        /// read and keep it valid for the duration of the call.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetCurrentUserMembersInGroup", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetCurrentUserMembersInGroup(IntPtr self, IntPtr membersInGroup);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetCurrentUserQualityOfServiceServerMeasurementsJson", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetCurrentUserQualityOfServiceServerMeasurementsJson(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String serverMeasurementsJson);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetCurrentUserSecureDeviceAddressBase64", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetCurrentUserSecureDeviceAddressBase64(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String value);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetCurrentUserStatus", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetCurrentUserStatus(IntPtr self, MultiplayerSessionMemberStatus status);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetHostDeviceToken", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetHostDeviceToken(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String hostDeviceToken);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetInitializationStatus", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetInitializationStatus(IntPtr self, [MarshalAs(UnmanagedType.I1)] bool initializationSucceeded);

        /// <summary>
        /// The three timeouts cross as raw Int64 values with no unit conversion in this layer, so
        /// the caller's unit must already match what the native function expects.
        /// membersNeededToStart is unsigned, so a negative count cannot be expressed.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetManagedInitialization", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetManagedInitialization(IntPtr self, Int64 joinTimeout, Int64 measurementTimeout, Int64 evaluationTimeout, [MarshalAs(UnmanagedType.I1)] bool autoEvalute, UInt32 membersNeededToStart);

        /// <summary>
        /// Mixes value kinds in one call: the status enum marshals as its underlying integer, the
        /// wait time as a raw Int64, the target session reference as an existing native handle, and
        /// both texts as UTF-16 strings.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetMatchmakingProperties", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetMatchmakingProperties(IntPtr self, MatchmakingStatus matchmakingStatus, [MarshalAs(UnmanagedType.LPWStr)] String matchmakingStatusDetails, Int64 matchmakingEstimatedWaitTime, IntPtr matchmakingTargetSessionReference, [MarshalAs(UnmanagedType.LPWStr)] String matchmakingTargetSessionConstantsJson);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetMatchmakingResubmit", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetMatchmakingResubmit(IntPtr self, [MarshalAs(UnmanagedType.I1)] bool matchResubmit);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetMatchmakingServerConnectionPath", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetMatchmakingServerConnectionPath(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String serverConnectionPath);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetMatchmakingTargetSessionConstantsJson", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetMatchmakingTargetSessionConstantsJson(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String matchmakingTargetSessionConstantsJson);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetMaxMembersInSession", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetMaxMembersInSession(IntPtr self, UInt32 maxMembersInSession);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetMeasurementServerAddresses", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetMeasurementServerAddresses(IntPtr self, IntPtr measurementServerAddresses);

        /// <summary>
        /// latencyMaximum is a raw Int64, while the bandwidth minimums are unsigned kilobits per
        /// second, so zero is the smallest bandwidth that can be sent. The host selection metric is
        /// passed as its enum's underlying integer.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetPeerToHostRequirements", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetPeerToHostRequirements(IntPtr self, Int64 latencyMaximum, UInt32 bandwidthDownMinimumInKilobitsPerSecond, UInt32 bandwidthUpMinimumInKilobitsPerSecond, MultiplayMetrics hostSelectionMetric);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetPeerToPeerRequirements", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetPeerToPeerRequirements(IntPtr self, Int64 latencyMaximum, UInt32 bandwidthMinimumInKilobitsPerSecond);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetQualityOfServiceConnectivityMetrics", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetQualityOfServiceConnectivityMetrics(IntPtr self, [MarshalAs(UnmanagedType.I1)] bool enableLatencyMetric, [MarshalAs(UnmanagedType.I1)] bool enableBandwidthDownMetric, [MarshalAs(UnmanagedType.I1)] bool enableBandwidthUpMetric, [MarshalAs(UnmanagedType.I1)] bool enableCustomMetric);

        /// <summary>
        /// Follows the same array-plus-count pattern as CreateAs.
        /// numServerConnectionStringCandidates tells the native side how many string pointers to
        /// read from the array, so it must match or be below the array length.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetServerConnectionStringCandidates", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetServerConnectionStringCandidates(IntPtr self, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.LPWStr)] String [] serverConnectionStringCandidates, UInt32 numServerConnectionStringCandidates);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetSessionCapabilities", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetSessionCapabilities(IntPtr self, IntPtr capabilities);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetSessionCustomPropertyJson", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetSessionCustomPropertyJson(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String name, [MarshalAs(UnmanagedType.LPWStr)] String valueJson);

        /// <summary>
        /// All four timeouts are sent as raw Int64 values; the managed side neither validates nor
        /// converts them.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetTimeouts", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetTimeouts(IntPtr self, Int64 reservedRemovalTimeout, Int64 inactiveRemovalTimeout, Int64 readyRemovalTimeout, Int64 sessionEmptyTimeout);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetVisibility", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetVisibility(IntPtr self, MultiplayerSessionVisibility visibility);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetServersJson", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetServersJson(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] String val);

        /// <summary>
        /// Takes two session handles and returns their differences as a
        /// UnityPlugin.MultiplayerSessionChangeTypes value. The enum comes back as its underlying
        /// integer, and named flags can then be tested on the result.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_CompareMultiplayerSessions", CallingConvention = CallingConvention.StdCall)]
        public static extern UnityPlugin.MultiplayerSessionChangeTypes MultiplayerSession_CompareMultiplayerSessions(IntPtr current, IntPtr other);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetClosed", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetClosed(IntPtr self, [MarshalAs(UnmanagedType.I1)] bool closed);

        /// <summary>
        /// Takes the typed change-type enum, whereas SubscribedChangeTypes reads the setting back
        /// as a plain UInt32, so a round trip needs a cast on the read side.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SetSessionChangeSubscription", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetSessionChangeSubscription(IntPtr self, UnityPlugin.MultiplayerSessionChangeTypes changeTypes);

        /// <summary>
        /// Returns a further native pointer rather than a managed object; this class gives no way
        /// to read it directly, so it stays opaque here.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_CurrentUser", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_CurrentUser(IntPtr self);

        /// <summary>
        /// Returned as a raw UInt64 with no conversion; InitializingStageStartTime, StartTime and
        /// ChangeNumber are passed back the same way.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_DateOfNextTimer", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt64 MultiplayerSession_DateOfNextTimer(IntPtr self);

        /// <summary>
        /// Declared as IntPtr rather than string because a string return type would make the
        /// marshaller free the returned native buffer. With IntPtr, conversion and lifetime are
        /// left to the caller. Several getters below return IntPtr for the same reason.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_ETag", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_ETag(IntPtr self);

        /// <summary>
        /// The four HostCandidates functions form one accessor set. The count from _Length bounds
        /// the index given to _GetAt, and _Dispose is the set's release step.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_HostCandidates", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_HostCandidates(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_HostCandidates_Length", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt32 MultiplayerSession_HostCandidates_Length(IntPtr self);

        /// <summary>
        /// idx is a UInt32, so indices start at 0 and a negative managed index cannot be passed.
        /// With a length of 2, the valid indices are 0 and 1; an index equal to or above the length
        /// lies outside the collection.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_HostCandidates_GetAt", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_HostCandidates_GetAt(IntPtr self, UInt32 idx);

        /// <summary>
        /// Release step for the host candidates set; reads through _GetAt belong before this call.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_HostCandidates_Dispose", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_HostCandidates_Dispose(IntPtr self);

        /// <summary>
        /// InitializationStage and InitializingEpisode return plain unsigned numbers rather than
        /// handles, so neither needs a release step.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_InitializationStage", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt32 MultiplayerSession_InitializationStage(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_InitializingEpisode", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt32 MultiplayerSession_InitializingEpisode(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_InitializingStageStartTime", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt64 MultiplayerSession_InitializingStageStartTime(IntPtr self);

        /// <summary>
        /// Members uses the same Length, GetAt and Dispose trio as HostCandidates, with the same
        /// unsigned index range of 0 up to the length minus one.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_Members", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_Members(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_Members_Length", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt32 MultiplayerSession_Members_Length(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_Members_GetAt", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_Members_GetAt(IntPtr self, UInt32 idx);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_Members_Dispose", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_Members_Dispose(IntPtr self);

        /// <summary>
        /// Returns a plain count, not a handle, so it needs no Dispose call.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_MembersAccepted", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt32 MultiplayerSession_MembersAccepted(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_MultiplayerCorrelationId", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_MultiplayerCorrelationId(IntPtr self);

        /// <summary>
        /// Pairs with SetServersJson. The setter takes a managed string marshalled as UTF-16, while
        /// this getter hands back a raw pointer that the caller must convert.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_ServersJson", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_ServersJson(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SessionConstants", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_SessionConstants(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SearchHandleId", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_SearchHandleId(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SessionProperties", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_SessionProperties(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SessionReference", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_SessionReference(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_StartTime", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt64 MultiplayerSession_StartTime(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_Branch", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_Branch(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_ChangeNumber", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt64 MultiplayerSession_ChangeNumber(IntPtr self);

        /// <summary>
        /// Returns the subscription as a raw UInt32; compare it with
        /// UnityPlugin.MultiplayerSessionChangeTypes values only after a cast.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_SubscribedChangeTypes", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt32 MultiplayerSession_SubscribedChangeTypes(IntPtr self);

        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_MatchmakingServer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSession_MatchmakingServer(IntPtr self);

        /// <summary>
        /// Release step for a session handle obtained from Create or CreateAs; every other call
        /// that passes the same handle belongs before this one.
        /// </summary>
        [DllImport ("Multiplayer", EntryPoint = "MultiplayerSession_Dispose", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSession_Dispose(IntPtr self);
    }
}
