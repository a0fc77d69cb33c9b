/*
 * Declares the native entry points in the Multiplayer library that HostName calls: three name
 * getters returning string pointers, a getter for the type as a uint, and the release call.
 */
using System.Runtime.InteropServices;

namespace Multiplayer
{
    public class HostNamePlugin
    {
        [DllImport("Multiplayer")]
        public static extern System.IntPtr HostName_CanonicalName(System.IntPtr self);
        [DllImport("Multiplayer")]
        public static extern System.IntPtr HostName_DisplayName(System.IntPtr self);
        [DllImport("Multiplayer")]
        public static extern System.IntPtr HostName_RawName(System.IntPtr self);
        [DllImport("Multiplayer")]
        public static extern uint HostName_Type(System.IntPtr self);
        [DllImport("Multiplayer")]
        public static extern void HostName_Dispose(System.IntPtr self);
    }
}
