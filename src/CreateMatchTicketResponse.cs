/*
 * Wraps a native match-ticket creation result held by pointer and exposes its estimated wait time
 * and ticket id as managed values. Each getter passes the stored pointer to
 * CreateMatchTicketResponsePlugin. Dispose and the finalizer share DisposeImpl, which releases the
 * native object once and then zeroes the pointer.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
    public class CreateMatchTicketResponse : UnityAOT.IWrappedObject, IDisposable
    {
        /// <summary>
        /// Adopts an existing native pointer, which Dispose or the finalizer later releases.
        /// </summary>
        public CreateMatchTicketResponse(IntPtr self)
        {
            this.SetNativePtr(self);
        }

        public CreateMatchTicketResponse()
        {
            this.m_Self = IntPtr.Zero;
        }

        public long EstimatedWaitTime
        {
            get
            {
                return CreateMatchTicketResponsePlugin.CreateMatchTicketResponse_EstimatedWaitTime(this.m_Self);
            }
        }

        public string MatchTicketId
        {
            get
            {
                // The field is passed by reference so the helper can keep the converted string
                // there; the lambda runs the native call only when the helper invokes it.
                return Utils.MarshalCachedString(ref this.m_MatchTicketId, () => CreateMatchTicketResponsePlugin.CreateMatchTicketResponse_MatchTicketId(this.m_Self));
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

        ~CreateMatchTicketResponse()
        {
            this.DisposeImpl();
        }
        #region IDisposable Support
        public void Dispose()
        {
            this.DisposeImpl();
            // After an explicit release the finalizer has nothing left to do, so it is skipped.
            System.GC.SuppressFinalize(this);
        }

        void DisposeImpl()
        {
            // Zeroing after release makes a second call a no-op, so the native object is never
            // released twice.
            if (this.m_Self != IntPtr.Zero)
            {
                CreateMatchTicketResponsePlugin.CreateMatchTicketResponse_Dispose(this.m_Self);
                this.m_Self = IntPtr.Zero;
            }
        }
        #endregion
        IntPtr m_Self;
        string m_MatchTicketId;
    }
}
