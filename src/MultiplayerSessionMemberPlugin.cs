/*
 * Declares the native entry points for reading and writing one session member, all resolved from a
 * library named Multiplayer with the stdcall convention and all taking an opaque IntPtr handle
 * first as self. Scalars come back as raw integers, and text and lists come back as unmanaged
 * pointers, so any conversion is left to callers. Each list is split into four calls that share a
 * prefix: the list pointer, its Length, a GetAt by uint index and a Dispose. Two setters push
 * string arrays into the member, and a last Dispose takes the member handle itself.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime;

namespace Multiplayer {
/// <summary>
/// Holds only static extern declarations, so callers use MultiplayerSessionMemberPlugin.Name(...)
/// and never need an instance.
/// </summary>
public class MultiplayerSessionMemberPlugin
{
    /// <summary>
    /// The string array is marshaled as a C array of pointers to UTF-16 strings, which carries no
    /// count of its own, so size must equal data.Length; [In] means nothing is copied back into
    /// data after the call.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionMember_SetEncounters(IntPtr self, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] String[] data, uint size);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionMember_SetGroups(IntPtr self, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] String[] data, uint size);
    /// <summary>
    /// Values like this one arrive as plain uint with no enum mapping on this side, so their
    /// meaning is set by the native library.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionMember_ActiveTitleId(IntPtr self);
    /// <summary>
    /// Text results are returned as IntPtr, so the marshaler neither converts nor frees them and
    /// reading the characters is the caller's job.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_DeviceToken(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_Encounters(IntPtr self);
    /// <summary>
    /// Read this count before calling GetAt and keep idx below it; for a count of 3, the valid
    /// calls are GetAt with 0, 1 and 2, and a count of 0 leaves nothing to fetch.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionMember_Encounters_Length(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_Encounters_GetAt(IntPtr self, uint idx);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionMember_Encounters_Dispose(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_Gamertag(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_Groups(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionMember_Groups_Length(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_Groups_GetAt(IntPtr self, uint idx);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionMember_Groups_Dispose(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionMember_InitializationEpisode(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionMember_InitializationFailureCause(IntPtr self);
    /// <summary>
    /// Flags like this one are returned as int rather than bool, which skips the default four-byte
    /// BOOL marshaling and leaves the conversion to the caller.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern int MultiplayerSessionMember_InitializeRequested(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern int MultiplayerSessionMember_IsCurrentUser(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern int MultiplayerSessionMember_IsTurnAvailable(IntPtr self);
    /// <summary>
    /// The time arrives as an unsigned 64-bit integer whose unit and epoch this declaration does
    /// not fix.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern ulong MultiplayerSessionMember_JoinTime(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_MatchmakingResultServerMeasurementsJson(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_MemberCustomConstantsJson(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_MemberCustomPropertiesJson(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionMember_MemberId(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_MemberServerMeasurementsJson(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_MembersInGroup(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionMember_MembersInGroup_Length(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_MembersInGroup_GetAt(IntPtr self, uint idx);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionMember_MembersInGroup_Dispose(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionMember_Nat(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_SecureDeviceAddressBase64(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern uint MultiplayerSessionMember_Status(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr MultiplayerSessionMember_XboxUserId(IntPtr self);
    /// <summary>
    /// Dispose for the member handle itself; since every entry point above takes this same self,
    /// call it after the last getter or setter on that handle.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void MultiplayerSessionMember_Dispose(IntPtr self);
}
}
