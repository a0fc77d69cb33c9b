/*
 * Wraps a native multiplayer session handle kept in m_Self and exposes it as a managed object. The
 * static Create and CreateAs methods get a handle from MultiplayerSessionPlugin and return null
 * instead of a wrapper when that handle is zero. Most instance methods pass m_Self straight to a
 * matching MultiplayerSessionPlugin function. SetCurrentUserQualityOfServiceMeasurements instead
 * uses an entry point declared in this class. Getters work in one of three ways: they read numbers
 * and enums fresh on every call, they hand a backing field and a reader delegate to a
 * UnityPlugin.Utils helper for strings and dates, or they build a child wrapper once and keep it.
 * Dispose or the finalizer releases the handle once and then zeroes it.
 */
using System;
using System.Runtime.InteropServices;
using UnityAOT;

namespace Multiplayer
{
    public class MultiplayerSession : IWrappedObject, IDisposable
    {
        /// <summary>
        /// Native session handle. It is zero after the parameterless constructor and after
        /// DisposeImpl. Instance methods pass it to native code without checking it, so calls made
        /// after Dispose send a zero handle.
        /// </summary>
        private IntPtr m_Self;
        
        /// <summary>
        /// Holds the CurrentUser wrapper once a non-zero pointer has been read. Nothing in this
        /// class clears or replaces it afterwards.
        /// </summary>
        private MultiplayerSessionMember m_CurrentUser;
        
        /// <summary>
        /// Backing storage that DateOfNextTimer passes by ref to
        /// UnityPlugin.Utils.MarshalCachedDateTime. It starts as default(DateTime). The string and
        /// date fields below follow the same pattern for their own getters.
        /// </summary>
        private System.DateTime m_DateOfNextTimer;
        
        private string m_ETag;
        
        /// <summary>
        /// Set on the first HostCandidates read whatever pointer native code returns, zero
        /// included.
        /// </summary>
        private HostCandidatesList m_HostCandidates;
        
        private System.DateTime m_InitializingStageStartTime;
        
        /// <summary>
        /// Set on the first Members read whatever pointer native code returns, zero included.
        /// </summary>
        private MultiplayerSessionMemberList m_Members;
        
        private string m_MultiplayerCorrelationId;
        
        private string m_ServersJson;
        
        private MultiplayerSessionConstants m_SessionConstants;
        
        private string m_SearchHandleId;
        
        private MultiplayerSessionProperties m_SessionProperties;
        
        private ServicesMultiplayerSessionReference m_SessionReference;
        
        private System.DateTime m_StartTime;
        
        private string m_Branch;
        
        private MultiplayerSessionMatchmakingServer m_MatchmakingServer;
        
        /// <summary>
        /// Declared directly here with StdCall, so the entry point name and signature must match
        /// the native export. measurements carries native handles, not managed objects, and
        /// numMeasurements is its intended length.
        /// </summary>
        [DllImport("Multiplayer", EntryPoint="MultiplayerSession_SetCurrentUserQualityOfServiceMeasurements", CallingConvention=CallingConvention.StdCall)]
        public static extern void MultiplayerSession_SetCurrentUserQualityOfServiceMeasurements(IntPtr self, IntPtr[] measurements, int numMeasurements);
        
        /// <summary>
        /// A null reference is sent as a zero pointer. A zero result becomes null rather than a
        /// wrapper, so callers must check for null before using the session.
        /// </summary>
        public static MultiplayerSession Create(int userId, ServicesMultiplayerSessionReference multiplayerSessionReference)
        {
            System.IntPtr extPtr = MultiplayerSessionPlugin.MultiplayerSession_Create(userId, ((multiplayerSessionReference != null) ? multiplayerSessionReference.GetNativePtr() : System.IntPtr.Zero));
            if ((extPtr == System.IntPtr.Zero))
            {
                return null;
            }
            return new MultiplayerSession(extPtr);
        }
        
