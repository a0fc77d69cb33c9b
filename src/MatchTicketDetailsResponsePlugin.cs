/*
 * Native imports behind MatchTicketDetailsResponse, all stdcall into the "Multiplayer" library and
 * all taking the response pointer. Status and preserve-session values arrive as unsigned 32-bit
 * integers that the wrapper casts to enums; the attribute string and both session references
 * arrive as raw pointers, and the wrapper treats a zero session pointer as no session.
 */
using System;
using System.Runtime.InteropServices;
using UnityPlugin;

namespace Multiplayer
{
    public class MatchTicketDetailsResponsePlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MatchTicketDetailsResponse_EstimatedWaitTime(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MatchTicketDetailsResponse_MatchStatus(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MatchTicketDetailsResponse_PreserveSession(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MatchTicketDetailsResponse_TargetSession(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MatchTicketDetailsResponse_TicketAttributes(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MatchTicketDetailsResponse_TicketSession(IntPtr self);
        /// <summary>
        /// Releases the response object itself.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MatchTicketDetailsResponse_Dispose(IntPtr self);
    }
}
