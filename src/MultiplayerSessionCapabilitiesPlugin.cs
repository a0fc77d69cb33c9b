/*
 * Declares the entry points of the native Multiplayer library for a session-capabilities object,
 * which lives in native memory and is reached only through the IntPtr handle that Create returns.
 * Every other call takes that handle as its first argument, so a caller creates one, sets or reads
 * values on it, and passes it to Dispose last. The class has no fields, and all calls use the
 * stdcall convention.
 */
using System.Runtime.InteropServices;

namespace Multiplayer
{
    public class MultiplayerSessionCapabilitiesPlugin
    {
        /// <summary>
        /// Returns a new native handle, which is the self argument for every later call in this
        /// class and is released through Dispose.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern System.IntPtr MultiplayerSessionCapabilities_Create();

        /// <summary>
        /// Each bool setter marshals its value as one byte, 0 or 1, instead of the default
        /// four-byte Win32 BOOL, so the native parameter must be a one-byte type.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionCapabilities_SetConnectivity(System.IntPtr self, [MarshalAs(UnmanagedType.I1)] bool val);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionCapabilities_SetGameplay(System.IntPtr self, [MarshalAs(UnmanagedType.I1)] bool val);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionCapabilities_SetLarge(System.IntPtr self, [MarshalAs(UnmanagedType.I1)] bool val);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionCapabilities_SetSuppressPresenceActivityCheck(System.IntPtr self, [MarshalAs(UnmanagedType.I1)] bool val);

        /// <summary>
        /// The matching getters return a plain int rather than a bool, so the caller converts the
        /// value into a flag itself.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionCapabilities_Connectivity(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionCapabilities_Gameplay(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionCapabilities_Large(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionCapabilities_SuppressPresenceActivityCheck(System.IntPtr self);

        /// <summary>
        /// These three properties are read and written as int in both directions, carrying a
        /// numeric value rather than a one-byte flag.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionCapabilities_ConnectionRequiredForActiveMembers(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionCapabilities_SetConnectionRequiredForActiveMembers(System.IntPtr self, int val);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionCapabilities_UserAuthorizationStyle(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionCapabilities_SetUserAuthorizationStyle(System.IntPtr self, int val);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionCapabilities_Crossplay(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionCapabilities_SetCrossplay(System.IntPtr self, int val);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionCapabilities_Dispose(System.IntPtr self);
    }
}
