/*
 * Declares the native entry points in the Multiplayer library for a secure device association: its
 * release call, host name, port and address getters returning pointers, and its state as a uint.
 * No calling convention is given, so the DllImport default applies.
 */
using System;
using System.Runtime.InteropServices;
using UnityAOT;
using UnityPlugin;
namespace Multiplayer
{
    public class SecureDeviceAssociationPlugin
    {
        [DllImport("Multiplayer")]
        public static extern void SecureDeviceAssociation_Dispose(IntPtr self);
        [DllImport("Multiplayer")]
        public static extern IntPtr SecureDeviceAssociation_LocalHostName(IntPtr self);
        [DllImport("Multiplayer")]
        public static extern IntPtr SecureDeviceAssociation_LocalPort(IntPtr self);
        [DllImport("Multiplayer")]
        public static extern IntPtr SecureDeviceAssociation_RemoteHostName(IntPtr self);
        /// <summary>
        /// Declared next to DisposeRemoteSocketAddressBytes, which takes the address pointer rather
        /// than the association handle.
        /// </summary>
        [DllImport("Multiplayer")]
        public static extern IntPtr SecureDeviceAssociation_GetRemoteSocketAddressBytes(IntPtr self);
        [DllImport("Multiplayer")]
        public static extern void SecureDeviceAssociation_DisposeRemoteSocketAddressBytes(IntPtr remoteSocketAddress);
        [DllImport("Multiplayer")]
        public static extern IntPtr SecureDeviceAssociation_RemotePort(IntPtr self);
        [DllImport("Multiplayer")]
        public static extern IntPtr SecureDeviceAssociation_RemoteSecureDeviceAddress(IntPtr self);
        [DllImport("Multiplayer")]
        public static extern uint SecureDeviceAssociation_State(IntPtr self);
    }
}
