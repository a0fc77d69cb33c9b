/*
 * StdCall imports for party chat: state queries, the suppression setter, an async view request,
 * and register and unregister calls for three events. Register calls take a callback and user
 * data, while unregister calls take only the callback.
 */
using System;
using System.Runtime.InteropServices;


namespace Multiplayer
{
    public class PartyChatPlugin
    {

        /// <summary>
        /// Returned as a one-byte bool (U1) instead of the default four-byte Win32 BOOL.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool PartyChat_IsPartyChatActive();

        /// <summary>
        /// Passed as a one-byte signed value (I1).
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void PartyChat_SetIsPartyChatSuppressed([MarshalAs(UnmanagedType.I1)] bool val);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool PartyChat_GetIsPartyChatSuppressed();

        /// <summary>
        /// The returned bool goes to GetObjectAsyncOp.Validate; the view itself arrives later
        /// through callback, with userData carrying the op's handle.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool PartyChat_GetPartyChatViewAsync(UnityAOT.ObjectResultCallback callback, IntPtr userData);

        /// <summary>
        /// PartyChat registers with IntPtr.Zero as userData.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void PartyChat_RegisterForIsPartyChatActiveChanged(UnityAOT.GenericBoolCallback callback, IntPtr userData);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void PartyChat_RegisterForIsPartyChatSuppressedChanged(UnityAOT.GenericBoolCallback callback, IntPtr userData);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void PartyChat_RegisterForPartyChatViewChanged(UnityAOT.ObjectResultCallback callback, IntPtr userData);

        /// <summary>
        /// Unregistering passes no user data, only the callback.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void PartyChat_UnRegisterForIsPartyChatActiveChanged(UnityAOT.GenericBoolCallback callback);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void PartyChat_UnRegisterForIsPartyChatSuppressedChanged(UnityAOT.GenericBoolCallback callback);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void PartyChat_UnRegisterForPartyChatViewChanged(UnityAOT.ObjectResultCallback callback);
    }
}
