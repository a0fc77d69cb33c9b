/*
 * Presents a native string list reached through a session member handle as a C# list. The length
 * comes from one native call, each element is fetched by index and copied into a managed string,
 * and the native list is freed once, by DisposeChild or the finalizer.
 */
using System;
using System.Runtime.InteropServices;

using UnityAOT;


namespace Multiplayer
{
    // Encounters returns a Vector<string>, which for easy of use is marshalled here
    // as an object known to C#
    public class EncountersList : WrappedCachedList<string>
    {
        public EncountersList(IntPtr self)
            : base(self)
        {
        }
        public EncountersList()
        {
        }

        ~EncountersList()
        {
            DisposeChild();
        }

        protected override string CreateIthElement(int i)
        {
            return Marshal.PtrToStringUni(MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Encounters_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Encounters_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Encounters_Dispose(m_Self);
                // Zeroing the handle makes any later DisposeChild call, such as the finalizer
                // after an explicit release, do nothing.
                m_Self = IntPtr.Zero;
            }
        }
    }
}
