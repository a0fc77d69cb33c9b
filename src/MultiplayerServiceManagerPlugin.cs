/*
 * Declares P/Invoke entry points into the native "Multiplayer" library, all using the stdcall
 * convention and grouped into classes by native function-name prefix. The service-manager calls
 * take a user id, native handles as IntPtr, UTF-16 strings, a callback delegate and an opaque
 * userData pointer, and most of them return a bool marshaled as one byte. The other classes read
 * values from a native handle passed as `self` and release it through a Dispose entry point. No
 * managed state is kept, so the caller is responsible for the order of calls and for each handle's
 * lifetime.
 */
using System;
using System.Runtime.InteropServices;

namespace Multiplayer
{
    /// <summary>
    /// Every member is a static extern with no managed logic. A delegate passed as `callback` is
    /// referenced by managed code only for the duration of the call, so if native code invokes it
    /// later, the caller must keep the delegate alive until then.
    /// </summary>
    public class MultiplayerServiceManagerPlugin
    {
        /// <summary>
        /// `sessionReference` is a raw native handle that is passed through unchanged. The one-byte
        /// return means that any nonzero byte from native code reads as true.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_GetCurrentSessionAsync(int userId, IntPtr sessionReference, UnityAOT.ObjectResultCallback callback, IntPtr userData);

        /// <summary>
        /// Each string filter is copied to a temporary UTF-16 buffer for the duration of the call,
        /// and a null string arrives as a null pointer. The enum filter is passed as its underlying
        /// integer, and each bool is passed as one byte.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_GetSessionsAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string serviceConfigurationId, [MarshalAs(UnmanagedType.LPWStr)] string sessionTemplateNameFilter, [MarshalAs(UnmanagedType.LPWStr)] string xboxUserIdFilter, [MarshalAs(UnmanagedType.LPWStr)] string keywordFilter, MultiplayerSessionVisibility visibilityFilter, uint contractVersionFilter, [MarshalAs(UnmanagedType.I1)] bool includePrivateSessions, [MarshalAs(UnmanagedType.I1)] bool includeReservations, [MarshalAs(UnmanagedType.I1)] bool includeInactiveSessions, uint maxItems, UnityAOT.ObjectResultCallback callback, IntPtr userData);

        /// <summary>
        /// Has the same signature as TryWriteSessionAsync below, so only the native entry point
        /// separates the two.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_WriteSessionAsync(int userId, IntPtr multiplayerSession, MultiplayerSessionWriteMode multiplayerSessionWriteMode, [MarshalAs(UnmanagedType.LPWStr)] string handleId, UnityAOT.ObjectResultCallback callback, IntPtr userData);

        /// <summary>
        /// Uses GenericActionCallback rather than ObjectResultCallback, so completion is reported
        /// through a different delegate type than the session queries use.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_ClearActivityAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string serviceConfigurationId, UnityAOT.GenericActionCallback callback, IntPtr userData);

        /// <summary>
        /// `socialGroup` crosses the boundary as the underlying integer of
        /// UnityPlugin.SocialGroupType.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_GetActivitiesForSocialGroupAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string serviceConfigurationId, [MarshalAs(UnmanagedType.LPWStr)] string socialGroupOwnerXboxUserId, UnityPlugin.SocialGroupType socialGroup, UnityAOT.ObjectResultCallback callback, IntPtr userData);

        /// <summary>
        /// The array reaches native code only as a pointer to string pointers, so `numXboxUserIds`
        /// must equal `xboxUserIds.Length`. For example, passing three ids with a count of 2 sends
        /// only the first two. The marshaled strings are freed when the call returns.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_GetActivitiesForUsersAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string serviceConfigurationId, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] xboxUserIds, uint numXboxUserIds, UnityAOT.ObjectResultCallback callback, IntPtr userData);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_GetCurrentSessionByHandleAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string handleId, UnityAOT.ObjectResultCallback callback, IntPtr userData);

        /// <summary>
        /// Has the same parameters as GetSessionsAsync, except that a single user id filter becomes
        /// an array plus an explicit count, under the same count-equals-length rule.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_GetSessionsForUsersFilterAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string serviceConfigurationId, [MarshalAs(UnmanagedType.LPWStr)] string sessionTemplateNameFilter, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] xboxUserIdsFilter, uint numXboxUserIdsFilter, [MarshalAs(UnmanagedType.LPWStr)] string keywordFilter, MultiplayerSessionVisibility visibilityFilter, uint contractVersionFilter, [MarshalAs(UnmanagedType.I1)] bool includePrivateSessions, [MarshalAs(UnmanagedType.I1)] bool includeReservations, [MarshalAs(UnmanagedType.I1)] bool includeInactiveSessions, uint maxItems, UnityAOT.ObjectResultCallback callback, IntPtr userData);

