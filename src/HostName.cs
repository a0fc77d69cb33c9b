/*
 * Wraps a native host name handle, exposing its canonical, display and raw names as strings cached
 * in fields and its kind as a HostNameType. Each string getter hands its cache field and a lambda
 * to Utils.MarshalCachedString, while Type calls native code on every read. The handle is released
 * once, through Dispose or the finalizer.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    public class HostName : IWrappedObject, IDisposable
    {
        private IntPtr m_Self; // WrappedObject
        private string m_CanonicalName;
        public string CanonicalName
        {
            get
            {
                return Utils.MarshalCachedString(ref m_CanonicalName, () => HostNamePlugin.HostName_CanonicalName(m_Self));
            }
        }
        private string m_DisplayName;
        public string DisplayName
        {
            get
            {
                return Utils.MarshalCachedString(ref m_DisplayName, () => HostNamePlugin.HostName_DisplayName(m_Self));
            }
        }
        private string m_RawName;
        public string RawName
        {
            get
            {
                return Utils.MarshalCachedString(ref m_RawName, () => HostNamePlugin.HostName_RawName(m_Self));
            }
        }
        public HostNameType Type
        {
            get
            {
                // The native uint is cast straight to the enum, so a value with no named member
                // still comes through as that number.
                return (HostNameType)HostNamePlugin.HostName_Type(m_Self);
            }
        }
        public HostName(IntPtr self) // WrappedObject
        {
            SetNativePtr(self);
        }
        public HostName()
        {
            m_Self = IntPtr.Zero;
        }
        ~HostName() // WrappedObject
        {
            DisposeImpl();
        }
        /// <summary>
        /// Overwrites the handle without releasing one held before; the caller must release that
        /// itself.
        /// </summary>
        public void SetNativePtr(IntPtr self) // WrappedObject
        {
            m_Self = self;
        }
        public IntPtr GetNativePtr() // WrappedObject
        {
            return m_Self;
        }
        public void Dispose() // WrappedObject
        {
            DisposeImpl();
            GC.SuppressFinalize(this);
        }
        private void DisposeImpl() // WrappedObject
        {
            if (m_Self != IntPtr.Zero)
            {
                HostNamePlugin.HostName_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }

} // Multiplayer
