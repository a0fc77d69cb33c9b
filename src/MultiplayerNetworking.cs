/*
 * Wraps a native secure device association in a SecureTunnel and lets NetworkingManager start the
 * plugin and create tunnels asynchronously. When a tunnel gets a non-zero native pointer, it
 * registers a static thunk with native code and passes a GCHandle to itself as the context. The
 * thunk turns that handle back into the tunnel and raises OnStateChanged with the old state and
 * the new state read from the association it was given. Host names, ports, the remote address and
 * the socket address bytes are fetched lazily and cached. Disposal unregisters the listener, frees
 * the cached bytes, releases the association, and frees the handle last.
 */
using System;
using System.Runtime.InteropServices;


namespace Multiplayer
{
    public class SecureTunnel : UnityAOT.IWrappedObject, IDisposable
    {
        /// <summary>
        /// Handler signature for OnStateChanged; newState is Invalid when the native callback
        /// supplies no association.
        /// </summary>
        public delegate void StateChangedDelegate(SecureTunnel secureTunnel, SecureTunnelState oldState, SecureTunnelState newState);

        /// <summary>
        /// Native-facing callback shape; self carries the pointer from GetHandle, which the thunk
        /// resolves back to the tunnel.
        /// </summary>
        public delegate void OnStateChangedThunkDelegate(UInt32 oldState, IntPtr secureDeviceAssociation, IntPtr self);

        /// <summary>
        /// Raised on the native event thread from OnStateChangedThunk, not on the caller's thread;
        /// exceptions from handlers are caught and logged there.
        /// </summary>
        public event StateChangedDelegate OnStateChanged;

        public UnityAOT.ActionAsyncOp DestroyAsync(UnityAOT.ActionAsyncOp.ActionAsyncCallback callback = null)
        {
            // Exceptions thrown by the user callback are routed to the multiplayer log.
            var op = new UnityAOT.ActionAsyncOp(callback, UnityPlugin.MultiplayerLog.LogCallbackException);
            // With no native association the op is validated with false and no native call is
            // made.
            if (m_SecureDeviceAssociation == IntPtr.Zero)
            {
                return op.Validate(false);
            }
            else
            {
                // The native destroy reports back through GenericActionThunk, using the op's
                // handle to find the op.
                return op.Validate(NetworkingManagerPlugin.NetworkingManager_DestroyAssociation(m_SecureDeviceAssociation, UnityAOT.ActionAsyncOp.GenericActionThunk, op.GetHandle()));
            }
        }

        public IntPtr GetRemoteSocketAddressBytes()
        {
            // Fetched once and kept until DisposeImpl releases it, so the returned pointer belongs
            // to this tunnel. If native returns zero, the next call asks again.
            if (m_RemoteSocketAddressBytes == IntPtr.Zero)
            {
                m_RemoteSocketAddressBytes = SecureDeviceAssociationPlugin.SecureDeviceAssociation_GetRemoteSocketAddressBytes(m_SecureDeviceAssociation);
            }

            return m_RemoteSocketAddressBytes;
        }

        // Kept in a static field: native code calls it for as long as the tunnel is registered.
        private static readonly OnStateChangedThunkDelegate gOnStateChangedThunk = OnStateChangedThunk;

        /// <summary>
        /// Called on native event thread when the state of a secure tunnel changes.
        /// </summary>
        /// <param name="oldState">
        /// The state before this change.
        /// </param>
        /// <param name="secureDeviceAssociation">
        /// The native association holding the new state, or a null pointer.
        /// </param>
        /// <param name="self">
        /// User context used to identify the local tunnel
        /// </param>
        [UnityAOT.MonoPInvokeCallback(typeof(UnityAOT.ObjectResultCallback))]
        private static void OnStateChangedThunk(UInt32 oldState, IntPtr secureDeviceAssociation, IntPtr self)
        {
            try
            {
                // GetMyObject yields null if the handle's target is not a SecureTunnel;
                // GCHandle.FromIntPtr throws on a zero pointer, and the catch below logs that.
                SecureTunnel myself = GetMyObject(self);
                // Skips reading the native state when nobody listens; the ?. below still covers
                // handlers removed in between.
                if (myself != null && myself.OnStateChanged != null)
                {
                    SecureTunnelState newState = SecureTunnelState.Invalid;
                    // A null association maps to Invalid instead of being passed to
                    // SecureDeviceAssociation_State.
                    if (secureDeviceAssociation != IntPtr.Zero)
                    {
                        newState = (SecureTunnelState)SecureDeviceAssociationPlugin.SecureDeviceAssociation_State(secureDeviceAssociation);
                    }


                    myself.OnStateChanged?.Invoke(myself, (SecureTunnelState)oldState, newState);
                }
            }
            catch (Exception e)
            {
                // Exceptions must not unwind into the native caller, so they are logged here.
                UnityPlugin.MultiplayerLog.LogCallbackException(UnityPlugin.Utils.FormatException(e));
            }
            finally
            {
                // Runs whether handlers succeeded or threw; the association given to the callback
                // is released here, so handlers receive only state values.
                if (secureDeviceAssociation != IntPtr.Zero)
                {
                    SecureDeviceAssociationPlugin.SecureDeviceAssociation_Dispose(secureDeviceAssociation);
                }
            }
        }

