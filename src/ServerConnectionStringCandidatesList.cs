/*
 * Reads the server connection string candidates of session properties as a cached list of managed
 * strings. The length and each element come from native getters on the list handle; each element
 * pointer is copied into a .NET string as UTF-16, and DisposeChild frees the list handle once,
 * also from the finalizer.
 */
using System.Runtime.InteropServices;
using System;
using UnityAOT;
namespace Multiplayer
{
    public class ServerConnectionStringCandidatesList : WrappedCachedList<string>
    {
        public ServerConnectionStringCandidatesList(IntPtr self) : base(self) {}

        public ServerConnectionStringCandidatesList() {}

        ~ServerConnectionStringCandidatesList()
        {
            DisposeChild();
        }

        protected override string CreateIthElement(int i)
        {
            // Marshal.PtrToStringUni returns null for a zero pointer and otherwise copies up to
            // the first null character, so the resulting string no longer depends on the native
            // buffer.
            return Marshal.PtrToStringUni(MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_ServerConnectionStringCandidates_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_ServerConnectionStringCandidates_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != IntPtr.Zero)
            {
                // Frees the list handle; strings already returned are managed copies and stay
                // valid.
                MultiplayerSessionPropertiesPlugin.MultiplayerSessionProperties_ServerConnectionStringCandidates_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
