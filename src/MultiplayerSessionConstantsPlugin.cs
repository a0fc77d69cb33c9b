/*
 * Declares the native Multiplayer library's entry points for a session-constants object reached
 * through an IntPtr handle. Unlike the capabilities class, this one has no create call: it reads
 * from an existing handle, sets the member limit and the visibility, and releases the handle
 * through Dispose. Values cross the boundary as int, uint, long or further IntPtr values. The
 * InitiatorXboxUserIds calls form a small group of their own: fetch, size with Length, index with
 * GetAt, and release with their own Dispose.
 */
using System.Runtime.InteropServices;

namespace Multiplayer
{
    public class MultiplayerSessionConstantsPlugin
    {
        /// <summary>
        /// Takes an unsigned count, so a negative limit cannot be passed. The MaxMembersInSession
        /// getter further down also uses uint.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionConstants_SetMaxMembersInSession(System.IntPtr self, uint val);

        /// <summary>
        /// The capability getters return int, not bool, so the caller converts each flag itself.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionConstants_CapabilitiesConnectivity(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionConstants_CapabilitiesGameplay(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionConstants_CapabilitiesLarge(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionConstants_CapabilitiesSuppressPresenceActivityCheck(System.IntPtr self);

        /// <summary>
        /// Returns a raw pointer rather than a managed string, so the caller has to convert it with
        /// a Marshal method that matches the native string encoding.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern System.IntPtr MultiplayerSessionConstants_CustomConstantsJson(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionConstants_EnableMetricsBandwidthDown(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionConstants_EnableMetricsBandwidthUp(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionConstants_EnableMetricsCustom(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionConstants_EnableMetricsLatency(System.IntPtr self);

        /// <summary>
        /// Length, GetAt and Dispose with the InitiatorXboxUserIds prefix work together with this
        /// call. Length gives the count, so valid idx values for GetAt run from 0 to Length-1; for
        /// a count of 3, that is idx 0, 1 and 2.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern System.IntPtr MultiplayerSessionConstants_InitiatorXboxUserIds(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerSessionConstants_InitiatorXboxUserIds_Length(System.IntPtr self);

        /// <summary>
        /// Each entry comes back as an IntPtr, so the caller turns it into a managed value itself.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern System.IntPtr MultiplayerSessionConstants_InitiatorXboxUserIds_GetAt(System.IntPtr self, uint idx);

        /// <summary>
        /// Releases the InitiatorXboxUserIds data separately from
        /// MultiplayerSessionConstants_Dispose.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionConstants_InitiatorXboxUserIds_Dispose(System.IntPtr self);

        /// <summary>
        /// Returns another native handle, not a value.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern System.IntPtr MultiplayerSessionConstants_ManagedInitialization(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerSessionConstants_MaxMembersInSession(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern System.IntPtr MultiplayerSessionConstants_MeasurementServerAddressesJson(System.IntPtr self);

        /// <summary>
        /// The three member timeouts and SessionEmptyTimeout are read as 64-bit long values, and
        /// none of them has a setter here.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MultiplayerSessionConstants_MemberInactiveTimeout(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MultiplayerSessionConstants_MemberReadyTimeout(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MultiplayerSessionConstants_MemberReservationTimeout(System.IntPtr self);

        /// <summary>
        /// Visibility is read and written as an unsigned int, so the caller casts between this
        /// number and its own representation.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerSessionConstants_MultiplayerSessionVisibility(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionConstants_SetMultiplayerSessionVisibility(System.IntPtr self, uint val);

        /// <summary>
        /// Both requirement getters return further native handles, not plain values.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern System.IntPtr MultiplayerSessionConstants_PeerToHostRequirements(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern System.IntPtr MultiplayerSessionConstants_PeerToPeerRequirements(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MultiplayerSessionConstants_SessionEmptyTimeout(System.IntPtr self);

        /// <summary>
        /// These three capability values are read as int here and, unlike in the capabilities
        /// class, have no setters.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionConstants_CapabilitiesConnectionRequiredForActiveMember(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionConstants_CapabilitiesCrossplay(System.IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerSessionConstants_CapabilitiesUserAuthorizationStyle(System.IntPtr self);

        /// <summary>
        /// Ends use of the constants handle, so it is the last call to make with it.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSessionConstants_Dispose(System.IntPtr self);
    }
}
