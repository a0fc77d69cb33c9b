/*
 * Presents the native turn collection of session properties as a cached list of
 * MultiplayerSessionMember wrappers. The overrides supply the length, build a wrapper for index i
 * from the native element pointer, and free the collection handle once.
 */
using System;
using UnityAOT;
namespace Multiplayer
{
    public class MultiplayerSessionMemberList : WrappedCachedList<MultiplayerSessionMember>
    {
        public MultiplayerSessionMemberList(IntPtr self) : base(self) {}

        public MultiplayerSessionMemberList() {}

        ~MultiplayerSessionMemberList()
        {
            DisposeChild();
        }

        protected override MultiplayerSessionMember CreateIthElement(int i)
        {
            // The int index is cast to uint for the native call, so a negative i would turn into a
            // large unsigned value.
            return new MultiplayerSessionMember(MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_TurnCollection_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_TurnCollection_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != IntPtr.Zero)
            {
                // Frees only the collection handle; the member wrappers made by CreateIthElement
                // keep their own pointers.
                MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_TurnCollection_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
