/*
 * Wraps native event data for a user being added and exposes the XboxUserId string. The string
 * comes through a marshalling helper given its field by reference; the native object is released
 * once by Dispose or the finalizer through DisposeImpl, which zeroes the pointer afterwards.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
    public class UserAddedEventArgs : UnityAOT.IWrappedObject, IDisposable
    {
        public UserAddedEventArgs(IntPtr self)
        {
            this.SetNativePtr(self);
        }

        /// <summary>
        /// Leaves the pointer zero; SetNativePtr can attach one later, and disposal before that
        /// does nothing.
        /// </summary>
        public UserAddedEventArgs()
        {
            this.m_Self = IntPtr.Zero;
        }

        public string XboxUserId
        {
            get
            {
                // The lambda defers the native read until the helper calls it; the field is passed
                // by reference so the helper can store the result.
                return Utils.MarshalCachedString(ref this.m_XboxUserId, () => UserAddedEventArgsPlugin.UserAddedEventArgs_XboxUserId(this.m_Self));
            }
        }

        public void SetNativePtr(System.IntPtr self)
        {
            this.m_Self = self;
        }

        public System.IntPtr GetNativePtr()
        {
            return this.m_Self;
        }

        ~UserAddedEventArgs()
        {
            this.DisposeImpl();
        }
        #region IDisposable Support
        public void Dispose()
        {
            this.DisposeImpl();
            System.GC.SuppressFinalize(this);
        }

        void DisposeImpl()
        {
            if (this.m_Self != IntPtr.Zero)
            {
                UserAddedEventArgsPlugin.UserAddedEventArgs_Dispose(this.m_Self);
                this.m_Self = IntPtr.Zero;
            }
        }
        #endregion
        IntPtr m_Self;
        string m_XboxUserId;
    }
}
