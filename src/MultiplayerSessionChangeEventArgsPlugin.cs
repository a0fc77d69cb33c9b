/*
 * Declares the native getters for a session change event's branch, change number and session
 * reference. It also declares the call that frees the native event object, taking the event's
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Multiplayer
{
    public class MultiplayerSessionChangeEventArgsPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSessionChangeEventArgs_Branch(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt64 MultiplayerSessionChangeEventArgs_ChangeNumber(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerSessionChangeEventArgs_SessionReference(IntPtr self);
        /// <summary>
        /// After this call, the pointer no longer refers to a live native object.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionChangeEventArgs_Dispose(IntPtr self);
    }
}
