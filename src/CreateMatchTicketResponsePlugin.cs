/*
 * Declares the native entry points behind CreateMatchTicketResponse, all stdcall into the
 * "Multiplayer" library and all taking the object pointer. The ticket id comes back as a raw
 * pointer that the wrapper turns into a string.
 */
using System;
using System.Runtime.InteropServices;
using UnityPlugin;

namespace Multiplayer
{
    public class CreateMatchTicketResponsePlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long CreateMatchTicketResponse_EstimatedWaitTime(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr CreateMatchTicketResponse_MatchTicketId(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void CreateMatchTicketResponse_Dispose(IntPtr self);
    }
}
