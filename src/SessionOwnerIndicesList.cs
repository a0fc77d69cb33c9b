/*
 * Gives WrappedCachedList the three native calls for a session's owner-index list: its length, the
 * uint at an index and release of the handle. The base class does the range check and the caching,
 * so this class only forwards m_Self to the session properties plugin.
 */
using System;
using UnityAOT;

namespace Multiplayer
{
    /// <summary>
    /// The indices of a session's owners, read through the session properties plugin.
    /// </summary>
    public class SessionOwnerIndicesList : WrappedCachedList<uint>
    {
        public SessionOwnerIndicesList(IntPtr self) : base(self)
        {
        }

        public SessionOwnerIndicesList()
        {
        }

        /// <summary>
        /// Releases the handle when Dispose was never called; DisposeChild zeroes m_Self, so
        /// running it again does nothing.
        /// </summary>
        ~SessionOwnerIndicesList()
        {
            DisposeChild();
        }

        protected override uint CreateIthElement(int i)
        {
            // The base indexer has already checked that i lies between 0 and Length - 1, so this
            // cast to uint never sees a negative index.
            return MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_SessionOwnerIndices_GetAt(m_Self, (uint)i);
        }

        protected override void SetupLength()
        {
            Length = MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_SessionOwnerIndices_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != IntPtr.Zero)
            {
                MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_SessionOwnerIndices_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
