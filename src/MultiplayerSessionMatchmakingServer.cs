/*
 * Wraps a native matchmaking-server object held as an IntPtr and turns its fields into typed
 * properties. Status and TypicalWait call native code on every read, while StatusDetails and
 * TargetSessionRef are kept in fields after they are first fetched, so later reads return that
 * first value. Dispose or the finalizer releases the native handle at most once and then zeroes
 * it.
 */
using System;
using UnityAOT;
namespace Multiplayer
{
    public class MultiplayerSessionMatchmakingServer : IWrappedObject, IDisposable
    {
        private IntPtr m_Self;
        private string m_StatusDetails;
        private ServicesMultiplayerSessionReference m_TargetSessionRef;
        public MatchmakingStatus Status
        {
            get
            {
                return (MatchmakingStatus)MultiplayerSessionMatchmakingServerPlugin.MultiplayerSessionMatchmakingServer_Status(m_Self);
            }
        }
        public string StatusDetails
        {
            get
            {
                // Passing the field by ref lets the helper keep the marshalled string in
                // m_StatusDetails between reads.
                return UnityPlugin.Utils.MarshalCachedString(ref m_StatusDetails, new UnityPlugin.Utils.GetStringDelegate(() => MultiplayerSessionMatchmakingServerPlugin.MultiplayerSessionMatchmakingServer_StatusDetails(m_Self)));
            }
        }
        public ServicesMultiplayerSessionReference TargetSessionRef
        {
            get
            {
                if (m_TargetSessionRef == null)
                {
                    IntPtr obj = MultiplayerSessionMatchmakingServerPlugin.MultiplayerSessionMatchmakingServer_TargetSessionRef(m_Self);
                    // A zero pointer leaves the cache null, so the getter returns null and asks
                    // native code again on the next read.
                    if (obj != IntPtr.Zero)
                    {
                        m_TargetSessionRef = new ServicesMultiplayerSessionReference(obj);
                    }
                }
                return m_TargetSessionRef;
            }
        }
        public long TypicalWait
        {
            get
            {
                return MultiplayerSessionMatchmakingServerPlugin.MultiplayerSessionMatchmakingServer_TypicalWait(m_Self);
            }
        }
        public MultiplayerSessionMatchmakingServer(IntPtr self)
        {
            SetNativePtr(self);
        }
        /// <summary>
        /// Leaves the wrapper without a native object until SetNativePtr is called; any property
        /// read before that passes a zero handle.
        /// </summary>
        public MultiplayerSessionMatchmakingServer()
        {
            m_Self = IntPtr.Zero;
        }
        /// <summary>
        /// Replaces the handle without disposing the previous one and without clearing the cached
        /// string or session reference.
        /// </summary>
        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
        }
        public IntPtr GetNativePtr()
        {
            return m_Self;
        }
        ~MultiplayerSessionMatchmakingServer()
        {
            DisposeImpl();
        }
        public void Dispose()
        {
            DisposeImpl();
            // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }
        public void DisposeImpl()
        {
            // The zero check means a second Dispose, or the finalizer after one, skips the native
            // release.
            if (m_Self != IntPtr.Zero)
            {
                MultiplayerSessionMatchmakingServerPlugin.MultiplayerSessionMatchmakingServer_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
