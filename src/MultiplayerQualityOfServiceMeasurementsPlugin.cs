/*
 * Declares native calls that create and read a quality-of-service measurements object. Create
 * marshals both strings as null-terminated UTF-16 and returns a new handle that the caller owns
 * and must later pass to Dispose. The string getters return raw pointers rather than strings, so
 * callers convert them, for example with Marshal.PtrToStringUni.
 */
using System.Runtime.InteropServices;
using System;
namespace Multiplayer
{
    public class MultiplayerQualityOfServiceMeasurementsPlugin
    {
        /// <summary>
        /// Latency goes in as a TimeSpan struct but the Latency getter hands it back as a long, so
        /// a caller reading it must rebuild the TimeSpan from that number.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerQualityOfServiceMeasurements_Create([MarshalAs(UnmanagedType.LPWStr)]string memberDeviceToken, TimeSpan latency, ulong bandwidthDownInKilobitsPerSecond, ulong bandwidthUpInKilobitsPerSecond, [MarshalAs(UnmanagedType.LPWStr)]string customJson);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern ulong MultiplayerQualityOfServiceMeasurements_BandwidthDownInKilobitsPerSecond(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern ulong MultiplayerQualityOfServiceMeasurements_BandwidthUpInKilobitsPerSecond(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerQualityOfServiceMeasurements_CustomJson(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MultiplayerQualityOfServiceMeasurements_Latency(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerQualityOfServiceMeasurements_MemberDeviceToken(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerQualityOfServiceMeasurements_Dispose(IntPtr self);
    }
}