        // Backing store for properties
        private IntPtr m_SecureDeviceAssociation = IntPtr.Zero;
        /// <summary>
        /// Native bytes cached by GetRemoteSocketAddressBytes; zero means not fetched yet or
        /// already released.
        /// </summary>
        private IntPtr m_RemoteSocketAddressBytes = IntPtr.Zero;
        /// <summary>
        /// Token returned when the state listener is registered; 0 means none is registered.
        /// </summary>
        private Int64 m_EventListenerToken = 0;
        /// <summary>
        /// Handle to this object, created by GetHandle and passed to native code as the callback
        /// context; FreeHandle releases it.
        /// </summary>
        private GCHandle m_Handle;
        /// <summary>
        /// Lazy caches for the properties below; null means not fetched yet, or native returned
        /// nothing.
        /// </summary>
        private HostName m_LocalHostName = null;
        private string m_LocalPort = null;
        private HostName m_RemoteHostName = null;
        private string m_RemotePort = null;
        private SecureDeviceAddress m_RemoteSecureDeviceAddress = null;

        /// <summary>
        /// Wraps an existing association and registers for its state events at once.
        /// </summary>
        public SecureTunnel(IntPtr self)
        {
            SetNativePtr(self);
        }

        /// <summary>
        /// Empty tunnel; SetNativePtr can attach an association later.
        /// </summary>
        public SecureTunnel()
        {
            m_SecureDeviceAssociation = IntPtr.Zero;
        }

        /// <summary>
        /// Runs the same cleanup as Dispose when the object was never disposed.
        /// </summary>
        ~SecureTunnel()
        {
            DisposeImpl();
        }

        /// <summary>
        /// A zero pointer only clears the stored association; a non-zero one also registers the
        /// state listener.
        /// </summary>
        public void SetNativePtr(IntPtr self)
        {
            m_SecureDeviceAssociation = self;
            if (self != IntPtr.Zero)
            {
                // GetHandle creates the GCHandle at this point if needed, so callbacks can find
                // this tunnel; the token is kept for DisposeImpl.
                NetworkingManagerPlugin.NetworkingManager_CreateAssociationStateChangedEvent(gOnStateChangedThunk, this.GetHandle(), m_SecureDeviceAssociation, out this.m_EventListenerToken);
            }
        }

        public IntPtr GetNativePtr()
        {
            return m_SecureDeviceAssociation;
        }

        public void Dispose()
        {
            this.DisposeImpl();
            // Stops the finalizer from repeating the cleanup.
            GC.SuppressFinalize(this);
        }

        private void DisposeImpl()
        {
            // Unregisters when either a token or an association is present; the token is then
            // reset so a repeat call skips nothing but this step's state.
            if (m_EventListenerToken != 0 || m_SecureDeviceAssociation != IntPtr.Zero) 
            {
                NetworkingManagerPlugin.NetworkingManager_CreateAssociationStateChangedEvent_Dispose(m_EventListenerToken, m_SecureDeviceAssociation);
            }
            m_EventListenerToken = 0;

            // The cached address bytes are released before the association they were read from.
            if (m_RemoteSocketAddressBytes != IntPtr.Zero)
            {
                SecureDeviceAssociationPlugin.SecureDeviceAssociation_DisposeRemoteSocketAddressBytes(m_RemoteSocketAddressBytes);
                m_RemoteSocketAddressBytes = IntPtr.Zero;
            }

            if (m_SecureDeviceAssociation != IntPtr.Zero)
            {
                // Releases the create-association result and then the association itself; zeroing
                // the pointer makes a second DisposeImpl skip this block.
                NetworkingManagerPlugin.CreateAssociationAsyncResult_Dispose(m_SecureDeviceAssociation);
                SecureDeviceAssociationPlugin.SecureDeviceAssociation_Dispose(m_SecureDeviceAssociation);
                m_SecureDeviceAssociation = IntPtr.Zero;
            }
            
            // Freed after the listener is unregistered, because that listener was given this
            // handle as its context.
            FreeHandle();
        }

        public static SecureTunnel GetMyObject(IntPtr handlePtr)
        {
            // The pointer is the IntPtr form of a GCHandle, as produced by GetHandle.
            GCHandle handle = GCHandle.FromIntPtr(handlePtr);
            // The as-cast gives null when the target is gone or is another type.
            return handle.Target as SecureTunnel;
        }

        public IntPtr GetHandle()
        {
            return UnityAOT.GCSys<SecureTunnel>.SetupHandle(ref m_Handle, this);
        }

        private void FreeHandle()
        {
            UnityAOT.GCSys<SecureTunnel>.FreeHandle(ref m_Handle);
        }

