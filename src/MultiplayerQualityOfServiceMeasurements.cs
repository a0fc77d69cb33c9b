/*
 * Wraps a native quality-of-service measurement record. Create builds the native object from a
 * device token, latency, down and up bandwidth and JSON text, then wraps the returned pointer. The
 * numeric getters read through m_Self on every access. The two string getters hand their backing
 * field and a native reader to Utils.MarshalCachedString. The wrapper owns its pointer and frees
 * it once, through Dispose or the finalizer.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
        public class MultiplayerQualityOfServiceMeasurements : IWrappedObject, System.IDisposable
        {
            public static MultiplayerQualityOfServiceMeasurements Create(string memberDeviceToken, System.TimeSpan latency, ulong bandwidthDownInKilobitsPerSecond, ulong bandwidthUpInKilobitsPerSecond, string customJson)
            {
                System.IntPtr result = MultiplayerQualityOfServiceMeasurementsPlugin.MultiplayerQualityOfServiceMeasurements_Create(memberDeviceToken, latency, bandwidthDownInKilobitsPerSecond, bandwidthUpInKilobitsPerSecond, customJson);
                // A zero pointer from the native create is reported as null rather than as a
                // wrapper around an empty pointer, so callers must check the result before using
                // it.
                if (result == System.IntPtr.Zero)
                {
                    return null;
                }
                return new MultiplayerQualityOfServiceMeasurements(result);
            }

            public ulong BandwidthDownInKilobitsPerSecond
            {
                get
                {
                    return MultiplayerQualityOfServiceMeasurementsPlugin.MultiplayerQualityOfServiceMeasurements_BandwidthDownInKilobitsPerSecond(m_Self);
                }
            }
            public ulong BandwidthUpInKilobitsPerSecond
            {
                get
                {
                    return MultiplayerQualityOfServiceMeasurementsPlugin.MultiplayerQualityOfServiceMeasurements_BandwidthUpInKilobitsPerSecond(m_Self);
                }
            }
            public string CustomJson
            {
                get
                {
                    // m_CustomJson is passed by reference so the helper can keep the marshalled
                    // string there. The lambda hands the native read to the helper instead of
                    // performing it here.
                    return Utils.MarshalCachedString(ref m_CustomJson, () =>
                    {
                        return MultiplayerQualityOfServiceMeasurementsPlugin.MultiplayerQualityOfServiceMeasurements_CustomJson(m_Self);
                    }
                    );
                }
            }
            /// <summary>
            /// Returned as a raw Int64 from the native side, while Create takes a TimeSpan. No
            /// conversion between the two happens in this class.
            /// </summary>
            public System.Int64 Latency
            {
                get
                {
                    return MultiplayerQualityOfServiceMeasurementsPlugin.MultiplayerQualityOfServiceMeasurements_Latency(m_Self);
                }
            }
            public string MemberDeviceToken
            {
                get
                {
                    // Uses the same helper pattern as CustomJson, with m_MemberDeviceToken as the
                    // backing field.
                    return Utils.MarshalCachedString(ref m_MemberDeviceToken, () =>
                    {
                        return MultiplayerQualityOfServiceMeasurementsPlugin.MultiplayerQualityOfServiceMeasurements_MemberDeviceToken(m_Self);
                    }
                    );
                }
            }

            /// <summary>
            /// Takes ownership of the pointer; it is freed through DisposeImpl.
            /// </summary>
            public MultiplayerQualityOfServiceMeasurements(System.IntPtr self)
            {
                SetNativePtr(self);
            }

            /// <summary>
            /// Leaves m_Self zero, so SetNativePtr must be called before any property is read.
            /// </summary>
            public MultiplayerQualityOfServiceMeasurements()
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

            ~MultiplayerQualityOfServiceMeasurements()
            {
                DisposeImpl();
            }

            public void Dispose()
            {
                // SuppressFinalize after the release stops the finalizer from running later.
                // DisposeImpl's zero check already makes a repeated release harmless.
                DisposeImpl();
                System.GC.SuppressFinalize(this);
            }

            private void DisposeImpl()
            {
                // Only the native pointer is released here. m_CustomJson and m_MemberDeviceToken
                // keep whatever strings the helper stored in them.
                if (m_Self != System.IntPtr.Zero)
                {
                    MultiplayerQualityOfServiceMeasurementsPlugin.MultiplayerQualityOfServiceMeasurements_Dispose(m_Self);
                    m_Self = System.IntPtr.Zero;
                }
            }

            private System.IntPtr m_Self;
            private string m_CustomJson;
            private string m_MemberDeviceToken;
        }

}
