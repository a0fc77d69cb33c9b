/*
 * Wraps a native secure device socket description and declares the native calls it uses. Usages,
 * the bound port range and the IP protocol are read from native code on every access, with usages
 * and protocol cast straight to their enums, while the name is cached in a field after
 * marshalling. The wrapper owns one native handle and releases it once, from Dispose or the
 * finalizer.
 */
using System;
using System.Runtime.InteropServices;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    public class SecureDeviceSocketDescriptionPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint SecureDeviceSocketDescription_AllowedUsages(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint SecureDeviceSocketDescription_BoundPortRangeLower(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint SecureDeviceSocketDescription_BoundPortRangeUpper(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint SecureDeviceSocketDescription_IpProtocol(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr SecureDeviceSocketDescription_Name(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void SecureDeviceSocketDescription_Dispose(IntPtr self);
    }

    public class SecureDeviceSocketDescription : IWrappedObject, IDisposable
    {
        private IntPtr m_Self; // WrappedObject
        public SecureDeviceSocketUsage AllowedUsages
        {
            get
            {
                return (SecureDeviceSocketUsage)SecureDeviceSocketDescriptionPlugin.SecureDeviceSocketDescription_AllowedUsages(m_Self);
            }
        }
        /// <summary>
        /// Lower and upper bounds are separate native calls, so reading both takes two trips into
        /// native code.
        /// </summary>
        public uint BoundPortRangeLower
        {
            get
            {
                return SecureDeviceSocketDescriptionPlugin.SecureDeviceSocketDescription_BoundPortRangeLower(m_Self);
            }
        }
        public uint BoundPortRangeUpper
        {
            get
            {
                return SecureDeviceSocketDescriptionPlugin.SecureDeviceSocketDescription_BoundPortRangeUpper(m_Self);
            }
        }
        public SecureIpProtocol IpProtocol
        {
            get
            {
                return (SecureIpProtocol)SecureDeviceSocketDescriptionPlugin.SecureDeviceSocketDescription_IpProtocol(m_Self);
            }
        }
        private string m_Name;
        public string Name
        {
            get
            {
                // m_Name is passed by ref with a lambda, so the native call runs only if the
                // helper invokes it; DisposeImpl does not clear the cached value.
                return Utils.MarshalCachedString(ref m_Name, () => SecureDeviceSocketDescriptionPlugin.SecureDeviceSocketDescription_Name(m_Self));
            }
        }

        public SecureDeviceSocketDescription(IntPtr self) // WrappedObject
        {
            SetNativePtr(self);
        }
        /// <summary>
        /// Leaves the handle zero, so SetNativePtr must be called before the getters have a handle
        /// to pass to native code.
        /// </summary>
        public SecureDeviceSocketDescription()
        {
            m_Self = IntPtr.Zero;
        }
        public void SetNativePtr(IntPtr self) // WrappedObject
        {
            m_Self = self;
        }
        public IntPtr GetNativePtr() // WrappedObject
        {
            return m_Self;
        }

        ~SecureDeviceSocketDescription() // WrappedObject
        {
            DisposeImpl();
        }
        public void Dispose() // WrappedObject
        {
            DisposeImpl();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Zeroing the handle after the native release means a repeated call does nothing, and
        /// Dispose suppresses the finalizer so it is not reached a second time.
        /// </summary>
        private void DisposeImpl() // WrappedObject
        {
            if (m_Self != IntPtr.Zero)
            {
                SecureDeviceSocketDescriptionPlugin.SecureDeviceSocketDescription_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    } // class SecureDeviceSocketDescription
} // Multiplayer