        /// <summary>
        /// The local advertised hostname representing the local socket.
        /// </summary>
        public HostName LocalHostName
        { get
            {
                // A zero native pointer leaves the cache null, so a later read queries native
                // again.
                if (m_LocalHostName == null)
                {
                    IntPtr ptr = SecureDeviceAssociationPlugin.SecureDeviceAssociation_LocalHostName(m_SecureDeviceAssociation);
                    if (ptr != IntPtr.Zero)
                    {
                        m_LocalHostName = new HostName(ptr);
                    }
                }
                return m_LocalHostName;
            }
        }

        /// <summary>
        /// The local advertised port number representing the local socket.
        /// </summary>
        public string LocalPort
        { get
            {
                // Marshalled through MarshalCachedString with m_LocalPort as its cache.
                return UnityPlugin.Utils.MarshalCachedString(ref m_LocalPort, () =>
                {
                    return SecureDeviceAssociationPlugin.SecureDeviceAssociation_LocalPort(m_SecureDeviceAssociation);
                });
            }
        }

        /// <summary>
        /// The remote advertised hostname representing the remote socket.
        /// </summary>
        public HostName RemoteHostName
        { get
            {
                // Same lazy pattern as LocalHostName, for the remote side.
                if (m_RemoteHostName == null)
                {
                    IntPtr ptr = SecureDeviceAssociationPlugin.SecureDeviceAssociation_RemoteHostName(m_SecureDeviceAssociation);
                    if (ptr != IntPtr.Zero)
                    {
                        m_RemoteHostName = new HostName(ptr);
                    }
                }
                return m_RemoteHostName;
            }
        }

        /// <summary>
        /// The remote advertised port number representing the remote socket.
        /// </summary>
        public string RemotePort
        { get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_RemotePort, () =>
                {
                    return SecureDeviceAssociationPlugin.SecureDeviceAssociation_RemotePort(m_SecureDeviceAssociation);
                });
            }
        }

        /// <summary>
        /// The remote secure device address
        /// </summary>
        public SecureDeviceAddress RemoteSecureDeviceAddress
        { get
            {
                // Cached after the first non-zero native result.
                if (m_RemoteSecureDeviceAddress == null)
                {
                    IntPtr ptr = SecureDeviceAssociationPlugin.SecureDeviceAssociation_RemoteSecureDeviceAddress(m_SecureDeviceAssociation);
                    if (ptr != IntPtr.Zero)
                    {
                        m_RemoteSecureDeviceAddress = new SecureDeviceAddress(ptr);
                    }
                }
                return m_RemoteSecureDeviceAddress;
            }
        }

        /// <summary>
        /// The current state of the secure tunnel.
        /// </summary>
        public SecureTunnelState State
        { 
            get
            {
                // Not cached: each read queries the native association.
                return (SecureTunnelState)SecureDeviceAssociationPlugin.SecureDeviceAssociation_State(m_SecureDeviceAssociation);
            }
        }
    }

    /// <summary>
    /// Only static entry points do work; Dispose is empty.
    /// </summary>
    public class NetworkingManager : IDisposable
    {
        public static void Create()
        {
            // Initializes the native networking plugin with argument 0.
            NetworkingManagerPlugin.InitializePlugin(0);
        }

        public static UnityAOT.GetObjectAsyncOp<SecureTunnel> CreateSecureTunnelAsync(string templateName, SecureDeviceAddress target, UnityAOT.GetObjectAsyncOp<SecureTunnel>.GetObjectAsyncCallback callback = null)
        {
            var op = new UnityAOT.GetObjectAsyncOp<SecureTunnel>(callback);
            // target must not be null, since its native pointer is read here; the op's handle lets
            // the finish thunk find the op.
            return op.Validate(NetworkingManagerPlugin.NetworkingManager_CreateAssociationAsync(templateName, target.GetNativePtr(), OnCreateAssociationAsyncFinishedThunk, op.GetHandle()));
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Called when the native create association operation finishes.
        /// </summary>
        /// <param name="result">
        /// The result code of the create association operation.
        /// </param>
        /// <param name="lresult">
        /// The native secure device association.
        /// </param>
        /// <param name="userData">
        /// Handle of the pending async operation.
        /// </param>
        [UnityAOT.MonoPInvokeCallback(typeof(UnityAOT.ObjectResultCallback))]
        private static void OnCreateAssociationAsyncFinishedThunk(UInt32 result, IntPtr lresult, IntPtr userData)
        {
            try
            {
                // Resolves the pending op from the handle passed as userData.
                var payload = UnityAOT.AsyncOp<UnityAOT.GetObjectAsyncOp<SecureTunnel>>.GetMyObject(userData);
                if (payload != null)
                {
                    // Completes the op with the native result code and association.
                    payload.Complete(result, lresult);
                    // Released after completion, so each op's handle is freed once, when its
                    // callback fires.
                    payload.FreeHandle();
                }
            }
            catch (Exception e)
            {
                // Logged so the exception does not reach native code.
                UnityPlugin.MultiplayerLog.LogCallbackException(UnityPlugin.Utils.FormatException(e));
            }
        }
    }
}
