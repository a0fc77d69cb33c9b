/*
 * Wraps a native session reference identified by session name, service configuration ID and
 * template name. Create returns null when native creation gives a zero pointer, and the three
 * strings are marshalled lazily and cached. Equality compares the three strings ignoring case
 * under the current culture, and the hash uses the same comparer, so equal references hash alike.
 * ToServicesMultiplayerSessionReference builds a separate services reference from the same
 * strings.
 */
using System;


namespace Multiplayer
{
    public class WindowsMultiplayerSessionReference : UnityAOT.IWrappedObject, IDisposable, IEquatable<WindowsMultiplayerSessionReference>
    {
        public static WindowsMultiplayerSessionReference Create(string sessionName, string serviceConfigId, string sessionTemplateName)
        {
            IntPtr ptr = WindowsMultiplayerSessionReferencePlugin.WindowsMultiplayerSessionReference_Create(sessionName, serviceConfigId, sessionTemplateName);
            // Returns null instead of a wrapper holding a zero pointer.
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            return new WindowsMultiplayerSessionReference(ptr);
        }

        // Backing store for properties
        private IntPtr m_Self = IntPtr.Zero;
        /// <summary>
        /// String caches filled on first read of each property.
        /// </summary>
        private string m_ServiceConfigurationId = null;
        private string m_SessionName = null;
        private string m_SessionTemplateName = null;

        public string ServiceConfigurationId
        { get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_ServiceConfigurationId, () =>
                {
                    return WindowsMultiplayerSessionReferencePlugin.WindowsMultiplayerSessionReference_ServiceConfigurationId(m_Self);
                });
            }
        }
        public string SessionName
        { get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_SessionName, () =>
                {
                    return WindowsMultiplayerSessionReferencePlugin.WindowsMultiplayerSessionReference_SessionName(m_Self);
                });
            }
        }
        public string SessionTemplateName
        { get
            {
                return UnityPlugin.Utils.MarshalCachedString(ref m_SessionTemplateName, () =>
                {
                    return WindowsMultiplayerSessionReferencePlugin.WindowsMultiplayerSessionReference_SessionTemplateName(m_Self);
                });
            }
        }


        public WindowsMultiplayerSessionReference(IntPtr self)
        {
            SetNativePtr(self);
        }

        public WindowsMultiplayerSessionReference()
        {
            m_Self = IntPtr.Zero;
        }

        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
        }

        public IntPtr GetNativePtr()
        {
            return m_Self;
        }

        ~WindowsMultiplayerSessionReference()
        {
            DisposeImpl();
        }

        public void Dispose()
        {
            this.DisposeImpl();
            GC.SuppressFinalize(this);
        }

        private void DisposeImpl()
        {
            if (m_Self != IntPtr.Zero)
            {
                WindowsMultiplayerSessionReferencePlugin.WindowsMultiplayerSessionReference_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }

        public ServicesMultiplayerSessionReference ToServicesMultiplayerSessionReference()
        {
            // Creates a new native services reference from the three cached strings; this object
            // is left unchanged.
            return new ServicesMultiplayerSessionReference(
                ServicesMultiplayerSessionReferencePlugin.ServicesMultiplayerSessionReference_Create(
                    SessionName,
                    ServiceConfigurationId,
                    SessionTemplateName)
                );
        }

        public override int GetHashCode()
        {
            // Null strings hash as empty, and the three case-insensitive hashes are ORed, so
            // references that are equal under Equals get the same value.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(SessionName ?? "")
                | StringComparer.CurrentCultureIgnoreCase.GetHashCode(ServiceConfigurationId ?? "")
                | StringComparer.CurrentCultureIgnoreCase.GetHashCode(SessionTemplateName ?? "");
        }

        public bool Equals(WindowsMultiplayerSessionReference other)
        {
            // Under String.Equals a null field matches only another null, never an empty string.
            return other != null // can't compare against null object
                && String.Equals(other.ServiceConfigurationId, ServiceConfigurationId, System.StringComparison.CurrentCultureIgnoreCase)
                && String.Equals(other.SessionName, SessionName, System.StringComparison.CurrentCultureIgnoreCase)
                && String.Equals(other.SessionTemplateName, SessionTemplateName, System.StringComparison.CurrentCultureIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // The as-cast yields null for other types, which then compare unequal.
            WindowsMultiplayerSessionReference other = obj as WindowsMultiplayerSessionReference;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }

        public static bool operator ==(WindowsMultiplayerSessionReference a, WindowsMultiplayerSessionReference b)
        {
            // Casting to object avoids recursing into this operator; Object.Equals then returns
            // true only when both are null.
            if (((object)a == null) || ((object)b == null))
            {
                return Object.Equals(a, b);
            }

            return a.Equals(b);
        }
        
        public static bool operator !=(WindowsMultiplayerSessionReference a, WindowsMultiplayerSessionReference b)
        {
            // a == null here calls the overloaded == above, which handles nulls through object
            // casts.
            if (a == null || b == null)
            {
                return !Object.Equals(a, b);
            }

            return !(a.Equals(b));
        }
    }
}
