/*
 * Wraps a native session-properties object, exposing its flags, restrictions, JSON strings, owner
 * indices, turn order and matchmaking state as typed properties. Scalar values are read from
 * native code on each access; strings, lists and the target session reference are created on first
 * read and then kept in fields. The setters for keywords, turn collection and restrictions write
 * straight to the native object but leave those cached fields as they are, so a list read earlier
 * can differ from what was just set. Dispose or the finalizer frees the native handle once.
 */
using System;
using UnityAOT;
namespace Multiplayer
{
    public class MultiplayerSessionProperties : IWrappedObject, IDisposable
    {
        private IntPtr m_Self;
        private string m_HostDeviceToken;
        private KeywordsList m_Keywords;
        private string m_MatchmakingServerConnectionString;
        private string m_MatchmakingTargetSessionConstantsJson;
        private ServerConnectionStringCandidatesList m_ServerConnectionStringCandidates;
        private string m_SessionCustomPropertiesJson;
        private SessionOwnerIndicesList m_SessionOwnerIndices;
        private MultiplayerSessionMemberList m_TurnCollection;
        private string m_MatchmakingStatusDetails;
        private ServicesMultiplayerSessionReference m_MatchmakingTargetSessionReference;
        public void SetKeywords(string[] data)
        {
            // A null array is sent with a count of 0 rather than read; otherwise the count is the
            // array length, so three keywords send 3.
            MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_SetKeywords(m_Self, data, (uint)(data != null ? data.Length : 0));
        }
        public void SetTurnCollection(MultiplayerSessionMember val, uint size)
        {
            // Only the given member's native pointer is passed, with size as a separate count; a
            // null member becomes a zero pointer, still sent with the given size.
            MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_SetTurnCollection(m_Self, val != null ? val.GetNativePtr() : IntPtr.Zero, size);
        }
        public bool Closed
        {
            get
            {
                // The native flag is true only when it equals exactly 1; any other value reads as
                // false.
                return MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_Closed(m_Self) == 1;
            }
        }
        public string HostDeviceToken
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_HostDeviceToken, new UnityPlugin.Utils.GetStringDelegate(() => MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_HostDeviceToken(m_Self)));
            }
        }
        public MultiplayerSessionRestriction JoinRestriction
        {
            get
            {
                return (MultiplayerSessionRestriction)MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_JoinRestriction(m_Self);
            }
            set
            {
                MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_SetJoinRestriction(m_Self, value);
            }
        }
        public MultiplayerSessionRestriction ReadRestriction
        {
            get
            {
                return (MultiplayerSessionRestriction)MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_ReadRestriction(m_Self);
            }
            set
            {
                MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_SetReadRestriction(m_Self, (uint)value);
            }
        }
        public KeywordsList Keywords
        {
            get
            {
                // The list wrapper is built once and reused; unlike the session reference below,
                // no zero check is made, so a wrapper is created even for a zero pointer.
                if (m_Keywords == null)
                {
                    m_Keywords = new KeywordsList(MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_Keywords(m_Self));
                }
                return m_Keywords;
            }
        }
        public string MatchmakingServerConnectionString
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_MatchmakingServerConnectionString, new UnityPlugin.Utils.GetStringDelegate(() => MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_MatchmakingServerConnectionString(m_Self)));
            }
        }
        public string MatchmakingTargetSessionConstantsJson
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_MatchmakingTargetSessionConstantsJson, new UnityPlugin.Utils.GetStringDelegate(() => MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_MatchmakingTargetSessionConstantsJson(m_Self)));
            }
        }
        public ServerConnectionStringCandidatesList ServerConnectionStringCandidates
        {
            get
            {
                if (m_ServerConnectionStringCandidates == null)
                {
                    m_ServerConnectionStringCandidates = new ServerConnectionStringCandidatesList(MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_ServerConnectionStringCandidates(m_Self));
                }
                return m_ServerConnectionStringCandidates;
            }
        }
        public string SessionCustomPropertiesJson
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_SessionCustomPropertiesJson, new UnityPlugin.Utils.GetStringDelegate(() => MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_SessionCustomPropertiesJson(m_Self)));
            }
        }
        public SessionOwnerIndicesList SessionOwnerIndices
        {
            get
            {
                if (m_SessionOwnerIndices == null)
                {
                    m_SessionOwnerIndices = new SessionOwnerIndicesList(MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_SessionOwnerIndices(m_Self));
                }
                return m_SessionOwnerIndices;
            }
        }
        public MultiplayerSessionMemberList TurnCollection
        {
            get
            {
                if (m_TurnCollection == null)
                {
                    // The cached MultiplayerSessionMemberList holds its own native handle and
                    // frees it in its own finalizer, apart from this object's Dispose.
                    m_TurnCollection = new MultiplayerSessionMemberList(MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_TurnCollection(m_Self));
                }
                return m_TurnCollection;
            }
        }
        public long MatchmakingEstimatedWaitTime
        {
            get
            {
                return MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_MatchmakingEstimatedWaitTime(m_Self);
            }
        }
        public MatchmakingStatus GetMatchmakingStatus
        {
            get
            {
                // The native int is cast without a range check, so a value outside the enum comes
                // back as an unnamed MatchmakingStatus.
                return (MatchmakingStatus)MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_MatchmakingStatus(m_Self);
            }
        }
        public string MatchmakingStatusDetails
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_MatchmakingStatusDetails, new UnityPlugin.Utils.GetStringDelegate(() => MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_MatchmakingStatusDetails(m_Self)));
            }
        }
        public ServicesMultiplayerSessionReference MatchmakingTargetSessionReference
        {
            get
            {
                if (m_MatchmakingTargetSessionReference == null)
                {
                    IntPtr obj = MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_MatchmakingTargetSessionReference(m_Self);
                    // A zero pointer is not wrapped: the property then returns null and retries on
                    // the next read.
                    if (obj != IntPtr.Zero)
                    {
                        m_MatchmakingTargetSessionReference = new ServicesMultiplayerSessionReference(obj);
                    }
                }
                return m_MatchmakingTargetSessionReference;
            }
        }
        /// <summary>
        /// Takes over the given handle; the wrapper frees it on Dispose or finalization, so the
        /// same pointer must not be wrapped twice.
        /// </summary>
        public MultiplayerSessionProperties(IntPtr self)
        {
            SetNativePtr(self);
        }
        /// <summary>
        /// Starts without a native object; properties read before SetNativePtr pass a zero handle.
        /// </summary>
        public MultiplayerSessionProperties()
        {
            m_Self = IntPtr.Zero;
        }
        /// <summary>
        /// Swaps the handle without releasing the old one or clearing the cached strings and lists,
        /// which then still describe the previous object.
        /// </summary>
        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
        }
        public IntPtr GetNativePtr()
        {
            return m_Self;
        }
        ~MultiplayerSessionProperties()
        {
            DisposeImpl();
        }
        public void Dispose()
        {
            DisposeImpl();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only this object's handle is released here; the cached child wrappers are not disposed
        /// by this method.
        /// </summary>
        private void DisposeImpl()
        {
            // The zero check lets Dispose and the later finalizer both run while the native
            // release happens once.
            if (m_Self != IntPtr.Zero)
            {
                MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
