/*
 * Wraps a native peer-to-peer requirements object held as a raw pointer. Each property getter
 * forwards m_Self to a plugin call and returns the value directly, with nothing cached on the
 * managed side. The wrapper owns the pointer it is given and releases it once, through Dispose or
 * the finalizer, whichever runs first.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
        public class MultiplayerPeerToPeerRequirements : IWrappedObject, System.IDisposable
        {
            public ulong BandwidthMinimumInKilobitsPerSecond
            {
                get
                {
                    return MultiplayerPeerToPeerRequirementsPlugin.MultiplayerPeerToPeerRequirements_BandwidthMinimumInKilobitsPerSecond(m_Self);
                }
            }
            public System.Int64 LatencyMaximum
            {
                get
                {
                    return MultiplayerPeerToPeerRequirementsPlugin.MultiplayerPeerToPeerRequirements_LatencyMaximum(m_Self);
                }
            }

            /// <summary>
            /// Takes ownership of the pointer: DisposeImpl will later pass it to the native dispose
            /// call.
            /// </summary>
            public MultiplayerPeerToPeerRequirements(System.IntPtr self)
            {
                SetNativePtr(self);
            }

            /// <summary>
            /// Leaves the pointer zero. SetNativePtr must supply one before any getter is read,
            /// because the getters forward m_Self without checking it.
            /// </summary>
            public MultiplayerPeerToPeerRequirements()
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

            ~MultiplayerPeerToPeerRequirements()
            {
                DisposeImpl();
            }

            public void Dispose()
            {
                DisposeImpl();
                System.GC.SuppressFinalize(this);
            }

            private void DisposeImpl()
            {
                // The zero check together with the reset below makes release idempotent. Dispose
                // followed by the finalizer, or two Dispose calls, frees the native object only
                // once.
                if (m_Self != System.IntPtr.Zero)
                {
                    MultiplayerPeerToPeerRequirementsPlugin.MultiplayerPeerToPeerRequirements_Dispose(m_Self);
                    m_Self = System.IntPtr.Zero;
                }
            }

            private System.IntPtr m_Self;
        }

}
