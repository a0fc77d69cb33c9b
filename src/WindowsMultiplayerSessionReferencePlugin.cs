/*
 * Native imports for a session reference identified by session name, service configuration id and
 * session template name, all stdcall into the "Multiplayer" library. Create builds the native
 * object from three UTF-16 strings and returns its pointer; the three accessors return those
 * values as unmanaged string pointers, and Dispose releases the object.
 */
using System;
using System.Runtime.InteropServices;
using UnityPlugin;
using UnityAOT;

namespace Multiplayer
{
    public class WindowsMultiplayerSessionReferencePlugin
    {
        /// <summary>
        /// Arguments go in the order name, service configuration id, template name; passing them in
        /// another order would build a reference with swapped fields.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr WindowsMultiplayerSessionReference_Create([MarshalAs(UnmanagedType.LPWStr)] string sessionName, [MarshalAs(UnmanagedType.LPWStr)] string serviceConfigId, [MarshalAs(UnmanagedType.LPWStr)] string sessionTemplateName);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr WindowsMultiplayerSessionReference_ServiceConfigurationId(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr WindowsMultiplayerSessionReference_SessionName(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr WindowsMultiplayerSessionReference_SessionTemplateName(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void WindowsMultiplayerSessionReference_Dispose(IntPtr self);
    }

}
