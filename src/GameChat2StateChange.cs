using System;

namespace Multiplayer
{
    /// <summary>
    /// A change of chat state; its kinds read it through GameChat2StateChangesPlugin.
    /// </summary>
    public class GameChat2StateChange
    {
        protected IntPtr m_Self;

        public GameChat2StateChange(IntPtr self)
        {
            m_Self = self;
        }

        public IntPtr GetNativePtr()
        {
            return m_Self;
        }
    }
}
