/*
 * Exposes the Groups strings behind a session member handle as a C# list: the count is read
 * natively, each entry is read by index into a managed string, and the native list is released
 * once.
 */
using System;
using System.Runtime.InteropServices;

using UnityAOT;


namespace Multiplayer
{
    // Groups returns a Vector<string>, which for easy of use is marshalled here
    // as an object known to C#
    public class GroupsList : WrappedCachedList<string>
    {
        public GroupsList(IntPtr self)
            : base(self)
        {
        }
        public GroupsList()
        {
        }

        ~GroupsList()
        {
            DisposeChild();
        }

        protected override string CreateIthElement(int i)
        {
            // Marshal.PtrToStringUni reads UTF-16 up to the terminating null, so each call makes a
            // fresh managed copy of the element.
            return Marshal.PtrToStringUni(MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Groups_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Groups_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Groups_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
