/*
 * Exposes the host candidate strings behind a multiplayer session handle as a C# list, reading the
 * count natively and copying each entry by index into a managed string. The native list is
 * released once through DisposeChild.
 */
using System;
using System.Runtime.InteropServices;

using UnityPlugin;
using UnityAOT;


namespace Multiplayer
{
    // HostCandidates returns a Vector<string>, which for easy of use is marshalled here
    // as an object known to C#.
    public class HostCandidatesList : WrappedCachedList<string>
    {
        public HostCandidatesList(IntPtr self)
            : base(self)
        {
        }
        public HostCandidatesList()
        {
        }

        ~HostCandidatesList()
        {
            // The finalizer calls DisposeChild directly, which does nothing when the handle is
            // already zero after an explicit release.
            DisposeChild();
        }

        protected override string CreateIthElement(int i)
        {
            return Marshal.PtrToStringUni(MultiplayerSessionPlugin.MultiplayerSession_HostCandidates_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = MultiplayerSessionPlugin.MultiplayerSession_HostCandidates_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                MultiplayerSessionPlugin.MultiplayerSession_HostCandidates_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
