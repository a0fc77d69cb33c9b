/*
 * Exposes a native list of search-handle records through WrappedCachedList. Each element pointer
 * is wrapped in its own MultiplayerSearchHandleDetails, and the list pointer is released once
 * through DisposeChild.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    public class MultiplayerSearchHandleDetailsList : WrappedCachedList<MultiplayerSearchHandleDetails>
    {
        public MultiplayerSearchHandleDetailsList(System.IntPtr self) : base(self)
        {

        }

        public MultiplayerSearchHandleDetailsList()
        {

        }

        ~MultiplayerSearchHandleDetailsList()
        {
            DisposeChild();
        }

        protected override MultiplayerSearchHandleDetails CreateIthElement(int i)
        {
            // Each element wrapper takes ownership of its native pointer and frees it on Dispose
            // or finalization, independently of this list.
            return new MultiplayerSearchHandleDetails(MultiplayerSearchHandleDetailsListPlugin.MultiplayerSearchHandleDetailsList_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = MultiplayerSearchHandleDetailsListPlugin.MultiplayerSearchHandleDetailsList_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            // The zero check and reset make the finalizer's call harmless after an earlier
            // release.
            if (m_Self != IntPtr.Zero)
            {
                MultiplayerSearchHandleDetailsListPlugin.MultiplayerSearchHandleDetailsList_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }

}
