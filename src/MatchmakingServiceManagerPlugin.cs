/*
 * Declares the native matchmaking calls used by MatchmakingServiceManager, all stdcall into the
 * "Multiplayer" library. Each takes a user id, string arguments as null-terminated UTF-16, a
 * completion callback and a userData pointer that native code passes back with the result. The
 * bool return is marshalled as a single byte and is the immediate result the manager gives to
 * op.Validate; the outcome itself arrives later through the callback.
 */
using System;
using System.Runtime.InteropServices;
using UnityPlugin;
using UnityAOT;

namespace Multiplayer
{
    public class MatchmakingServiceManagerPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool MatchmakingServiceManager_CreateMatchTicketAsync(int userId, IntPtr ticketSessionReference, [MarshalAs(UnmanagedType.LPWStr)] string matchmakingServiceConfigurationId, [MarshalAs(UnmanagedType.LPWStr)] string hopperName, long ticketTimeout, PreserveSessionMode preserveSession, [MarshalAs(UnmanagedType.LPWStr)] string ticketAttributesJson, ObjectResultCallback callback, IntPtr userData);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool MatchmakingServiceManager_DeleteMatchTicketAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string serviceConfigurationId, [MarshalAs(UnmanagedType.LPWStr)] string hopperName, [MarshalAs(UnmanagedType.LPWStr)] string ticketId, GenericActionCallback callback, IntPtr userData);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool MatchmakingServiceManager_GetHopperStatisticsAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string serviceConfigurationId, [MarshalAs(UnmanagedType.LPWStr)] string hopperName, ObjectResultCallback callback, IntPtr userData);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool MatchmakingServiceManager_GetMatchTicketDetailsAsync(int userId, [MarshalAs(UnmanagedType.LPWStr)] string serviceConfigurationId, [MarshalAs(UnmanagedType.LPWStr)] string hopperName, [MarshalAs(UnmanagedType.LPWStr)] string ticketId, ObjectResultCallback callback, IntPtr userData);
    }
}
