/*
 * Stdcall entry points into the native Multiplayer library: one builds an address handle from
 * base64 text passed as UTF-16, the other releases that handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Multiplayer
{
    public class SecureDeviceAddressPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr SecureDeviceAddress_FromBase64String([MarshalAs(UnmanagedType.LPWStr)] string value);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void SecureDeviceAddress_Dispose(IntPtr self);
    }
}
