/*
 * Exposes the keyword strings behind a session states handle as a C# list. The count is read
 * natively, each keyword is copied by index into a managed UTF-16 string, and the native list is
 * released once, after which DisposeChild does nothing.
 */
using System;
using System.Runtime.InteropServices;

using UnityPlugin;
using UnityAOT;


namespace Multiplayer
{
    // Keywords returns a Vector<string>, which for easy of use is marshalled here
    // as an object known to C#.
    public class KeywordsList : WrappedCachedList<string>
    {
        public KeywordsList(IntPtr self)
            : base(self)
        {
        }
        public KeywordsList()
        {
        }

        ~KeywordsList()
        {
            DisposeChild();
        }

        protected override string CreateIthElement(int i)
        {
            // Each read is a native call plus a string copy; nothing here stores the result.
            return Marshal.PtrToStringUni(MultiplayerSessionStatesPlugin.MultiplayerSessionStates_Keywords_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = MultiplayerSessionStatesPlugin.MultiplayerSessionStates_Keywords_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                MultiplayerSessionStatesPlugin.MultiplayerSessionStates_Keywords_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
