/*
 * Wraps a native object that holds a session's managed initialization settings, through a pointer
 * this object owns. Each getter calls the native library on every read and caches nothing. The
 * booleans count as true only when the native side returns 1. Dispose or the finalizer frees the
 * native object once and zeroes the pointer, and after that the getters pass a zero pointer.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    public class MultiplayerManagedInitialization : IWrappedObject, IDisposable
    {
        public bool AutoEvaluate
        {
            get
            {
                // Only 1 counts as true; any other integer reads as false.
                return MultiplayerManagedInitializationPlugin.MultiplayerManagedInitialization_AutoEvaluate(m_Self) == 1;
            }
        }
        public System.Int64 EvaluationTimeout
        {
            get
            {
                return MultiplayerManagedInitializationPlugin.MultiplayerManagedInitialization_EvaluationTimeout(m_Self);
            }
        }
        public System.Int64 JoinTimeout
        {
            get
            {
                return MultiplayerManagedInitializationPlugin.MultiplayerManagedInitialization_JoinTimeout(m_Self);
            }
        }
        public bool ManagedInitializationSet
        {
            get
            {
                // Same 1-means-true rule as AutoEvaluate.
                return MultiplayerManagedInitializationPlugin.MultiplayerManagedInitialization_ManagedInitializationSet(m_Self) == 1;
            }
        }
        public System.Int64 MeasurementTimeout
        {
            get
            {
                return MultiplayerManagedInitializationPlugin.MultiplayerManagedInitialization_MeasurementTimeout(m_Self);
            }
        }
        public System.UInt32 MembersNeededToStart
        {
            get
            {
                return MultiplayerManagedInitializationPlugin.MultiplayerManagedInitialization_MembersNeededToStart(m_Self);
            }
        }

        public MultiplayerManagedInitialization(System.IntPtr self)
        {
            SetNativePtr(self);
        }

        /// <summary>
        /// Leaves the pointer zero so generic code can create the wrapper and call SetNativePtr
        /// afterwards.
        /// </summary>
        public MultiplayerManagedInitialization()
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

        /// <summary>
        /// Frees the native object if Dispose was never called.
        /// </summary>
        ~MultiplayerManagedInitialization()
        {
            DisposeImpl();
        }

        public void Dispose()
        {
            DisposeImpl();
            // The finalizer is no longer needed, and the zeroed pointer makes a repeated Dispose
            // do nothing.
            System.GC.SuppressFinalize(this);
        }

        private void DisposeImpl()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                MultiplayerManagedInitializationPlugin.MultiplayerManagedInitialization_Dispose(m_Self);
                m_Self = System.IntPtr.Zero;
            }
        }

        /// <summary>
        /// Zero means that no native object is held: this is the state after the parameterless
        /// constructor and after dispose.
        /// </summary>
        private System.IntPtr m_Self;
    }
}