        /// <summary>
        /// The caller supplies initiatorSize, and nothing here derives it from
        /// initiatorXboxUserIds.Length, so the caller keeps the two consistent.
        /// SetServerConnectionStringCandidates, by contrast, computes its count from the array.
        /// </summary>
        public static MultiplayerSession CreateAs(int userId, ServicesMultiplayerSessionReference multiplayerSessionReference, uint maxMembersInSession, bool clientMatchmakingCapable, MultiplayerSessionVisibility multiplayerSessionVisibility, string[] initiatorXboxUserIds, uint initiatorSize, string sessionCustomConstantsJson)
        {
            System.IntPtr extPtr = MultiplayerSessionPlugin.MultiplayerSession_CreateAs(userId, ((multiplayerSessionReference != null) ? multiplayerSessionReference.GetNativePtr() : System.IntPtr.Zero), maxMembersInSession, clientMatchmakingCapable, multiplayerSessionVisibility, initiatorXboxUserIds, initiatorSize, sessionCustomConstantsJson);
            if ((extPtr == System.IntPtr.Zero))
            {
                return null;
            }
            return new MultiplayerSession(extPtr);
        }
        
        public void AddMemberReservation(string xboxUserId, string memberCustomConstantsJson)
        {
            MultiplayerSessionPlugin.MultiplayerSession_AddMemberReservation(m_Self, xboxUserId, memberCustomConstantsJson);
        }
        
        public void AddMemberReservationEx(string xboxUserId, string memberCustomConstantsJson, bool initializeRequested)
        {
            MultiplayerSessionPlugin.MultiplayerSession_AddMemberReservationEx(m_Self, xboxUserId, memberCustomConstantsJson, initializeRequested);
        }
        
        public void DeleteCurrentUserMemberCustomPropertyJson(string name)
        {
            MultiplayerSessionPlugin.MultiplayerSession_DeleteCurrentUserMemberCustomPropertyJson(m_Self, name);
        }
        
        public void DeleteSessionCustomPropertyJson(string name)
        {
            MultiplayerSessionPlugin.MultiplayerSession_DeleteSessionCustomPropertyJson(m_Self, name);
        }
        
        /// <summary>
        /// Builds a new member wrapper on every successful call. That wrapper is separate from the
        /// one CurrentUser keeps in m_CurrentUser. A zero pointer returns null.
        /// </summary>
        public MultiplayerSessionMember Join(string memberCustomConstantsJson)
        {
            System.IntPtr extPtr = MultiplayerSessionPlugin.MultiplayerSession_Join(m_Self, memberCustomConstantsJson);
            if ((extPtr == System.IntPtr.Zero))
            {
                return null;
            }
            return new MultiplayerSessionMember(extPtr);
        }
        
        /// <summary>
        /// joinWithActiveStatus defaults to false, so existing two-argument callers keep that
        /// behaviour. As with Join, a zero pointer yields null.
        /// </summary>
        public MultiplayerSessionMember JoinEx(string memberCustomConstantsJson, bool initializeRequested, bool joinWithActiveStatus = false)
        {
            System.IntPtr extPtr = MultiplayerSessionPlugin.MultiplayerSession_JoinEx(m_Self, memberCustomConstantsJson, initializeRequested, joinWithActiveStatus);
            if ((extPtr == System.IntPtr.Zero))
            {
                return null;
            }
            return new MultiplayerSessionMember(extPtr);
        }
        
        public void Leave()
        {
            MultiplayerSessionPlugin.MultiplayerSession_Leave(m_Self);
        }
        
        public void SetCurrentUserMemberCustomPropertyJson(string name, string valueJson)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetCurrentUserMemberCustomPropertyJson(m_Self, name, valueJson);
        }
        
