using System;
using UnityAOT;

namespace Multiplayer
{
    /// <summary>
    /// The secure address of a device, as the multiplayer service hands it out in base64.
    /// </summary>
    public class SecureDeviceAddress : IWrappedObject, IDisposable
    {
        /// <summary>
        /// The address that a base64 string stands for; null for text that is not base64.
        /// </summary>
        public static SecureDeviceAddress FromBase64String(string value)
        {
            IntPtr ptr = SecureDeviceAddressPlugin.SecureDeviceAddress_FromBase64String(value);
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            return new SecureDeviceAddress(ptr);
        }

        public SecureDeviceAddress(IntPtr self)
        {
            SetNativePtr(self);
        }

        public SecureDeviceAddress()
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

        ~SecureDeviceAddress()
        {
            DisposeImpl();
        }

        public void Dispose()
        {
            DisposeImpl();
            GC.SuppressFinalize(this);
        }

        private void DisposeImpl()
        {
            if (m_Self != IntPtr.Zero)
            {
                SecureDeviceAddressPlugin.SecureDeviceAddress_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }

        private IntPtr m_Self;
    }
}
