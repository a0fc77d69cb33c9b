/*
 * Wraps one native session-state record, such as each element that MultiplayerSessionStatesList
 * hands out. Counts, turn flag, restriction, status and visibility are read from native code on
 * each access, while keywords, the session reference, the start time and the user id are kept in
 * fields after their first read. All properties are read-only. Dispose or the finalizer releases
 * the handle once.
 */
using System;
using UnityAOT;
namespace Multiplayer
{
    public class MultiplayerSessionStates : IWrappedObject, IDisposable
    {
        private IntPtr m_Self;
        private KeywordsList m_Keywords;
        private ServicesMultiplayerSessionReference m_SessionReference;
        private DateTime m_StartTime;
        private string m_XboxUserId;
        public uint AcceptedMemberCount
        {
            get
            {
                return MultiplayerSessionStatesPlugin.MultiplayerSessionStates_AcceptedMemberCount(m_Self);
            }
        }
        public bool IsMyTurn
        {
            get
            {
                // True only when the native value is exactly 1.
                return MultiplayerSessionStatesPlugin.MultiplayerSessionStates_IsMyTurn(m_Self) == 1;
            }
        }
        public MultiplayerSessionRestriction JoinRestriction
        {
            get
            {
                return (MultiplayerSessionRestriction)MultiplayerSessionStatesPlugin.MultiplayerSessionStates_JoinRestriction(m_Self);
            }
        }
        public KeywordsList Keywords
        {
            get
            {
                if (m_Keywords == null)
                {
                    // Built once and reused; a zero pointer is still wrapped, unlike
                    // SessionReference below.
                    m_Keywords = new KeywordsList(MultiplayerSessionStatesPlugin.MultiplayerSessionStates_Keywords(m_Self));
                }
                return m_Keywords;
            }
        }
        public ServicesMultiplayerSessionReference SessionReference
        {
            get
            {
                if (m_SessionReference == null)
                {
                    IntPtr obj = MultiplayerSessionStatesPlugin.MultiplayerSessionStates_SessionReference(m_Self);
                    // A zero pointer leaves the field null, so the property returns null and asks
                    // native code again next time.
                    if (obj != IntPtr.Zero)
                    {
                        m_SessionReference = new ServicesMultiplayerSessionReference(obj);
                    }
                }
                return m_SessionReference;
            }
        }
        public DateTime StartTime
        {
            get
            {
                // The native value arrives as a UInt64 and the helper turns it into a DateTime
                // kept in m_StartTime; since DateTime is a struct, that field has no null state.
                return UnityPlugin.Utils.MarshalCachedDateTime(ref m_StartTime, new UnityPlugin.Utils.GetUInt64Delegate(() => MultiplayerSessionStatesPlugin.MultiplayerSessionStates_StartTime(m_Self)));
            }
        }
        public MultiplayerSessionStatus Status
        {
            get
            {
                // Cast without a range check, so an unknown native value becomes an unnamed
                // MultiplayerSessionStatus.
                return (MultiplayerSessionStatus)MultiplayerSessionStatesPlugin.MultiplayerSessionStates_Status(m_Self);
            }
        }
        public MultiplayerSessionVisibility Visibility
        {
            get
            {
                return (MultiplayerSessionVisibility)MultiplayerSessionStatesPlugin.MultiplayerSessionStates_Visibility(m_Self);
            }
        }
        public string XboxUserId
        {
            get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_XboxUserId, new UnityPlugin.Utils.GetStringDelegate(() => MultiplayerSessionStatesPlugin.MultiplayerSessionStates_XboxUserId(m_Self)));
            }
        }
        /// <summary>
        /// Takes over the handle, which this wrapper frees on Dispose or finalization.
        /// </summary>
        public MultiplayerSessionStates(IntPtr self)
        {
            SetNativePtr(self);
        }
        public MultiplayerSessionStates()
        {
            m_Self = IntPtr.Zero;
        }
        /// <summary>
        /// Replaces the handle without releasing the old one or clearing the cached keywords,
        /// reference, start time and user id.
        /// </summary>
        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
        }
        public IntPtr GetNativePtr()
        {
            return m_Self;
        }
        ~MultiplayerSessionStates()
        {
            DisposeImpl();
        }
        public void Dispose()
        {
            DisposeImpl();
            GC.SuppressFinalize(this);
        }
        private void DisposeImpl()
        {
            // The zero check makes a second Dispose, or the finalizer after one, skip the native
            // release.
            if (m_Self != IntPtr.Zero)
            {
                MultiplayerSessionStatesPlugin.MultiplayerSessionStates_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
