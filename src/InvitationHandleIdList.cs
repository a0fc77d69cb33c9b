/*
 * Exposes a native list of invitation handle ids as a C# string list, using the list handle itself
 * with its own native calls for count, element and release. Each element is copied into a managed
 * string, and the handle is zeroed after its single release.
 */
using System;
using System.Runtime.InteropServices;

using UnityPlugin;
using UnityAOT;


namespace Multiplayer
{
    public class InvitationHandleIdList : WrappedCachedList<string>
    {
        public InvitationHandleIdList(IntPtr self)
            : base(self)
        {
        }
        public InvitationHandleIdList()
        {
        }

        ~InvitationHandleIdList()
        {
            DisposeChild();
        }

        protected override string CreateIthElement(int i)
        {
            return Marshal.PtrToStringUni(InvitationHandleIdListPlugin.InvitationHandleIdList_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = InvitationHandleIdListPlugin.InvitationHandleIdList_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                InvitationHandleIdListPlugin.InvitationHandleIdList_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
