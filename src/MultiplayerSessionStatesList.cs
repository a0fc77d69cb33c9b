/*
 * Exposes a native list of session states as a WrappedCachedList of MultiplayerSessionStates. The
 * overrides read the length, wrap the i-th native element pointer in a new
 * MultiplayerSessionStates, and release the list handle once, which the finalizer also does.
 */
using System;
using UnityAOT;
namespace Multiplayer
{
    public class MultiplayerSessionStatesList : WrappedCachedList<MultiplayerSessionStates>
    {
        public MultiplayerSessionStatesList(IntPtr self) : base(self) {}

        public MultiplayerSessionStatesList() {}

        ~MultiplayerSessionStatesList()
        {
            DisposeChild();
        }

        protected override MultiplayerSessionStates CreateIthElement(int i)
        {
            // Each element gets its own wrapper whose finalizer disposes the element pointer
            // separately from this list's handle.
            return new MultiplayerSessionStates(MultiplayerSessionStatesListPlugin.MultiplayerSessionStatesList_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = MultiplayerSessionStatesListPlugin.MultiplayerSessionStatesList_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != IntPtr.Zero)
            {
                MultiplayerSessionStatesListPlugin.MultiplayerSessionStatesList_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
