/*
 * Wraps native event data for a tournament game session becoming ready and exposes its start time.
 * The value is read through a marshalling helper given the DateTime field by reference, and the
 * native object behind the pointer is released once by Dispose or the finalizer through
 * DisposeImpl, which then zeroes the pointer.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
    public class TournamentGameSessionReadyEventArgs : UnityAOT.IWrappedObject, IDisposable
    {
        public TournamentGameSessionReadyEventArgs(IntPtr self)
        {
            this.SetNativePtr(self);
        }

        public TournamentGameSessionReadyEventArgs()
        {
            this.m_Self = IntPtr.Zero;
        }

        public DateTime StartTime
        {
            get
            {
                // The field goes by reference so the helper can keep the converted value; the
                // lambda runs the native read only when the helper calls it.
                return Utils.MarshalCachedDateTime(ref this.m_StartTime, () => TournamentGameSessionReadyEventArgsPlugin.TournamentGameSessionReadyEventArgs_StartTime(this.m_Self));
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

        ~TournamentGameSessionReadyEventArgs()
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
            // The zero check makes repeated disposal, or disposal of an instance that never got a
            // pointer, do nothing.
            if (this.m_Self != IntPtr.Zero)
            {
                TournamentGameSessionReadyEventArgsPlugin.TournamentGameSessionReadyEventArgs_Dispose(this.m_Self);
                this.m_Self = IntPtr.Zero;
            }
        }
        #endregion
        IntPtr m_Self;
        DateTime m_StartTime;
    }
}
