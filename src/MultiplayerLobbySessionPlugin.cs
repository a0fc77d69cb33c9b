/*
 * Lists the native functions behind MultiplayerLobbySession. Each function takes the lobby's
 * native pointer as its first argument. Property getters return pointers: string pointers that the
 * wrapper passes to Utils.MarshalCachedString, or object pointers that it wraps in managed types.
 * Mutators send strings as UTF-16 and carry a 64-bit context value through unchanged. Dispose
 * releases the native object, and the wrapper calls it at most once per pointer.
 */
using System;
using System.Runtime.InteropServices;
using UnityPlugin;

namespace Multiplayer
{
    public class MultiplayerLobbySessionPlugin
    {
        /// <summary>
        /// Returns a pointer to the correlation id string. The caller converts it and caches the
        /// result.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerLobbySession_CorrelationId(
            IntPtr self);
        /// <summary>
        /// May return zero. The wrapper then caches nothing and calls again on a later read.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerLobbySession_SessionReference(
            IntPtr self);
        /// <summary>
        /// The wrapper calls this on every Host read and compares the returned pointer with its
        /// cached one.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerLobbySession_Host(
            IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerLobbySession_Properties(
            IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerLobbySession_SessionConstants(
            IntPtr self);
        /// <summary>
        /// Frees the native lobby session. The wrapper zeroes its handle right after this call.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerLobbySession_Dispose(
            IntPtr self);

        /// <summary>
        /// Returns a list pointer that the wrapper passes straight to the MultiplayerMemberList
        /// constructor.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerLobbySession_LocalMembers(
            IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerLobbySession_Members(
            IntPtr self);

        /// <summary>
        /// Takes an int user id, unlike the string xbox user ids used elsewhere in this class.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerLobbySession_AddLocalUser(
            IntPtr self,
            int userId);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerLobbySession_RemoveLocalUser(
            IntPtr self,
            int userId);

        /// <summary>
        /// Name and value are null-terminated UTF-16 strings.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerLobbySession_SetLocalMemberProperties(
            IntPtr self,
            int userId,
            [MarshalAs(UnmanagedType.LPWStr)] string name,
            [MarshalAs(UnmanagedType.LPWStr)] string valueJson,
            UInt64 context);

        /// <summary>
        /// Takes no value, only the property name to delete and the context.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerLobbySession_DeleteLocalMemberProperties(
            IntPtr self,
            int userId,
            [MarshalAs(UnmanagedType.LPWStr)] string name,
            UInt64 context);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerLobbySession_SetLocalMemberConnectionAddress(
            IntPtr self,
            int userId,
            [MarshalAs(UnmanagedType.LPWStr)] string connectionAddress,
            UInt64 context);

        /// <summary>
        /// The bool result is marshaled as a single byte.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool MultiplayerLobbySession_IsHost(
            IntPtr self,
            [MarshalAs(UnmanagedType.LPWStr)] string xboxUserId);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerLobbySession_SetProperties(
            IntPtr self,
            [MarshalAs(UnmanagedType.LPWStr)] string name,
            [MarshalAs(UnmanagedType.LPWStr)] string valueJson,
            UInt64 context);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerLobbySession_SetSynchronizedProperties(
            IntPtr self,
            [MarshalAs(UnmanagedType.LPWStr)] string name,
            [MarshalAs(UnmanagedType.LPWStr)] string valueJson,
            UInt64 context);

        /// <summary>
        /// gameHost is a native member pointer, or zero when the managed caller passed null.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerLobbySession_SetSynchronizedHost(
            IntPtr self,
            IntPtr gameHost,
            UInt64 context);

        /// <summary>
        /// Only the user id, context string id and activation context go to native code. No invitee
        /// list is passed.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerLobbySession_InviteFriends(
            IntPtr self,
            int userId,
            [MarshalAs(UnmanagedType.LPWStr)] string contextStringId,
            [MarshalAs(UnmanagedType.LPWStr)] string customActivationContext);
    }
}