        /// <summary>
        /// `titleId` is passed as a plain 32-bit unsigned value. The ids array follows the same
        /// pointer-plus-count rule as GetActivitiesForUsersAsync.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_SendInvitesAsync(int userId, IntPtr sessionReference, [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] xboxUserIds, uint numXboxUserIds, uint titleId, [MarshalAs(UnmanagedType.LPWStr)] string contextStringId, [MarshalAs(UnmanagedType.LPWStr)] string activationContext, UnityAOT.ObjectResultCallback callback, IntPtr userData);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_SetActivityAsync(int userId, IntPtr sessionReference, UnityAOT.GenericActionCallback callback, IntPtr userData);

        /// <summary>
        /// Has an argument list identical to WriteSessionAsync, so switching between the two
        /// changes only which native function runs.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_TryWriteSessionAsync(int userId, IntPtr multiplayerSession, MultiplayerSessionWriteMode multiplayerSessionWriteMode, [MarshalAs(UnmanagedType.LPWStr)] string handleId, UnityAOT.ObjectResultCallback callback, IntPtr userData);

        /// <summary>
        /// Both string arguments are copied only for the duration of the call, so native code that
        /// needs them afterwards has to keep its own copy.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_ShowSendGameInvitesAsync(int userId, IntPtr sessionReference, [MarshalAs(UnmanagedType.LPWStr)] string inviteDisplayTextId, [MarshalAs(UnmanagedType.LPWStr)] string customActivationContext, UnityAOT.GenericActionCallback callback, IntPtr userData);

        /// <summary>
        /// `searchHandleRequest` is an opaque native handle. This layer builds nothing from managed
        /// data.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_SetSearchHandleAsync(int userId, IntPtr searchHandleRequest, UnityAOT.GenericActionCallback callback, IntPtr userData);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_ClearSearchHandleAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string handleId, UnityAOT.GenericActionCallback callback, IntPtr userData);

        /// <summary>
        /// `orderAscending` is passed as one byte. The three filter strings may be null and then
        /// arrive as null pointers.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_GetSearchHandlesAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string serviceConfigurationId, [MarshalAs(UnmanagedType.LPWStr)] string sessionTemplateName, [MarshalAs(UnmanagedType.LPWStr)] string orderBy, [MarshalAs(UnmanagedType.I1)] bool orderAscending, [MarshalAs(UnmanagedType.LPWStr)] string searchFilter, UnityAOT.ObjectResultCallback callback, IntPtr userData);

        /// <summary>
        /// Matches GetSearchHandlesAsync with an added socialGroup argument placed before the
        /// callback. Because argument order must match the native export exactly, the new value
        /// cannot be appended at the end.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MultiplayerServiceManager_GetSearchHandlesSocialGroupAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string serviceConfigurationId, [MarshalAs(UnmanagedType.LPWStr)] string sessionTemplateName, [MarshalAs(UnmanagedType.LPWStr)] string orderBy, [MarshalAs(UnmanagedType.I1)] bool orderAscending, [MarshalAs(UnmanagedType.LPWStr)] string searchFilter, UnityPlugin.SocialGroupType socialGroup, UnityAOT.ObjectResultCallback callback, IntPtr userData);

        /// <summary>
        /// The target handle comes before the origin handle. Both are IntPtr, so swapping them
        /// still compiles but hands the native side the wrong sessions. This declaration has no
        /// MarshalAs on its return, unlike the calls above.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern bool MultiplayerServiceManager_SetTransferHandleAsync(int userId, IntPtr targetSessionReference, IntPtr originSessionReference, UnityAOT.GenericStringCallback callback, IntPtr userData);

        /// <summary>
        /// Takes a handle and returns nothing. Managed code does not record whether it was already
        /// called for a given handle.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerServiceManager_SetTransferHandleResult_ReleaseRef(IntPtr setTransferHandleResult);
    }

    /// <summary>
    /// Exposes a native list as three calls: read Length, fetch entries with GetAt, then Dispose
    /// the list handle.
    /// </summary>
    public class MultiplayerActivityDetailsListPlugin
    {
        /// <summary>
        /// The count is unsigned, so iterate with `idx &lt; Length` rather than up to `Length - 1`.
        /// When Length is 0, `0u - 1` wraps to 4294967295 in an unchecked context.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerActivityDetailsList_Length(IntPtr self);

        /// <summary>
        /// `idx` is unsigned and passed as is, and no range check happens on the managed side.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerActivityDetailsList_GetAt(IntPtr self, uint idx);

