/*
 * Declares the StdCall exports behind QualityOfService's configuration and private-payload calls:
 * clear the payload, configure probing, and publish a payload given as a pointer and a size.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
  public class QualityOfServicePlugin
  {
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "QualityOfService_ClearPrivatePayload", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void QualityOfService_ClearPrivatePayload();

    /// <summary>
    /// Each boolean is marshaled as a single signed byte (I1) instead of the default four-byte
    /// Boolean, so the native parameters have to be one byte wide.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "QualityOfService_ConfigureQualityOfService", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void QualityOfService_ConfigureQualityOfService(System.UInt32 maxSimultaneousProbeConnections, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] System.Boolean rainSystemBandwidthUp, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] System.Boolean rainSystemBandwidthDown);

    /// <summary>
    /// The payload is a raw pointer with an explicit byte size, and nothing here copies or pins it,
    /// so the caller has to supply memory that stays valid for the call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "QualityOfService_PublishPrivatePayload", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void QualityOfService_PublishPrivatePayload(System.IntPtr payload, System.UInt32 payloadSize);
  }

} // Multiplayer