        /// <summary>
        /// The group is passed as a raw native pointer, which the caller must own and keep valid
        /// for the call.
        /// </summary>
        public void SetCurrentUserMembersInGroup(System.IntPtr membersInGroup)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetCurrentUserMembersInGroup(m_Self, membersInGroup);
        }
        
        public void SetCurrentUserQualityOfServiceServerMeasurementsJson(string serverMeasurementsJson)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetCurrentUserQualityOfServiceServerMeasurementsJson(m_Self, serverMeasurementsJson);
        }
        
        public void SetCurrentUserSecureDeviceAddressBase64(string value)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetCurrentUserSecureDeviceAddressBase64(m_Self, value);
        }
        
        public void SetCurrentUserStatus(MultiplayerSessionMemberStatus status)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetCurrentUserStatus(m_Self, status);
        }
        
        public void SetHostDeviceToken(string hostDeviceToken)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetHostDeviceToken(m_Self, hostDeviceToken);
        }
        
        public void SetInitializationStatus(bool initializationSucceeded)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetInitializationStatus(m_Self, initializationSucceeded);
        }
        
        /// <summary>
        /// Sends exactly the same native call and arguments as SetMemberInitialization, so both
        /// methods behave identically.
        /// </summary>
        [System.Obsolete("Call SetMemberInitialization instead")]
        public void SetManagedInitialization(long joinTimeout, long measurementTimeout, long evaluationTimeout, bool autoEvalute, uint membersNeededToStart)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetManagedInitialization(m_Self, joinTimeout, measurementTimeout, evaluationTimeout, autoEvalute, membersNeededToStart);
        }
        
        public void SetMemberInitialization(long joinTimeout, long measurementTimeout, long evaluationTimeout, bool autoEvalute, uint membersNeededToStart)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetManagedInitialization(m_Self, joinTimeout, measurementTimeout, evaluationTimeout, autoEvalute, membersNeededToStart);
        }
        
        public void SetMatchmakingProperties(MatchmakingStatus matchmakingStatus, string matchmakingStatusDetails, long matchmakingEstimatedWaitTime, ServicesMultiplayerSessionReference matchmakingTargetSessionReference, string matchmakingTargetSessionConstantsJson)
        {
            // A null target reference is sent as a zero pointer; the other arguments go through
            // unchanged.
            MultiplayerSessionPlugin.MultiplayerSession_SetMatchmakingProperties(m_Self, matchmakingStatus, matchmakingStatusDetails, matchmakingEstimatedWaitTime, ((matchmakingTargetSessionReference != null) ? matchmakingTargetSessionReference.GetNativePtr() : System.IntPtr.Zero), matchmakingTargetSessionConstantsJson);
        }
        
        public void SetMatchmakingResubmit(bool matchResubmit)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetMatchmakingResubmit(m_Self, matchResubmit);
        }
        
        public void SetMatchmakingServerConnectionPath(string serverConnectionPath)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetMatchmakingServerConnectionPath(m_Self, serverConnectionPath);
        }
        
        public void SetMatchmakingTargetSessionConstantsJson(string matchmakingTargetSessionConstantsJson)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetMatchmakingTargetSessionConstantsJson(m_Self, matchmakingTargetSessionConstantsJson);
        }
        
        public void SetMaxMembersInSession(uint maxMembersInSession)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetMaxMembersInSession(m_Self, maxMembersInSession);
        }
        
        /// <summary>
        /// Takes a raw native pointer to the addresses, unlike SetServerConnectionStringCandidates,
        /// which takes a managed array.
        /// </summary>
        public void SetMeasurementServerAddresses(System.IntPtr measurementServerAddresses)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetMeasurementServerAddresses(m_Self, measurementServerAddresses);
        }
        
        public void SetPeerToHostRequirements(long latencyMaximum, uint bandwidthDownMinimumInKilobitsPerSecond, uint bandwidthUpMinimumInKilobitsPerSecond, MultiplayMetrics hostSelectionMetric)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetPeerToHostRequirements(m_Self, latencyMaximum, bandwidthDownMinimumInKilobitsPerSecond, bandwidthUpMinimumInKilobitsPerSecond, hostSelectionMetric);
        }
        
        public void SetPeerToPeerRequirements(long latencyMaximum, uint bandwidthMinimumInKilobitsPerSecond)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetPeerToPeerRequirements(m_Self, latencyMaximum, bandwidthMinimumInKilobitsPerSecond);
        }
        
        public void SetQualityOfServiceConnectivityMetrics(bool enableLatencyMetric, bool enableBandwidthDownMetric, bool enableBandwidthUpMetric, bool enableCustomMetric)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetQualityOfServiceConnectivityMetrics(m_Self, enableLatencyMetric, enableBandwidthDownMetric, enableBandwidthUpMetric, enableCustomMetric);
        }
        
        public void SetServerConnectionStringCandidates(string[] serverConnectionStringCandidates)
        {
            // The count is computed here from the array. A null array is sent together with count
            // 0. For example, three candidates send the array and 3u.
            MultiplayerSessionPlugin.MultiplayerSession_SetServerConnectionStringCandidates(m_Self, serverConnectionStringCandidates, (uint)((serverConnectionStringCandidates != null) ? serverConnectionStringCandidates.Length : 0));
        }
        
        public void SetSessionCapabilities(MultiplayerSessionCapabilities capabilities)
        {
            // A null capabilities object is sent as a zero pointer. A non-null one contributes its
            // current native handle, so it must not be disposed before this call.
            MultiplayerSessionPlugin.MultiplayerSession_SetSessionCapabilities(m_Self, ((capabilities != null) ? capabilities.GetNativePtr() : System.IntPtr.Zero));
        }
        
        public void SetSessionCustomPropertyJson(string name, string valueJson)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetSessionCustomPropertyJson(m_Self, name, valueJson);
        }
        
        public void SetTimeouts(long reservedRemovalTimeout, long inactiveRemovalTimeout, long readyRemovalTimeout, long sessionEmptyTimeout)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetTimeouts(m_Self, reservedRemovalTimeout, inactiveRemovalTimeout, readyRemovalTimeout, sessionEmptyTimeout);
        }
        
        public void SetVisibility(MultiplayerSessionVisibility visibility)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetVisibility(m_Self, visibility);
        }
        
        public void SetServersJson(string val)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetServersJson(m_Self, val);
        }
        
        /// <summary>
        /// This method is static and does not use m_Self. Either argument may be null and is then
        /// compared as a zero pointer. The result is whatever change-type flags native code
        /// reports.
        /// </summary>
        public static UnityPlugin.MultiplayerSessionChangeTypes CompareMultiplayerSessions(MultiplayerSession current, MultiplayerSession other)
        {
            return MultiplayerSessionPlugin.MultiplayerSession_CompareMultiplayerSessions(((current != null) ? current.GetNativePtr() : System.IntPtr.Zero), ((other != null) ? other.GetNativePtr() : System.IntPtr.Zero));
        }
        
        public void SetClosed(bool closed)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetClosed(m_Self, closed);
        }
        
        public void SetSessionChangeSubscription(UnityPlugin.MultiplayerSessionChangeTypes changeTypes)
        {
            MultiplayerSessionPlugin.MultiplayerSession_SetSessionChangeSubscription(m_Self, changeTypes);
        }
        
        /// <summary>
        /// Asks native code for the current member on first read and caches the wrapper only when
        /// the pointer is non-zero. While native code returns zero, each read tries again and
        /// returns null. Once cached, later reads return the same wrapper without calling native
        /// code.
        /// </summary>
        public MultiplayerSessionMember CurrentUser
        {
            get
            {
                if ((m_CurrentUser == null))
                {
                    System.IntPtr extPtr = MultiplayerSessionPlugin.MultiplayerSession_CurrentUser(m_Self);
                    if ((extPtr != System.IntPtr.Zero))
                    {
                        m_CurrentUser = new MultiplayerSessionMember(extPtr);
                    }
                }
                return m_CurrentUser;
            }
        }
        
        public System.DateTime DateOfNextTimer
        {
            get
            {
                // The delegate captures this instance and reads m_Self only when the helper calls
                // it, so it uses whatever handle is current at that moment.
                return UnityPlugin.Utils.MarshalCachedDateTime(ref m_DateOfNextTimer, delegate() { return MultiplayerSessionPlugin.MultiplayerSession_DateOfNextTimer(m_Self); });
            }
        }
        
        public string ETag
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_ETag, delegate() { return MultiplayerSessionPlugin.MultiplayerSession_ETag(m_Self); });
            }
        }
        
        public HostCandidatesList HostCandidates
        {
            get
            {
                // Unlike CurrentUser, the list wrapper is created even when native code returns
                // zero. After that it is reused for the life of this object.
                if ((m_HostCandidates == null))
                {
                    m_HostCandidates = new HostCandidatesList(MultiplayerSessionPlugin.MultiplayerSession_HostCandidates(m_Self));
                }
                return m_HostCandidates;
            }
        }
        
        public MultiplayerInitializationStage InitializationStage
        {
            get
            {
                // The native value is cast to the enum without a range check. A value with no
                // matching name still comes through as an unnamed enum value.
                return ((MultiplayerInitializationStage)(MultiplayerSessionPlugin.MultiplayerSession_InitializationStage(m_Self)));
            }
        }
        
        public uint InitializingEpisode
        {
            get
            {
                // Read from native code on every access and not cached.
                return MultiplayerSessionPlugin.MultiplayerSession_InitializingEpisode(m_Self);
            }
        }
        
        public System.DateTime InitializingStageStartTime
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedDateTime(ref m_InitializingStageStartTime, delegate() { return MultiplayerSessionPlugin.MultiplayerSession_InitializingStageStartTime(m_Self); });
            }
        }
        
        public MultiplayerSessionMemberList Members
        {
            get
            {
                if ((m_Members == null))
                {
                    // Created once whatever pointer native code returns. Later reads hand back the
                    // same list object.
                    m_Members = new MultiplayerSessionMemberList(MultiplayerSessionPlugin.MultiplayerSession_Members(m_Self));
                }
                return m_Members;
            }
        }
        
        /// <summary>
        /// Read fresh on every access, so it can differ between two reads if native state changes
        /// in between.
        /// </summary>
        public uint MembersAccepted
        {
            get
            {
                return MultiplayerSessionPlugin.MultiplayerSession_MembersAccepted(m_Self);
            }
        }
        
        public string MultiplayerCorrelationId
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_MultiplayerCorrelationId, delegate() { return MultiplayerSessionPlugin.MultiplayerSession_MultiplayerCorrelationId(m_Self); });
            }
        }
        
        public string ServersJson
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_ServersJson, delegate() { return MultiplayerSessionPlugin.MultiplayerSession_ServersJson(m_Self); });
            }
        }
        
        public MultiplayerSessionConstants SessionConstants
        {
            get
            {
                // Follows the same lazy pattern as CurrentUser. A zero pointer leaves the field
                // null, so the next read tries again.
                if ((m_SessionConstants == null))
                {
                    System.IntPtr extPtr = MultiplayerSessionPlugin.MultiplayerSession_SessionConstants(m_Self);
                    if ((extPtr != System.IntPtr.Zero))
                    {
                        m_SessionConstants = new MultiplayerSessionConstants(extPtr);
                    }
                }
                return m_SessionConstants;
            }
        }
        
        public string SearchHandleId
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_SearchHandleId, delegate() { return MultiplayerSessionPlugin.MultiplayerSession_SearchHandleId(m_Self); });
            }
        }
        
        public MultiplayerSessionProperties SessionProperties
        {
            get
            {
                // Cached only once native code returns a non-zero pointer. Until then the getter
                // returns null.
                if ((m_SessionProperties == null))
                {
                    System.IntPtr extPtr = MultiplayerSessionPlugin.MultiplayerSession_SessionProperties(m_Self);
                    if ((extPtr != System.IntPtr.Zero))
                    {
                        m_SessionProperties = new MultiplayerSessionProperties(extPtr);
                    }
                }
                return m_SessionProperties;
            }
        }
        
        public ServicesMultiplayerSessionReference SessionReference
        {
            get
            {
                // Builds a reference wrapper over the session's native reference on first non-zero
                // read and reuses it afterwards.
                if ((m_SessionReference == null))
                {
                    System.IntPtr extPtr = MultiplayerSessionPlugin.MultiplayerSession_SessionReference(m_Self);
                    if ((extPtr != System.IntPtr.Zero))
                    {
                        m_SessionReference = new ServicesMultiplayerSessionReference(extPtr);
                    }
                }
                return m_SessionReference;
            }
        }
        
        public System.DateTime StartTime
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedDateTime(ref m_StartTime, delegate() { return MultiplayerSessionPlugin.MultiplayerSession_StartTime(m_Self); });
            }
        }
        
        public string Branch
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_Branch, delegate() { return MultiplayerSessionPlugin.MultiplayerSession_Branch(m_Self); });
            }
        }
        
        public ulong ChangeNumber
        {
            get
            {
                // Read from native code on every access and not cached.
                return MultiplayerSessionPlugin.MultiplayerSession_ChangeNumber(m_Self);
            }
        }
        
        public UnityPlugin.MultiplayerSessionChangeTypes SubscribedChangeTypes
        {
            get
            {
                // The native value is cast to the flags enum without checking. Bits that the enum
                // does not name are kept.
                return ((UnityPlugin.MultiplayerSessionChangeTypes)(MultiplayerSessionPlugin.MultiplayerSession_SubscribedChangeTypes(m_Self)));
            }
        }
        
        public MultiplayerSessionMatchmakingServer MatchmakingServer
        {
            get
            {
                if ((m_MatchmakingServer == null))
                {
                    // Cached only when non-zero. A null result means native code reported no
                    // server, and the next read asks again.
                    System.IntPtr extPtr = MultiplayerSessionPlugin.MultiplayerSession_MatchmakingServer(m_Self);
                    if ((extPtr != System.IntPtr.Zero))
                    {
                        m_MatchmakingServer = new MultiplayerSessionMatchmakingServer(extPtr);
                    }
                }
                return m_MatchmakingServer;
            }
        }
        
        /// <summary>
        /// Stores the handle without checking for zero. Create and CreateAs do that check before
        /// calling this constructor, but other callers must do it themselves.
        /// </summary>
        public MultiplayerSession(System.IntPtr self)
        {
            this.SetNativePtr(self);
        }
        
        /// <summary>
        /// Leaves the handle at zero. Native calls receive zero until SetNativePtr assigns a real
        /// handle.
        /// </summary>
        public MultiplayerSession()
        {
            m_Self = System.IntPtr.Zero;
        }
        
        /// <summary>
        /// Dispose and the finalizer release whatever handle is stored here when they run. This
        /// setter makes no native call for the value it overwrites.
        /// </summary>
        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
        }
        
        public IntPtr GetNativePtr()
        {
            return m_Self;
        }
        
        /// <summary>
        /// Runs only if Dispose was not called, since Dispose suppresses finalization.
        /// </summary>
        ~MultiplayerSession()
        {
            this.DisposeImpl();
        }
        
        public void Dispose()
        {
            this.DisposeImpl();
            // Suppressing finalization after DisposeImpl stops the finalizer from running later
            // for an object that is already released.
            System.GC.SuppressFinalize(this);
        }
        
        private void DisposeImpl()
        {
            // The zero check combined with the reset below makes repeated Dispose calls send the
            // native dispose only once.
            if ((m_Self != System.IntPtr.Zero))
            {
                MultiplayerSessionPlugin.MultiplayerSession_Dispose(m_Self);
                m_Self = System.IntPtr.Zero;
            }
        }
        
        /// <summary>
        /// Turns each measurement wrapper into its native handle in array order. A null element
        /// throws NullReferenceException when GetNativePtr is called on it.
        /// </summary>
        public void SetCurrentUserQualityOfServiceMeasurements(MultiplayerQualityOfServiceMeasurements[] measurements)
        {
            IntPtr[] measurementsPtrArr = null;
            // A null or empty input leaves measurementsPtrArr null, so native code receives a null
            // array.
            if (measurements != null && measurements.Length > 0)
            {
                measurementsPtrArr = new IntPtr[measurements.Length];
                // Tracks the write position, because foreach provides no index.
                int count = 0;
                foreach(var measurement in measurements)
                {
                    measurementsPtrArr[count] = measurement.GetNativePtr();
                    count++;
                }
            }
            // The count comes from measurements itself. For example, two measurements send
            // IntPtr[2] and 2, while an empty array sends null and 0.
            MultiplayerSession_SetCurrentUserQualityOfServiceMeasurements(GetNativePtr(), measurementsPtrArr, measurements != null ? measurements.Length : 0);
        }
    }
}
