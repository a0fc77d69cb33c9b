/*
 * Provides a static managed front end over the native multiplayer manager, holding no state of its
 * own. Commands forward to MultiplayerManagerPlugin, and array arguments get an explicit count
 * that is zero when the array is null. DoWork, LobbySession and GameSession turn native pointers
 * into managed wrappers, returning null for a zero pointer and a fresh wrapper otherwise. Wrappers
 * from separate reads do not share the caches of earlier ones.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
    public class MultiplayerManager
    {
        public static void Initialize(string lobbySessionTemplateName)
        {
            // Passes the lobby session template name through as a UTF-16 string.
            MultiplayerManagerPlugin.MultiplayerManager_Initialize(lobbySessionTemplateName);
        }

        public static void FindMatch(
            string hopperName, 
            string attributes,
            TimeSpan timeout)
        {
            // The TimeSpan is handed to native code by value as a struct.
            MultiplayerManagerPlugin.MultiplayerManager_FindMatch(hopperName, attributes, timeout);
        }

        public static void CancelMatch()
        {
            MultiplayerManagerPlugin.MultiplayerManager_CancelMatch();
        }
        
        public static void JoinLobby(string handleId, int userId)
        {
            MultiplayerManagerPlugin.MultiplayerManager_JoinLobby(handleId, userId);
        }

        public static void JoinLobbyFromProtocolActivationUri(string uri, int userId)
        {
            MultiplayerManagerPlugin.MultiplayerManager_JoinLobbyFromProtocolActivationUri(uri, userId);
        }

        public static void JoinLobbyForUsers(string handleId, string[] userXuids)
        {
            // A null array is sent with count 0 instead of throwing. Three xuids would be sent
            // with count 3.
            MultiplayerManagerPlugin.MultiplayerManager_JoinLobbyForUsers(handleId, userXuids, userXuids != null ? userXuids.Length : 0);
        }

        public static void JoinLobbyFromProtocolActivationUriForUsers(string uri, string[] userXuids)
        {
            MultiplayerManagerPlugin.MultiplayerManager_JoinLobbyFromProtocolActivationUriForUsers(uri, userXuids, userXuids != null ? userXuids.Length : 0);
        }

        public static void InvitePartyToGame()
        {
            MultiplayerManagerPlugin.MultiplayerManager_InvitePartyToGame();
        }

        public static void JoinGameFromLobby(string sessionTemplateName)
        {
            MultiplayerManagerPlugin.MultiplayerManager_JoinGameFromLobby(sessionTemplateName);
        }   

        public static void JoinGame(string sessionName, string sessionTemplateName, string[] xboxUserIds = null)
        {
            // The native JoinGame takes an unsigned count, unlike the int counts used by the lobby
            // joins, so the length is cast to UInt32. It stays 0 when xboxUserIds is null.
            UInt32 numXboxUserIds = 0;
            if (xboxUserIds != null)
            {
                numXboxUserIds = (UInt32)xboxUserIds.Length;
            }
            MultiplayerManagerPlugin.MultiplayerManager_JoinGame(sessionName, sessionTemplateName, xboxUserIds, numXboxUserIds);

        }
        public static void LeaveGame()
        {
            MultiplayerManagerPlugin.MultiplayerManager_LeaveGame();
        }

        public static MultiplayerEventList DoWork()
        {
            // Returns null when native code yields a zero pointer. Callers must check for null
            // before using the event list.
            var eventsPtr = MultiplayerManagerPlugin.MultiplayerManager_DoWork();
            if (eventsPtr == IntPtr.Zero)
                return null;

            return new MultiplayerEventList(eventsPtr);

        }

        public static void SetJoinInProgress(Joinability joinability)
        {
            MultiplayerManagerPlugin.MultiplayerManager_SetJoinInProgress(joinability);
        }

        public static MatchStatus MatchStatus
        {
            get { return MultiplayerManagerPlugin.MultiplayerManager_MatchStatus(); }
        }

        public static TimeSpan EstimatedMatchWaitTime
        {
            // Passes the native function itself as a delegate to Utils.MarshalTimeSpan, which
            // converts the Int64 it returns into a TimeSpan.
            get { return Utils.MarshalTimeSpan(MultiplayerManagerPlugin.MultiplayerManager_EstimatedMatchWaitTime); }
        }

        public static MultiplayerLobbySession LobbySession
        {
            get 
            {
                // A new MultiplayerLobbySession is built on every read. Each one releases the
                // native pointer when it is disposed or finalized.
                var lobbySessionPtr = MultiplayerManagerPlugin.MultiplayerManager_LobbySession();
                if (lobbySessionPtr == IntPtr.Zero)
                    return null;
                return new MultiplayerLobbySession(lobbySessionPtr);
            }
        }

        public static MultiplayerGameSession GameSession
        {
            get 
            {
                var gameSessionPtr = MultiplayerManagerPlugin.MultiplayerManager_GameSession();
                if (gameSessionPtr == IntPtr.Zero)
                    return null;

                // A new wrapper is created on every read, so nothing is cached across calls.
                return new MultiplayerGameSession(gameSessionPtr);
            }
        }
    
        public static void SetQualityOfServiceMeasurements(MultiplayerQualityOfServiceMeasurements[] measurements)
        {
            // A null array and an empty array both send a null pointer array. Their counts are 0
            // and measurements.Length, which is also 0.
            IntPtr[] nativeMeasurements = null;
            if (measurements != null)
            {
                if (measurements.Length != 0)
                {
                    nativeMeasurements = new IntPtr[measurements.Length];
                    for (int measurementIndex = 0; measurementIndex < measurements.Length; measurementIndex++)
                    {
                        // Only native pointers are sent. With two measurements, nativeMeasurements
                        // holds two pointers and the count is 2. A null element throws here.
                        nativeMeasurements[measurementIndex] = measurements[measurementIndex].GetNativePtr();
                    }
                }
            }

            MultiplayerManagerPlugin.MultiplayerManager_SetQualityOfServiceMeasurements(
                nativeMeasurements, 
                measurements != null ? measurements.Length : 0);
        }

        public static Joinability Joinability                        
        {                                                            
            get { return MultiplayerManagerPlugin.MultiplayerManager_Joinability(); }
        }

        /// <summary>
        /// Both the getter and the setter go straight to native code, so the value always reflects
        /// the native side.
        /// </summary>
        public static bool AutoFillMembersDuringMatchmaking                        
        {                                                            
            get { return MultiplayerManagerPlugin.MultiplayerManager_AutoFillMembersDuringMatchmaking(); }
            set { MultiplayerManagerPlugin.MultiplayerManager_SetAutoFillMembersDuringMatchmaking(value); }
        }
    }
}
