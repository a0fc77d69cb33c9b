/*
 * Binds to the native Multiplayer library for a peer-to-peer requirements object: a minimum
 * bandwidth in kilobits per second, a maximum latency returned as a raw long, and Dispose, which
 * frees the object behind the handle.
 */
using System.Runtime.InteropServices;
using System;
namespace Multiplayer
{
    public class MultiplayerPeerToPeerRequirementsPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern ulong MultiplayerPeerToPeerRequirements_BandwidthMinimumInKilobitsPerSecond(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MultiplayerPeerToPeerRequirements_LatencyMaximum(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerPeerToPeerRequirements_Dispose(IntPtr self);
    }
}
