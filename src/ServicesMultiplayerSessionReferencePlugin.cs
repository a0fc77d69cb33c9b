/*
 * Declares stdcall entry points into the Multiplayer library that build a session reference,
 * either from three UTF-16 strings or by parsing a URI path, read its three parts back as
 * unmanaged pointers, and dispose it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime;

namespace Multiplayer {
public class ServicesMultiplayerSessionReferencePlugin
{
    /// <summary>
    /// Each name is marshaled as a pointer to a null-terminated UTF-16 string, and the result is an
    /// opaque IntPtr like the one ParseFromUriPath returns.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr ServicesMultiplayerSessionReference_Create([MarshalAs(UnmanagedType.LPWStr)] String sessionName, [MarshalAs(UnmanagedType.LPWStr)] String serviceConfigId, [MarshalAs(UnmanagedType.LPWStr)] String sessionTemplateName);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr ServicesMultiplayerSessionReference_ParseFromUriPath([MarshalAs(UnmanagedType.LPWStr)] String uriPath);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr ServicesMultiplayerSessionReference_ServiceConfigurationId(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr ServicesMultiplayerSessionReference_SessionName(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern IntPtr ServicesMultiplayerSessionReference_SessionTemplateName(IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)] public static extern void ServicesMultiplayerSessionReference_Dispose(IntPtr self);
}
}
