/*
 * Declares native getters for a peer-to-host requirements object addressed by an opaque IntPtr
 * handle. Bandwidth floors come back as ulong kilobits per second, the host selection metric as a
 * raw uint and the maximum latency as a long. No conversion happens here, so callers cast the
 * metric and interpret the latency themselves. The Dispose import frees the native object and ends
 * the handle's use.
 */
using System.Runtime.InteropServices;
using System;
namespace Multiplayer
{
    public class MultiplayerPeerToHostRequirementsPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern ulong MultiplayerPeerToHostRequirements_BandwidthDownMinimumInKilobitsPerSecond(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern ulong MultiplayerPeerToHostRequirements_BandwidthUpMinimumInKilobitsPerSecond(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerPeerToHostRequirements_HostSelectionMetric(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MultiplayerPeerToHostRequirements_LatencyMaximum(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerPeerToHostRequirements_Dispose(IntPtr self);
    }
}
