/*
 * Gives WrappedCachedList the three native calls for the list of owners' Xbox user ids on a search
 * handle: its length, the text at an index and release of the handle. The base class checks the
 * range and keeps each string after its first read.
 */
using System;
using System.Runtime.InteropServices;
using UnityAOT;

namespace Multiplayer
{
    /// <summary>
    /// The Xbox user ids of a search handle's session owners.
    /// </summary>
    public class SessionOwnerXboxUserIdsList : WrappedCachedList<string>
    {
        public SessionOwnerXboxUserIdsList(IntPtr self) : base(self)
        {
        }

        public SessionOwnerXboxUserIdsList()
        {
        }

        /// <summary>
        /// Releases the handle when Dispose was never called; DisposeChild zeroes m_Self, so a
        /// second run does nothing.
        /// </summary>
        ~SessionOwnerXboxUserIdsList()
        {
            DisposeChild();
        }

        protected override string CreateIthElement(int i)
        {
            // Each id is copied from native UTF-16 text; a zero pointer yields null, which the
            // base caches like any other element.
            return Marshal.PtrToStringUni(MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != IntPtr.Zero)
            {
                MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
