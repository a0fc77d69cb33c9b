/*
 * Wraps a native activity details object through a pointer that this object owns. Most getters
 * call the native library on each read with that pointer. The two strings go through Utils with a
 * backing field each, and the session reference is wrapped once, the first time a nonzero pointer
 * comes back. Dispose or the finalizer passes the pointer to the native dispose function and
 * zeroes it, so the native object is freed once. The parameterless constructor lets generic code
 * such as GetObjectAsyncOp create the wrapper first and call SetNativePtr afterwards.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    /// <summary>
    /// A multiplayer activity that a user has set for a session.
    /// </summary>
    public class MultiplayerActivityDetails : IWrappedObject, IDisposable
    {
        public bool Closed
        {
            get
            {
                // The native getter returns an integer flag, and only 1 counts as true.
                return MultiplayerActivityDetailsPlugin.MultiplayerActivityDetails_Closed(m_Self) == 1;
            }
        }
        public string HandleId
        {
            get
            {
                return Utils.MarshalCachedString(ref m_HandleId, () => MultiplayerActivityDetailsPlugin.MultiplayerActivityDetails_HandleId(m_Self));
            }
        }
        public MultiplayerSessionRestriction JoinRestriction
        {
            get
            {
                // The native value is cast straight to the enum, so both sides must keep the same
                // numbering.
                return (MultiplayerSessionRestriction)MultiplayerActivityDetailsPlugin.MultiplayerActivityDetails_JoinRestriction(m_Self);
            }
        }
        public System.UInt32 MaxMembersCount
        {
            get
            {
                return MultiplayerActivityDetailsPlugin.MultiplayerActivityDetails_MaxMembersCount(m_Self);
            }
        }
        public System.UInt32 MembersCount
        {
            get
            {
                return MultiplayerActivityDetailsPlugin.MultiplayerActivityDetails_MembersCount(m_Self);
            }
        }
        public string OwnerXboxUserId
        {
            get
            {
                return Utils.MarshalCachedString(ref m_OwnerXboxUserId, () => MultiplayerActivityDetailsPlugin.MultiplayerActivityDetails_OwnerXboxUserId(m_Self));
            }
        }
        public ServicesMultiplayerSessionReference SessionReference
        {
            get
            {
                // A zero pointer leaves the field null, so the next read asks the native side
                // again; a nonzero one is wrapped and kept.
                if (m_SessionReference == null)
                {
                    System.IntPtr temp = MultiplayerActivityDetailsPlugin.MultiplayerActivityDetails_SessionReference(m_Self);
                    if (temp != System.IntPtr.Zero)
                    {
                        m_SessionReference = new ServicesMultiplayerSessionReference(temp);
                    }
                }
                return m_SessionReference;
            }
        }
        public System.UInt32 TitleId
        {
            get
            {
                return MultiplayerActivityDetailsPlugin.MultiplayerActivityDetails_TitleId(m_Self);
            }
        }
        public MultiplayerSessionVisibility Visibility
        {
            get
            {
                return (MultiplayerSessionVisibility)MultiplayerActivityDetailsPlugin.MultiplayerActivityDetails_Visibility(m_Self);
            }
        }

        public MultiplayerActivityDetails(System.IntPtr self)
        {
            SetNativePtr(self);
        }

        public MultiplayerActivityDetails()
        {
            m_Self = System.IntPtr.Zero;
        }

        public void SetNativePtr(System.IntPtr self)
        {
            m_Self = self;
        }

        public System.IntPtr GetNativePtr()
        {
            return m_Self;
        }

        /// <summary>
        /// Frees the native object if the game never called Dispose.
        /// </summary>
        ~MultiplayerActivityDetails()
        {
            DisposeImpl();
        }

        public void Dispose()
        {
            DisposeImpl();
            // Once Dispose has run, the finalizer is not needed, and the zeroed m_Self makes a
            // second Dispose do nothing.
            System.GC.SuppressFinalize(this);
        }

        private void DisposeImpl()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                MultiplayerActivityDetailsPlugin.MultiplayerActivityDetails_Dispose(m_Self);
                m_Self = System.IntPtr.Zero;
            }
        }

        private System.IntPtr m_Self;
        /// <summary>
        /// These backing fields are filled on first read, and DisposeImpl leaves them as they are.
        /// </summary>
        private string m_HandleId;
        private string m_OwnerXboxUserId;
        private ServicesMultiplayerSessionReference m_SessionReference;
    }
}
