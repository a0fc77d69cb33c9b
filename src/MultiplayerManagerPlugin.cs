/*
 * Declares the native functions behind the static MultiplayerManager class. Unlike the session
 * plugins, these take no object pointer and work on a single native manager. Strings cross as
 * UTF-16. Arrays cross either as UTF-16 string pointer arrays or as raw IntPtr arrays, each with
 * its own count parameter. Results come back as enums, a raw Int64 wait time, one-byte bools, or
 * pointers to native objects that the managed side wraps or treats as absent when zero.
 */
using System;
using System.Runtime.InteropServices;
using UnityPlugin;

namespace Multiplayer
{
    public class MultiplayerManagerPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_Initialize(
            [MarshalAs(UnmanagedType.LPWStr)] string lobbySessionTemplateName);

        /// <summary>
        /// TimeSpan is marshaled as a struct by value, so native code receives its in-memory
        /// layout.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_FindMatch(
            [MarshalAs(UnmanagedType.LPWStr)] string hopperName,
            [MarshalAs(UnmanagedType.LPWStr)] string attributes,
            TimeSpan timeout);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_CancelMatch();

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_JoinLobby(
            [MarshalAs(UnmanagedType.LPWStr)] string handleId,
            int userId);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_JoinLobbyFromProtocolActivationUri(
            [MarshalAs(UnmanagedType.LPWStr)] string uri,
            int userId);

        /// <summary>
        /// The user xuid array is marshaled as UTF-16 string pointers. The managed caller passes
        /// count 0 for a null array.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_JoinLobbyForUsers(
            [MarshalAs(UnmanagedType.LPWStr)] string handleId,
            [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] userXuids,
            int numUserXuids);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_JoinLobbyFromProtocolActivationUriForUsers(
            [MarshalAs(UnmanagedType.LPWStr)] string uri,
            [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] userXuids,
            int numUserXuids);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_InvitePartyToGame();

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_JoinGameFromLobby(
            [MarshalAs(UnmanagedType.LPWStr)] string sessionTemplateName);

        /// <summary>
        /// The count here is UInt32, while the other array functions in this class use int.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_JoinGame(
            [MarshalAs(UnmanagedType.LPWStr)] string sessionName,
            [MarshalAs(UnmanagedType.LPWStr)] string sessionTemplateName,
            [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] xboxUserIds,
            UInt32 numXboxUserIds);     

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_LeaveGame();

        /// <summary>
        /// Returns a pointer to a native event list, or zero when there is none. The managed caller
        /// maps zero to null.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerManager_DoWork();     

        /// <summary>
        /// The Joinability enum is passed by value as its underlying integer.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_SetJoinInProgress(Joinability joinability);

        /// <summary>
        /// Receives native measurement pointers, not managed objects. The managed caller may pass a
        /// null array with count 0.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_SetQualityOfServiceMeasurements(
            IntPtr[] measurements,
            int numMeasurements);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern MatchStatus MultiplayerManager_MatchStatus();

        /// <summary>
        /// Returns the raw wait time. MultiplayerManager converts it to a TimeSpan with
        /// Utils.MarshalTimeSpan.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern Int64 MultiplayerManager_EstimatedMatchWaitTime();

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerManager_LobbySession();

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerManager_GameSession();

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern Joinability MultiplayerManager_Joinability();

        /// <summary>
        /// The bool is returned as one byte, matching the setter below.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool MultiplayerManager_AutoFillMembersDuringMatchmaking();

        /// <summary>
        /// The flag is sent as a single byte.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManager_SetAutoFillMembersDuringMatchmaking([MarshalAs(UnmanagedType.U1)] bool val);
    }
}
