/*
 * Native imports for HopperStatisticsResponse, stdcall into the "Multiplayer" library, each taking
 * the object pointer. The hopper name returns an unmanaged string pointer, the player count an
 * unsigned 32-bit value, and Dispose releases the native object.
 */
using System;
using System.Runtime.InteropServices;
using UnityPlugin;

namespace Multiplayer
{
    public class HopperStatisticsResponsePlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long HopperStatisticsResponse_EstimatedWaitTime(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr HopperStatisticsResponse_HopperName(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint HopperStatisticsResponse_PlayersWaitingToMatch(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void HopperStatisticsResponse_Dispose(IntPtr self);
    }

}
