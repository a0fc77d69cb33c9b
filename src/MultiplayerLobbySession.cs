/*
 * Wraps a native lobby session pointer in a disposable managed object. Read-only properties call
 * into MultiplayerLobbySessionPlugin and cache what they build in private fields. Most cached
 * values are fixed once they are set, while Host is checked again on every read. Mutating methods
 * simply forward their arguments together with the stored pointer. Disposal, whether explicit or
 * through the finalizer, releases the native session at most once and zeroes the pointer.
 */
using System;
using System.Runtime.InteropServices;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    /// <summary>
    /// Owns m_Self. Dispose or the finalizer hands it back to native code.
    /// </summary>
    public class MultiplayerLobbySession : IWrappedObject, IDisposable
    {
        /// <summary>
        /// Declared on this class rather than on the plugin class. The string array is marshaled as
        /// an array of UTF-16 string pointers, and its count is passed separately.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerLobbySession_InviteUsers(
            IntPtr self,
            int userId,
            [In] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] xboxUserIds,
            int numXboxUserIds,
            [MarshalAs(UnmanagedType.LPWStr)] string contextStringId,
            [MarshalAs(UnmanagedType.LPWStr)] string customActivationContext);

        /// <summary>
        /// Holds the native session handle. It is zero after the default constructor or after
        /// disposal.
        /// </summary>
        private IntPtr m_Self;

        private string m_CorrelationId;
        /// <summary>
        /// Caches like this one are filled on first read and are never cleared by this class.
        /// </summary>
        private ServicesMultiplayerSessionReference m_SessionReference;
        private MultiplayerMemberList m_LocalMembers;
        private MultiplayerMemberList m_Members;
        private MultiplayerMember m_Host;
        private string m_Properties;
        private MultiplayerSessionConstants m_SessionConstants;

        public string CorrelationId
        { 
            get 
            {
                // The cache field is passed by reference so the helper can fill it, together with
                // a lambda that fetches the native string pointer.
                return Utils.MarshalCachedString(ref m_CorrelationId, () => 
                {
                    return MultiplayerLobbySessionPlugin.MultiplayerLobbySession_CorrelationId(m_Self);
                });
            }
        }

        public ServicesMultiplayerSessionReference SessionReference
        {
            get 
            {
                // The wrapper is cached only when native code returns a non-zero pointer. A zero
                // result leaves the field null, so the next read asks native code again.
                if (m_SessionReference == null)
                {
                    var ptr = MultiplayerLobbySessionPlugin.MultiplayerLobbySession_SessionReference(m_Self);
                    if (ptr != IntPtr.Zero)
                    {
                        m_SessionReference = new ServicesMultiplayerSessionReference(ptr);
                    }
                }
                return m_SessionReference;
            }
        }

        public MultiplayerMemberList LocalMembers
        {
            get 
            {
                if (m_LocalMembers == null)
                {
                    // Built from the native list pointer on first read and returned as the same
                    // instance afterwards.
                    m_LocalMembers = new MultiplayerMemberList(MultiplayerLobbySessionPlugin.MultiplayerLobbySession_LocalMembers(m_Self));
                }
                return m_LocalMembers;
            }
        }

        public MultiplayerMemberList Members
        {
            get 
            {
                if (m_Members == null)
                {
                    m_Members = new MultiplayerMemberList(MultiplayerLobbySessionPlugin.MultiplayerLobbySession_Members(m_Self));
                }
                return m_Members;
            }
        }

        public MultiplayerMember Host
        {
            get 
            {
                // Host queries native code on every read instead of trusting the cache. A null
                // cache with a non-zero pointer creates a wrapper. A different non-zero pointer
                // replaces the cached wrapper. A zero pointer clears the cache to null. The same
                // pointer as before keeps the existing wrapper.
                var ptr = MultiplayerLobbySessionPlugin.MultiplayerLobbySession_Host(m_Self);
                if (m_Host == null || (ptr != IntPtr.Zero && m_Host.GetNativePtr() != ptr)){
                    if (ptr != IntPtr.Zero)
                    {
                        m_Host = new MultiplayerMember(ptr);
                    }
                }
                else if (ptr == IntPtr.Zero)
                {
                    m_Host = null;
                }
                return m_Host;
            }
        }

        public string Properties
        { 
            get 
            {
                return Utils.MarshalCachedString(ref m_Properties, () => 
                {
                    return MultiplayerLobbySessionPlugin.MultiplayerLobbySession_Properties(m_Self);
                });
            }
        }

        public MultiplayerSessionConstants SessionConstants
        {
            get 
            {
                // Follows the same pattern as SessionReference: a zero pointer is not cached and
                // is fetched again on the next read.
                if (m_SessionConstants == null)
                {
                    var ptr = MultiplayerLobbySessionPlugin.MultiplayerLobbySession_SessionConstants(m_Self);
                    if (ptr != IntPtr.Zero)
                    {
                        m_SessionConstants = new MultiplayerSessionConstants(ptr);
                    }
                }
                return m_SessionConstants;
            }
        }

        public void AddLocalUser(int userId)
        {
            MultiplayerLobbySessionPlugin.MultiplayerLobbySession_AddLocalUser(m_Self, userId);
        }

        public void RemoveLocalUser(int userId)
        {
            MultiplayerLobbySessionPlugin.MultiplayerLobbySession_RemoveLocalUser(m_Self, userId);
        }

        /// <summary>
        /// The context value is forwarded unchanged to native code, as in the other setters below.
        /// </summary>
        public void SetLocalMemberProperties(int userId, string name, string valueJson, UInt64 context)
        {
            MultiplayerLobbySessionPlugin.MultiplayerLobbySession_SetLocalMemberProperties(m_Self, userId, name, valueJson, context);
        }

        public void DeleteLocalMemberProperties(int userId, string name, UInt64 context)
        {
            MultiplayerLobbySessionPlugin.MultiplayerLobbySession_DeleteLocalMemberProperties(m_Self, userId, name, context);
        }

        public void SetLocalMemberConnectionAddress(int userId, string connectionAddress, UInt64 context)
        {
            MultiplayerLobbySessionPlugin.MultiplayerLobbySession_SetLocalMemberConnectionAddress(m_Self, userId, connectionAddress, context);
        }

        public bool IsHost(string xboxUserId)
        {
            return MultiplayerLobbySessionPlugin.MultiplayerLobbySession_IsHost(m_Self, xboxUserId);
        }
 
        public void SetProperties(string name, string valueJson, UInt64 context)
        {
            MultiplayerLobbySessionPlugin.MultiplayerLobbySession_SetProperties(m_Self, name, valueJson, context);
        }

        public void SetSynchronizedProperties(string name, string valueJson, UInt64 context)
        {
            MultiplayerLobbySessionPlugin.MultiplayerLobbySession_SetSynchronizedProperties(m_Self, name, valueJson, context);
        }

        public void SetSynchronizedHost(MultiplayerMember gameHost, UInt64 context)
        {
            // A null gameHost is sent as a zero pointer.
            MultiplayerLobbySessionPlugin.MultiplayerLobbySession_SetSynchronizedHost(m_Self, gameHost != null ? gameHost.GetNativePtr() : IntPtr.Zero, context);
        }

        public void InviteUsers(int userId, string[] xboxUserIds, string contextStringId, string customActivationContext)
        {
            // The count is read from xboxUserIds.Length, so a null array throws before any native
            // call.
            MultiplayerLobbySession_InviteUsers(m_Self, userId, xboxUserIds, xboxUserIds.Length, contextStringId, customActivationContext);
        }

        public void InviteFriends(int userId, string contextStringId, string customActivationContext)
        {
            MultiplayerLobbySessionPlugin.MultiplayerLobbySession_InviteFriends(m_Self, userId, contextStringId, customActivationContext);
        }

        /// <summary>
        /// Wraps an existing native pointer and takes responsibility for releasing it.
        /// </summary>
        public MultiplayerLobbySession(IntPtr self)
        {
            SetNativePtr(self);
        }

        public MultiplayerLobbySession()
        {
            m_Self = IntPtr.Zero;
        }

        /// <summary>
        /// Overwrites m_Self without releasing any pointer it held before.
        /// </summary>
        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
        }

        public IntPtr GetNativePtr()
        {
            return m_Self;
        }

        ~MultiplayerLobbySession()
        {
            DisposeImpl();
        }

        public void Dispose()
        {
            DisposeImpl();
            // After an explicit Dispose the finalizer is suppressed so it does not run DisposeImpl
            // again.
            GC.SuppressFinalize(this);
        }

        void DisposeImpl()
        {
            // The zero check makes repeated disposal a no-op. Zeroing the field after release
            // keeps Dispose and the finalizer from freeing the same pointer twice.
            if (m_Self != IntPtr.Zero)
            {
                MultiplayerLobbySessionPlugin.MultiplayerLobbySession_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
