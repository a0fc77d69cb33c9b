/*
 * Wraps a native object that holds the peer-to-host requirements, through a pointer this object
 * owns. Each getter reads the native value fresh on every call, so nothing is cached. The
 * bandwidth minimums come back as ulong kilobits per second. Dispose or the finalizer frees the
 * native object once and zeroes the pointer.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    public class MultiplayerPeerToHostRequirements : IWrappedObject, IDisposable
    {
        public ulong BandwidthDownMinimumInKilobitsPerSecond
        {
            get
            {
                return MultiplayerPeerToHostRequirementsPlugin.MultiplayerPeerToHostRequirements_BandwidthDownMinimumInKilobitsPerSecond(m_Self);
            }
        }
        public ulong BandwidthUpMinimumInKilobitsPerSecond
        {
            get
            {
                return MultiplayerPeerToHostRequirementsPlugin.MultiplayerPeerToHostRequirements_BandwidthUpMinimumInKilobitsPerSecond(m_Self);
            }
        }
        public MultiplayMetrics HostSelectionMetric
        {
            get
            {
                // Cast without a range check, so a native value outside MultiplayMetrics comes
                // through as a bare number.
                return (MultiplayMetrics)MultiplayerPeerToHostRequirementsPlugin.MultiplayerPeerToHostRequirements_HostSelectionMetric(m_Self);
            }
        }
        public System.Int64 LatencyMaximum
        {
            get
            {
                return MultiplayerPeerToHostRequirementsPlugin.MultiplayerPeerToHostRequirements_LatencyMaximum(m_Self);
            }
        }

        public MultiplayerPeerToHostRequirements(System.IntPtr self)
        {
            SetNativePtr(self);
        }

        /// <summary>
        /// Starts with a zero pointer for code that sets the pointer later through SetNativePtr.
        /// </summary>
        public MultiplayerPeerToHostRequirements()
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
        ~MultiplayerPeerToHostRequirements()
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
                MultiplayerPeerToHostRequirementsPlugin.MultiplayerPeerToHostRequirements_Dispose(m_Self);
                m_Self = System.IntPtr.Zero;
            }
        }

        private System.IntPtr m_Self;
    }
}
