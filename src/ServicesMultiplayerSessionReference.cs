/*
 * Wraps a native session reference handle and reads its three identifying strings from it, keeping
 * each one after its first successful read. Create and ParseFromUriPath both go through Wrap, so a
 * zero native pointer comes back as null rather than as a wrapper around a zero handle. The
 * finalizer and Dispose share DisposeImpl, which releases the handle once and then zeroes it.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    /// <summary>
    /// Identifies a session in the multiplayer service: service configuration id, template and name.
    /// </summary>
    public class ServicesMultiplayerSessionReference : IWrappedObject, IDisposable
    {
        public string ServiceConfigurationId
        {
            get
            {
                // The native text is copied into the cache on first read; a zero pointer marshals
                // as null, leaving the cache empty, so the next read asks the native side again.
                return Utils.MarshalCachedString(ref m_ServiceConfigurationId, () => ServicesMultiplayerSessionReferencePlugin.ServicesMultiplayerSessionReference_ServiceConfigurationId(m_Self));
            }
        }
        public string SessionName
        {
            get
            {
                return Utils.MarshalCachedString(ref m_SessionName, () => ServicesMultiplayerSessionReferencePlugin.ServicesMultiplayerSessionReference_SessionName(m_Self));
            }
        }
        public string SessionTemplateName
        {
            get
            {
                return Utils.MarshalCachedString(ref m_SessionTemplateName, () => ServicesMultiplayerSessionReferencePlugin.ServicesMultiplayerSessionReference_SessionTemplateName(m_Self));
            }
        }
        /// <summary>
        /// The strings go to the native call in the order given, name first; tests pass a fresh
        /// Guid as the name and read the same name back through SessionName.
        /// </summary>
        public static ServicesMultiplayerSessionReference Create(string sessionName, string serviceConfigId, string sessionTemplateName)
        {
            return Wrap(ServicesMultiplayerSessionReferencePlugin.ServicesMultiplayerSessionReference_Create(sessionName, serviceConfigId, sessionTemplateName));
        }

        /// <summary>
        /// Reads a reference from its path, /serviceconfigs/{scid}/sessionTemplates/{template}/sessions/{name}; null for a path of another form.
        /// </summary>
        public static ServicesMultiplayerSessionReference ParseFromUriPath(string uriPath)
        {
            return Wrap(ServicesMultiplayerSessionReferencePlugin.ServicesMultiplayerSessionReference_ParseFromUriPath(uriPath));
        }

        /// <summary>
        /// A zero pointer becomes null, so callers test for null instead of holding a wrapper whose
        /// getters would all pass a zero handle.
        /// </summary>
        private static ServicesMultiplayerSessionReference Wrap(System.IntPtr ptr)
        {
            if (ptr == System.IntPtr.Zero)
            {
                return null;
            }
            return new ServicesMultiplayerSessionReference(ptr);
        }

        public ServicesMultiplayerSessionReference(System.IntPtr self)
        {
            SetNativePtr(self);
        }

        public ServicesMultiplayerSessionReference()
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

        ~ServicesMultiplayerSessionReference()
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
            if (m_Self != System.IntPtr.Zero)
            {
                ServicesMultiplayerSessionReferencePlugin.ServicesMultiplayerSessionReference_Dispose(m_Self);
                m_Self = System.IntPtr.Zero;
            }
        }

        /// <summary>
        /// Native handle; zero from the parameterless constructor and after DisposeImpl.
        /// </summary>
        private System.IntPtr m_Self;
        /// <summary>
        /// Cached copies of the three strings; DisposeImpl does not clear them, so values read
        /// before Dispose stay readable afterwards.
        /// </summary>
        private string m_ServiceConfigurationId;
        private string m_SessionName;
        private string m_SessionTemplateName;
    }
}
