/*
 * Wraps a native hopper statistics result: estimated wait time, hopper name and the number of
 * players waiting, each read through HopperStatisticsResponsePlugin with the stored pointer. Only
 * the name is kept in a managed field; the two numbers are fetched from native code on every read.
 * Dispose and the finalizer share DisposeImpl, which releases the native object once and then
 * zeroes the pointer.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
    public class HopperStatisticsResponse : UnityAOT.IWrappedObject, IDisposable
    {
        public HopperStatisticsResponse(IntPtr self)
        {
            this.SetNativePtr(self);
        }

        public HopperStatisticsResponse()
        {
            this.m_Self = IntPtr.Zero;
        }

        public long EstimatedWaitTime
        {
            get
            {
                return HopperStatisticsResponsePlugin.HopperStatisticsResponse_EstimatedWaitTime(this.m_Self);
            }
        }

        public string HopperName
        {
            get
            {
                // The helper gets the field by reference so it can keep the converted name; the
                // lambda defers the native read until the helper calls it.
                return Utils.MarshalCachedString(ref this.m_HopperName, () => HopperStatisticsResponsePlugin.HopperStatisticsResponse_HopperName(this.m_Self));
            }
        }

        public uint PlayersWaitingToMatch
        {
            get
            {
                return HopperStatisticsResponsePlugin.HopperStatisticsResponse_PlayersWaitingToMatch(this.m_Self);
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

        ~HopperStatisticsResponse()
        {
            this.DisposeImpl();
        }
        #region IDisposable Support
        public void Dispose()
        {
            this.DisposeImpl();
            // The native object is already released here, so finalization is suppressed.
            System.GC.SuppressFinalize(this);
        }

        void DisposeImpl()
        {
            // The zero check makes repeated disposal, or disposal of an instance built with the
            // parameterless constructor and never given a pointer, do nothing.
            if (this.m_Self != IntPtr.Zero)
            {
                HopperStatisticsResponsePlugin.HopperStatisticsResponse_Dispose(this.m_Self);
                this.m_Self = IntPtr.Zero;
            }
        }
        #endregion
        IntPtr m_Self;
        string m_HopperName;
    }
}
