/*
 * Wraps the native result of a session write. Status and Succeeded are read from the native side
 * on every access, while Session is wrapped on its first nonzero read and kept from then on. The
 * handle is released once, by Dispose or by the finalizer, through DisposeImpl.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    /// <summary>
    /// What a session write that may fail gives back: its status and, when it succeeded, the session.
    /// </summary>
    public class WriteSessionResult : IWrappedObject, IDisposable
    {
        public MultiplayerSession Session
        {
            get
            {
                if (m_Session == null)
                {
                    System.IntPtr temp = WriteSessionResultPlugin.WriteSessionResult_Session(m_Self);
                    // A zero pointer leaves m_Session null, so each later read asks again; a
                    // nonzero one is wrapped once and reused after that.
                    if (temp != System.IntPtr.Zero)
                    {
                        m_Session = new MultiplayerSession(temp);
                    }
                }
                return m_Session;
            }
        }
        public WriteSessionStatus Status
        {
            get
            {
                // The native integer is cast without a check; a number that WriteSessionStatus
                // does not name comes through as that bare number.
                return (WriteSessionStatus)WriteSessionResultPlugin.WriteSessionResult_Status(m_Self);
            }
        }
        public bool Succeeded
        {
            get
            {
                // Only a native 1 counts as success; 0 or any other value reads as false.
                return WriteSessionResultPlugin.WriteSessionResult_Succeeded(m_Self) == 1;
            }
        }

        public WriteSessionResult(System.IntPtr self)
        {
            SetNativePtr(self);
        }

        public WriteSessionResult()
        {
            m_Self = System.IntPtr.Zero;
        }

        public void SetNativePtr(System.IntPtr self)
        {
            m_Self = self;
        }

        public System.IntPtr GetNativePtr()
        {
            return m_Self;
        }

        ~WriteSessionResult()
        {
            DisposeImpl();
        }

        public void Dispose()
        {
            DisposeImpl();
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases only this result's handle and leaves m_Session as it is; zeroing m_Self makes a
        /// second call do nothing.
        /// </summary>
        private void DisposeImpl()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                WriteSessionResultPlugin.WriteSessionResult_Dispose(m_Self);
                m_Self = System.IntPtr.Zero;
            }
        }

        private System.IntPtr m_Self;
        private MultiplayerSession m_Session;
    }
}
