/*
 * Declares the native entry points for a game session object in the "Multiplayer" library; every
 * function takes the session's native pointer as its first argument. Getters return raw pointers,
 * for strings or for native objects, which the caller must turn into managed values. Setters send
 * names and values as UTF-16 strings along with a 64-bit context that is passed through untouched.
 * The host check comes back as a single byte.
 */
using System;
using System.Runtime.InteropServices;
using UnityPlugin;

namespace Multiplayer
{
    public class MultiplayerGameSessionPlugin
    {
        /// <summary>
        /// Returns a pointer to the correlation id string, not a managed string.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerGameSession_CorrelationId(
            IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerGameSession_SessionReference(
            IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerGameSession_Host(
            IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerGameSession_Properties(
            IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerGameSession_SessionConstants(
            IntPtr self);
        /// <summary>
        /// Releases the native session. The pointer must not be passed to any function here
        /// afterwards.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerGameSession_Dispose(
            IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerGameSession_Members(
            IntPtr self);

        /// <summary>
        /// The return value is marshaled as one byte, so any nonzero byte reads as true.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool MultiplayerGameSession_IsHost(
            IntPtr self,
            [MarshalAs(UnmanagedType.LPWStr)] string xboxUserId);

        /// <summary>
        /// Name and value cross as null-terminated UTF-16 strings. The context value reaches native
        /// code unchanged.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerGameSession_SetProperties(
            IntPtr self,
            [MarshalAs(UnmanagedType.LPWStr)] string name,
            [MarshalAs(UnmanagedType.LPWStr)] string valueJson,
            UInt64 context);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerGameSession_SetSynchronizedProperties(
            IntPtr self,
            [MarshalAs(UnmanagedType.LPWStr)] string name,
            [MarshalAs(UnmanagedType.LPWStr)] string valueJson,
            UInt64 context);

        /// <summary>
        /// The host is passed as a native member pointer, not as a managed object.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerGameSession_SetSynchronizedHost(
            IntPtr self,
            IntPtr gameHost,
            UInt64 context);
    }
}
