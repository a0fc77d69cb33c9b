/*
 * Wraps a native handle to session constants, which MultiplayerSession.SessionConstants produces.
 * Most members are getters that pass m_Self to MultiplayerSessionConstantsPlugin. Boolean values
 * arrive as integers, and only 1 counts as true. Numbers are read fresh on every access. Strings
 * go through a UnityPlugin.Utils helper with a backing field. Lists and requirement objects are
 * wrapped once and kept. Only the member limit and the visibility can be written. Dispose or the
 * finalizer releases the handle once and zeroes it.
 */
using System;
using UnityAOT;

namespace Multiplayer
{
    public class MultiplayerSessionConstants : IWrappedObject, IDisposable
    {
        /// <summary>
        /// Native constants handle. Getters pass it unchecked, even when it is zero.
        /// </summary>
        private IntPtr m_Self;
        
        /// <summary>
        /// Backing field that CustomConstantsJson passes by ref to MarshalCachedString. It starts
        /// out null.
        /// </summary>
        private string m_CustomConstantsJson;
        
        /// <summary>
        /// Set on the first InitiatorXboxUserIds read whatever pointer native code returns.
        /// </summary>
        private InitiatorXboxUserIdsList m_InitiatorXboxUserIds;
        
        /// <summary>
        /// Set only once native code returns a non-zero pointer. A zero result leaves it null, so
        /// the next read tries again.
        /// </summary>
        private MultiplayerManagedInitialization m_ManagedInitialization;
        
        /// <summary>
        /// Backing field that MeasurementServerAddressesJson passes by ref to MarshalCachedString.
        /// </summary>
        private string m_MeasurementServerAddressesJson;
        
        private MultiplayerPeerToHostRequirements m_PeerToHostRequirements;
        
        private MultiplayerPeerToPeerRequirements m_PeerToPeerRequirements;
        
        /// <summary>
        /// Writes straight to native code. MaxMembersInSession reads native code on each access
        /// rather than caching.
        /// </summary>
        public void SetMaxMembersInSession(uint val)
        {
            MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_SetMaxMembersInSession(m_Self, val);
        }
        
        public bool CapabilitiesConnectivity
        {
            get
            {
                // Only an exact 1 counts as true. This applies to every integer-backed flag in
                // this class.
                return (MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_CapabilitiesConnectivity(m_Self) == 1);
            }
        }
        
        public bool CapabilitiesGameplay
        {
            get
            {
                return (MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_CapabilitiesGameplay(m_Self) == 1);
            }
        }
        
        public bool CapabilitiesLarge
        {
            get
            {
                return (MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_CapabilitiesLarge(m_Self) == 1);
            }
        }
        
        public bool CapabilitiesSuppressPresenceActivityCheck
        {
            get
            {
                return (MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_CapabilitiesSuppressPresenceActivityCheck(m_Self) == 1);
            }
        }
        
        public string CustomConstantsJson
        {
            get
            {
                // The delegate reads m_Self when the helper calls it, so it uses the handle that
                // is current at that moment.
                return UnityPlugin.Utils.MarshalCachedString(ref m_CustomConstantsJson, delegate() { return MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_CustomConstantsJson(m_Self); });
            }
        }
        
        public bool EnableMetricsBandwidthDown
        {
            get
            {
                return (MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_EnableMetricsBandwidthDown(m_Self) == 1);
            }
        }
        
        public bool EnableMetricsBandwidthUp
        {
            get
            {
                return (MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_EnableMetricsBandwidthUp(m_Self) == 1);
            }
        }
        
        public bool EnableMetricsCustom
        {
            get
            {
                return (MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_EnableMetricsCustom(m_Self) == 1);
            }
        }
        
        public bool EnableMetricsLatency
        {
            get
            {
                return (MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_EnableMetricsLatency(m_Self) == 1);
            }
        }
        
        public InitiatorXboxUserIdsList InitiatorXboxUserIds
        {
            get
            {
                if ((m_InitiatorXboxUserIds == null))
                {
                    // The list wrapper is created whatever pointer comes back, zero included, and
                    // is reused afterwards.
                    m_InitiatorXboxUserIds = new InitiatorXboxUserIdsList(MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_InitiatorXboxUserIds(m_Self));
                }
                return m_InitiatorXboxUserIds;
            }
        }
        
