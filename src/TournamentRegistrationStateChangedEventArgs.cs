/*
 * Wraps native event data for a tournament registration state change, exposing the new state and
 * its reason. Both are read from native code on every access and cast to enums, so nothing is
 * cached and the class holds only the native pointer, which DisposeImpl releases once and then
 * zeroes.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
    public class TournamentRegistrationStateChangedEventArgs : UnityAOT.IWrappedObject, IDisposable
    {
        public TournamentRegistrationStateChangedEventArgs(IntPtr self)
        {
            this.SetNativePtr(self);
        }

        public TournamentRegistrationStateChangedEventArgs()
        {
            this.m_Self = IntPtr.Zero;
        }

        public TournamentRegistrationState RegistrationState
        {
            get
            {
                // The cast does not check range, so a native value with no matching
                // TournamentRegistrationState member appears as the raw number.
                return (TournamentRegistrationState)TournamentRegistrationStateChangedEventArgsPlugin.TournamentRegistrationStateChangedEventArgs_RegistrationState(this.m_Self);
            }
        }

        public TournamentRegistrationReason RegistrationReason
        {
            get
            {
                // Same unchecked cast, into TournamentRegistrationReason.
                return (TournamentRegistrationReason)TournamentRegistrationStateChangedEventArgsPlugin.TournamentRegistrationStateChangedEventArgs_RegistrationReason(this.m_Self);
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

        ~TournamentRegistrationStateChangedEventArgs()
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
            // The zero check makes repeated disposal, or disposal of an instance built without a
            // pointer, do nothing.
            if (this.m_Self != IntPtr.Zero)
            {
                TournamentRegistrationStateChangedEventArgsPlugin.TournamentRegistrationStateChangedEventArgs_Dispose(this.m_Self);
                this.m_Self = IntPtr.Zero;
            }
        }
        #endregion
        IntPtr m_Self;
    }
}
