/*
 * Wraps a native party chat view pointer, exposes its members as a lazily created
 * PartyChatMemberList, and releases the native view once on Dispose or finalization.
 */
using System;


namespace Multiplayer
{
    /// <summary>
    /// Native side implements IWrappedObject, it will be disposed on finalize
    /// </summary>
    public class PartyChatView : UnityAOT.IWrappedObject, IDisposable
    {
        private IntPtr m_Self = IntPtr.Zero;
        private PartyChatMemberList m_Members = null;

        /// <summary>
        /// The Multiplayer members contained in this session view.
        /// </summary>
        public PartyChatMemberList Members
        { get
            {
                if (m_Members == null)
                {
                    // Created on first access from the native member collection and reused
                    // afterward.
                    m_Members = new PartyChatMemberList(PartyChatViewPlugin.PartyChatView_Members(m_Self));
                }
                return m_Members;
            }
        }


        public PartyChatView(IntPtr self)
        {
            SetNativePtr(self);
        }

        public PartyChatView()
        {
            m_Self = IntPtr.Zero;
        }

        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
        }

        public IntPtr GetNativePtr()
        {
            return m_Self;
        }

        ~PartyChatView()
        {
            DisposeImpl();
        }

        public void Dispose()
        {
            this.DisposeImpl();
            GC.SuppressFinalize(this);
        }

        private void DisposeImpl()
        {
            if (m_Self != IntPtr.Zero)
            {
                PartyChatViewPlugin.PartyChatView_Dispose(m_Self);
                // Zeroing the pointer makes a second disposal skip the native call.
                m_Self = IntPtr.Zero;
            }
        }
    }
}