        public MultiplayerManagedInitialization ManagedInitialization
        {
            get
            {
                if ((m_ManagedInitialization == null))
                {
                    // Same pattern as the SessionConstants getter on the session: cache only a
                    // non-zero pointer, otherwise return null and ask again next time.
                    System.IntPtr extPtr = MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_ManagedInitialization(m_Self);
                    if ((extPtr != System.IntPtr.Zero))
                    {
                        m_ManagedInitialization = new MultiplayerManagedInitialization(extPtr);
                    }
                }
                return m_ManagedInitialization;
            }
        }
        
        public uint MaxMembersInSession
        {
            get
            {
                return MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_MaxMembersInSession(m_Self);
            }
        }
        
        public string MeasurementServerAddressesJson
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_MeasurementServerAddressesJson, delegate() { return MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_MeasurementServerAddressesJson(m_Self); });
            }
        }
        
        /// <summary>
        /// This timeout and the other long timeouts here are returned exactly as native code
        /// supplies them, with no conversion.
        /// </summary>
        public long MemberInactiveTimeout
        {
            get
            {
                return MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_MemberInactiveTimeout(m_Self);
            }
        }
        
        public long MemberReadyTimeout
        {
            get
            {
                return MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_MemberReadyTimeout(m_Self);
            }
        }
        
        public long MemberReservationTimeout
        {
            get
            {
                return MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_MemberReservationTimeout(m_Self);
            }
        }
        
        /// <summary>
        /// A read and write property despite its name. The getter casts the native value to the
        /// enum unchecked, and the setter sends the enum value converted to uint.
        /// </summary>
        public MultiplayerSessionVisibility GetMultiplayerSessionVisibility
        {
            get
            {
                return ((MultiplayerSessionVisibility)(MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_MultiplayerSessionVisibility(m_Self)));
            }
            set
            {
                MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_SetMultiplayerSessionVisibility(m_Self, ((uint)(value)));
            }
        }
        
        public MultiplayerPeerToHostRequirements PeerToHostRequirements
        {
            get
            {
                if ((m_PeerToHostRequirements == null))
                {
                    // Cached after the first non-zero pointer. Before then each read calls native
                    // code again and may return null.
                    System.IntPtr extPtr = MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_PeerToHostRequirements(m_Self);
                    if ((extPtr != System.IntPtr.Zero))
                    {
                        m_PeerToHostRequirements = new MultiplayerPeerToHostRequirements(extPtr);
                    }
                }
                return m_PeerToHostRequirements;
            }
        }
        
        public MultiplayerPeerToPeerRequirements PeerToPeerRequirements
        {
            get
            {
                if ((m_PeerToPeerRequirements == null))
                {
                    // Same lazy caching as PeerToHostRequirements, built over the peer-to-peer
                    // requirements pointer.
                    System.IntPtr extPtr = MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_PeerToPeerRequirements(m_Self);
                    if ((extPtr != System.IntPtr.Zero))
                    {
                        m_PeerToPeerRequirements = new MultiplayerPeerToPeerRequirements(extPtr);
                    }
                }
                return m_PeerToPeerRequirements;
            }
        }
        
        public long SessionEmptyTimeout
        {
            get
            {
                return MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_SessionEmptyTimeout(m_Self);
            }
        }
        
        public bool CapabilitiesConnectionRequiredForActiveMember
        {
            get
            {
                return (MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_CapabilitiesConnectionRequiredForActiveMember(m_Self) == 1);
            }
        }
        
        public bool CapabilitiesCrossplay
        {
            get
            {
                return (MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_CapabilitiesCrossplay(m_Self) == 1);
            }
        }
        
        public bool CapabilitiesUserAuthorizationStyle
        {
            get
            {
                return (MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_CapabilitiesUserAuthorizationStyle(m_Self) == 1);
            }
        }
        
        /// <summary>
        /// Stores the handle unchecked, which means a zero handle yields an object whose getters
        /// all send zero.
        /// </summary>
        public MultiplayerSessionConstants(System.IntPtr self)
        {
            this.SetNativePtr(self);
        }
        
        public MultiplayerSessionConstants()
        {
            m_Self = System.IntPtr.Zero;
        }
        
        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
        }
        
        public IntPtr GetNativePtr()
        {
            return m_Self;
        }
        
        ~MultiplayerSessionConstants()
        {
            this.DisposeImpl();
        }
        
        public void Dispose()
        {
            this.DisposeImpl();
            System.GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// The zero check combined with the reset keeps the native dispose to one call, even when
        /// both Dispose and the finalizer run.
        /// </summary>
        private void DisposeImpl()
        {
            if ((m_Self != System.IntPtr.Zero))
            {
                MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_Dispose(m_Self);
                m_Self = System.IntPtr.Zero;
            }
        }
    }
}
