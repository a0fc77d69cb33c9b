/*
 * Declares stdcall entry points into the Multiplayer native library for a session's properties,
 * each acting on an opaque IntPtr handle passed as self. Getters return restrictions and statuses
 * as uint, the one flag as int, the wait time as long, and text and lists as unmanaged pointers
 * that the caller reads. Lists follow the four-call shape of pointer, Length, GetAt by uint index
 * and Dispose, and the owner-indices list is the only one whose GetAt yields a number instead of a
 * pointer. Setters write the join and read restrictions, a keyword string array and a raw turn
 * buffer, and a last Dispose takes the handle itself.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime;

namespace Multiplayer {
/// <summary>
/// Static externs only, so an instance would carry no state.
/// </summary>
public class MultiplayerSessionPropertiesPlugin
{
    /// <summary>
    /// The enum is passed as its underlying integer type, while the JoinRestriction getter hands
    /// back a plain uint, so a round trip needs a cast back to MultiplayerSessionRestriction.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionProperties_SetJoinRestriction(IntPtr self, MultiplayerSessionRestriction val);
    /// <summary>
    /// As with the member setters, size must match data.Length because the native side receives
    /// only a pointer to an array of UTF-16 string pointers.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionProperties_SetKeywords(IntPtr self, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] String[] data, uint size);
    /// <summary>
    /// Unlike the keyword setter, the turns arrive as a bare pointer plus a count, so the caller
    /// lays out and allocates or pins that memory and keeps it valid for the whole call.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionProperties_SetTurnCollection(IntPtr self, IntPtr val, uint size);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern int MultiplayerSessionProperties_Closed(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_HostDeviceToken(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionProperties_JoinRestriction(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionProperties_ReadRestriction(IntPtr self);
    /// <summary>
    /// The read restriction is written as uint rather than through the enum that SetJoinRestriction
    /// uses, so its value must be supplied as a number.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionProperties_SetReadRestriction(IntPtr self, uint val);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_Keywords(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionProperties_Keywords_Length(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_Keywords_GetAt(IntPtr self, uint idx);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionProperties_Keywords_Dispose(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_MatchmakingServerConnectionString(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_MatchmakingTargetSessionConstantsJson(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_ServerConnectionStringCandidates(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionProperties_ServerConnectionStringCandidates_Length(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_ServerConnectionStringCandidates_GetAt(IntPtr self, uint idx);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionProperties_ServerConnectionStringCandidates_Dispose(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_SessionCustomPropertiesJson(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_SessionOwnerIndices(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionProperties_SessionOwnerIndices_Length(IntPtr self);
    /// <summary>
    /// The U4 return marshaling matches the default for uint, so each owner index comes back
    /// directly as a 32-bit unsigned value rather than as a pointer.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] [return: MarshalAs(UnmanagedType.U4)] public static extern uint MultiplayerSessionProperties_SessionOwnerIndices_GetAt(IntPtr self, uint idx);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionProperties_SessionOwnerIndices_Dispose(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_TurnCollection(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionProperties_TurnCollection_Length(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_TurnCollection_GetAt(IntPtr self, uint idx);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionProperties_TurnCollection_Dispose(IntPtr self);
    /// <summary>
    /// Distinct from the per-list Dispose calls above, this one takes the handle that every getter
    /// and setter uses, so it belongs after the last of them.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionProperties_Dispose(IntPtr self);
    /// <summary>
    /// A signed 64-bit result and the only long in this class; the declaration does not fix its
    /// unit.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern long MultiplayerSessionProperties_MatchmakingEstimatedWaitTime(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionProperties_MatchmakingStatus(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_MatchmakingStatusDetails(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionProperties_MatchmakingTargetSessionReference(IntPtr self);
}
}