        /// <summary>
        /// After this call the IntPtr still holds its old value, so the caller must stop using it.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerActivityDetailsList_Dispose(IntPtr self);
    }

    /// <summary>
    /// Follows the same Length/GetAt/Dispose pattern as the activity-details list. Declaration
    /// order has no effect on the calls.
    /// </summary>
    public class InvitationHandleIdListPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr InvitationHandleIdList_GetAt(IntPtr self, uint idx);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint InvitationHandleIdList_Length(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void InvitationHandleIdList_Dispose(IntPtr self);
    }

    /// <summary>
    /// Every accessor reads from the same `self` handle, and MultiplayerSessionStates_Dispose
    /// releases that handle.
    /// </summary>
    public class MultiplayerSessionStatesPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerSessionStates_AcceptedMemberCount(IntPtr self);

        /// <summary>
        /// Returns a 32-bit int rather than a marshaled bool, so the caller decides how to turn the
        /// value into a flag.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionStates_IsMyTurn(IntPtr self);

        /// <summary>
        /// JoinRestriction, Status and Visibility all come back as raw uint values that the caller
        /// must cast to its own types.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerSessionStates_JoinRestriction(IntPtr self);

        /// <summary>
        /// Returns a separate IntPtr. The Keywords_Length, Keywords_GetAt and Keywords_Dispose
        /// calls that follow also take a `self` handle and have their own Dispose.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSessionStates_Keywords(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerSessionStates_Keywords_Length(IntPtr self);

        /// <summary>
        /// Uses the same unsigned index rule as the other GetAt calls, with iteration bounded by
        /// Keywords_Length.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSessionStates_Keywords_GetAt(IntPtr self, uint idx);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionStates_Keywords_Dispose(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSessionStates_SessionReference(IntPtr self);

        /// <summary>
        /// Returned as an unsigned 64-bit value with no conversion applied here.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern ulong MultiplayerSessionStates_StartTime(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerSessionStates_Status(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerSessionStates_Visibility(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSessionStates_XboxUserId(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionStates_Dispose(IntPtr self);
    }

    /// <summary>
    /// Uses the same list pattern again. Entries from GetAt are read with the
    /// MultiplayerSessionStatesPlugin accessors.
    /// </summary>
    public class MultiplayerSessionStatesListPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerSessionStatesList_Length(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSessionStatesList_GetAt(IntPtr self, uint idx);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionStatesList_Dispose(IntPtr self);
    }

    /// <summary>
    /// Reads a write result handle: a session handle, a raw uint status and an int success value,
    /// released by WriteSessionResult_Dispose.
    /// </summary>
    public class WriteSessionResultPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr WriteSessionResult_Session(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint WriteSessionResult_Status(IntPtr self);

        /// <summary>
        /// Like IsMyTurn, this comes back as an int rather than a marshaled bool.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int WriteSessionResult_Succeeded(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void WriteSessionResult_Dispose(IntPtr self);
    }

    /// <summary>
    /// Reads one activity-details handle through the same kind of per-field calls, released by
    /// MultiplayerActivityDetails_Dispose.
    /// </summary>
    public class MultiplayerActivityDetailsPlugin
    {
        /// <summary>
        /// Returns an int flag rather than a marshaled bool.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerActivityDetails_Closed(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerActivityDetails_HandleId(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerActivityDetails_JoinRestriction(IntPtr self);

        /// <summary>
        /// Both member counts come back as separate uint reads, so comparing them takes two native
        /// calls on the same handle.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerActivityDetails_MaxMembersCount(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerActivityDetails_MembersCount(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerActivityDetails_OwnerXboxUserId(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerActivityDetails_SessionReference(IntPtr self);

        /// <summary>
        /// The title id is returned as the same 32-bit unsigned type that SendInvitesAsync takes.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerActivityDetails_TitleId(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerActivityDetails_Visibility(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerActivityDetails_Dispose(IntPtr self);
    }

    /// <summary>
    /// Reads the fields of a matchmaking-server handle: a uint status, two IntPtr values and a
    /// signed 64-bit wait value.
    /// </summary>
    public class MultiplayerSessionMatchmakingServerPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerSessionMatchmakingServer_Status(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSessionMatchmakingServer_StatusDetails(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSessionMatchmakingServer_TargetSessionRef(IntPtr self);

        /// <summary>
        /// Unlike StartTime, this value is signed 64-bit and is returned with no unit conversion
        /// here.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MultiplayerSessionMatchmakingServer_TypicalWait(IntPtr self);

        /// <summary>
        /// Releases the handle, which leaves the IntPtr values returned from it for the caller to
        /// manage.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionMatchmakingServer_Dispose(IntPtr self);
    }
}
