/*
 * Exposes a native list of activity details as a C# list of MultiplayerActivityDetails wrappers,
 * with count and element access going through native calls on the list handle.
 */
using System;

using UnityPlugin;
using UnityAOT;


namespace Multiplayer
{
    public class MultiplayerActivityDetailsList : WrappedCachedList<MultiplayerActivityDetails>
    {
        public MultiplayerActivityDetailsList(IntPtr self)
            : base(self)
        {
        }
        public MultiplayerActivityDetailsList()
        {
        }

        ~MultiplayerActivityDetailsList()
        {
            DisposeChild();
        }

        protected override MultiplayerActivityDetails CreateIthElement(int i)
        {
            // Each call builds a new MultiplayerActivityDetails around the pointer for index i;
            // DisposeChild releases only the list handle, not those elements.
            return new MultiplayerActivityDetails(MultiplayerActivityDetailsListPlugin.MultiplayerActivityDetailsList_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = MultiplayerActivityDetailsListPlugin.MultiplayerActivityDetailsList_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                MultiplayerActivityDetailsListPlugin.MultiplayerActivityDetailsList_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
