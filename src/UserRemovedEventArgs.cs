/*
 * Wraps native event data for a user being removed and exposes the XboxUserId string. The string
 * goes through a marshalling helper given its field by reference; Dispose and the finalizer share
 * DisposeImpl, which releases the native object once and zeroes the pointer.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
    public class UserRemovedEventArgs : UnityAOT.IWrappedObject, IDisposable
    {
        public UserRemovedEventArgs(IntPtr self)
        {
            this.SetNativePtr(self);
        }

        public UserRemovedEventArgs()
        {
            this.m_Self = IntPtr.Zero;
        }

        public string XboxUserId
        {
            get
            {
                // The field is passed by reference so the helper can keep the converted string;
                // the lambda runs the native read only when the helper invokes it.
                return Utils.MarshalCachedString(ref this.m_XboxUserId, () => UserRemovedEventArgsPlugin.UserRemovedEventArgs_XboxUserId(this.m_Self));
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

        ~UserRemovedEventArgs()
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
                UserRemovedEventArgsPlugin.UserRemovedEventArgs_Dispose(this.m_Self);
                this.m_Self = IntPtr.Zero;
            }
        }
        #endregion
        IntPtr m_Self;
        string m_XboxUserId;
    }
}
