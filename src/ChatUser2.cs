using System;

namespace Multiplayer
{
    /// <summary>
    /// A user taking part in chat, as a chat state change names it.
    /// </summary>
    public class ChatUser2
    {
        private IntPtr m_Self;

        public ChatUser2(IntPtr self)
        {
            m_Self = self;
        }

        public IntPtr GetNativePtr()
        {
            return m_Self;
        }
    }
}
