/*
 * Exposes the initiator user id strings behind a session constants handle as a C# list. The count
 * comes from one native call, each id is read by index into a managed UTF-16 string, and the
 * native list is released once by DisposeChild, whether called explicitly or from the finalizer.
 */
using System;
using System.Runtime.InteropServices;

using UnityPlugin;
using UnityAOT;


namespace Multiplayer
{
    // InitiatorXboxUserIds returns a Vector<string>, which for easy of use is marshalled here
    // as an object known to C#.
    public class InitiatorXboxUserIdsList : WrappedCachedList<string>
    {
        public InitiatorXboxUserIdsList(IntPtr self)
            : base(self)
        {
        }
        public InitiatorXboxUserIdsList()
        {
        }

        ~InitiatorXboxUserIdsList()
        {
            DisposeChild();
        }

        protected override string CreateIthElement(int i)
        {
            // The int index is cast to uint, so a negative index such as -1 would reach native
            // code as 4294967295.
            return Marshal.PtrToStringUni(MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_InitiatorXboxUserIds_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_InitiatorXboxUserIds_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                MultiplayerSessionConstantsPlugin.MultiplayerSessionConstants_InitiatorXboxUserIds_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
