/*
 * Wraps native secure device association templates and the list of all of them, with the P/Invoke
 * declarations both use. Templates are reached either through the static Templates property,
 * cached for the process once native code returns a nonzero list handle, or by name through
 * GetTemplateByName, which returns a new wrapper each time. Each template lazily wraps its
 * acceptor and initiator socket descriptions and caches its name strings, while usages and session
 * requirement are read from native code on every access. Each wrapper holds one native handle that
 * it releases once, from Dispose or its finalizer.
 */
using System;
using System.Runtime.InteropServices;
using UnityPlugin;
using UnityAOT;

namespace Multiplayer
{
    public class SecureDeviceAssociationTemplate : IWrappedObject, IDisposable
    {
        /// <summary>
        /// Shared by all instances; it is set only on a nonzero handle and never cleared here, even
        /// if the list is disposed.
        /// </summary>
        static SecureDeviceAssociationTemplateList m_Templates;
        public static SecureDeviceAssociationTemplateList Templates
        {
            get
            {
                // A cached list is returned as is; on a zero handle nothing is cached and null is
                // returned, so the next read calls native code again.
                if (m_Templates != null)
                {
                    return m_Templates;
                }
                IntPtr value = SecureDeviceAssociationTemplatePlugin.SecureDeviceAssociationTemplate_Templates();
                if (value == IntPtr.Zero)
                {
                    return null;
                }
                m_Templates = new SecureDeviceAssociationTemplateList(value);
                return m_Templates;
            }
        }
        /// <summary>
        /// Returns null when native code gives a zero handle, otherwise a fresh wrapper the caller
        /// owns; two calls with the same name give two separate wrappers, each releasing the handle
        /// it was given.
        /// </summary>
        public static SecureDeviceAssociationTemplate GetTemplateByName(string templateName)
        {
            // The name is marshalled as a null-terminated UTF-16 string, per the LPWStr attribute
            // on the declaration.
            IntPtr value = SecureDeviceAssociationTemplatePlugin.SecureDeviceAssociationTemplate_GetTemplateByName(templateName);
            if (value == IntPtr.Zero)
            {
                return null;
            }
            return new SecureDeviceAssociationTemplate(value);
        }


        private IntPtr m_Self; // WrappedObject
        /// <summary>
        /// Filled on the first successful read of AcceptorSocketDescription; DisposeImpl does not
        /// release it, so the description frees its own handle through its Dispose or finalizer.
        /// </summary>
        private SecureDeviceSocketDescription m_AcceptorSocketDescription;
        public SecureDeviceSocketDescription AcceptorSocketDescription
        {
            get
            {
                // Native code is asked only while the field is null; a zero handle leaves it null,
                // so the property returns null and retries on the next read.
                if (m_AcceptorSocketDescription == null)
                {
                    IntPtr value = SecureDeviceAssociationTemplatePlugin.SecureDeviceAssociationTemplate_AcceptorSocketDescription(m_Self);
                    if (value != IntPtr.Zero)
                    {
                        m_AcceptorSocketDescription = new SecureDeviceSocketDescription(value);
                    }
                }
                return m_AcceptorSocketDescription;
            }
        }
        public SecureDeviceAssociationUsage AllowedUsages
        {
            get
            {
                // Read from native code on every access and cast straight to the enum, so a value
                // with no named member arrives as its number.
                return (SecureDeviceAssociationUsage)SecureDeviceAssociationTemplatePlugin.SecureDeviceAssociationTemplate_AllowedUsages(m_Self);
            }
        }
        private SecureDeviceSocketDescription m_InitiatorSocketDescription;
        public SecureDeviceSocketDescription InitiatorSocketDescription
        {
            get
            {
                // Same lazy pattern as AcceptorSocketDescription: cached after the first nonzero
                // handle, null and retried while native code returns zero.
                if (m_InitiatorSocketDescription == null)
                {
                    IntPtr value = SecureDeviceAssociationTemplatePlugin.SecureDeviceAssociationTemplate_InitiatorSocketDescription(m_Self);
                    if (value != IntPtr.Zero)
                    {
                        m_InitiatorSocketDescription = new SecureDeviceSocketDescription(value);
                    }
                }
                return m_InitiatorSocketDescription;
            }
        }
        public MultiplayerSessionRequirement GetMultiplayerSessionRequirement
        {
            get
            {
                return (MultiplayerSessionRequirement)SecureDeviceAssociationTemplatePlugin.SecureDeviceAssociationTemplate_MultiplayerSessionRequirement(m_Self);
            }
        }
        private string m_Name;
        public string Name
        {
            get
            {
                // The cache field is passed by ref along with a lambda, so the native name call
                // happens only if the helper invokes it.
                return Utils.MarshalCachedString(ref m_Name, () => SecureDeviceAssociationTemplatePlugin.SecureDeviceAssociationTemplate_Name(m_Self));
            }
        }
        private string m_RelyingParty;
        public string RelyingParty
        {
            get
            {
                return Utils.MarshalCachedString(ref m_RelyingParty, () => SecureDeviceAssociationTemplatePlugin.SecureDeviceAssociationTemplate_RelyingParty(m_Self));
            }
        }

        public SecureDeviceAssociationTemplate(IntPtr self) // WrappedObject
        {
            SetNativePtr(self);
        }
        public SecureDeviceAssociationTemplate()
        {
            m_Self = IntPtr.Zero;
        }
        /// <summary>
        /// Replaces the handle without releasing the previous one; cached socket descriptions and
        /// strings stay as they were.
        /// </summary>
        public void SetNativePtr(IntPtr self) // WrappedObject
        {
            m_Self = self;
        }
        public IntPtr GetNativePtr() // WrappedObject
        {
            return m_Self;
        }

        ~SecureDeviceAssociationTemplate() // WrappedObject
        {
            DisposeImpl();
        }
        public void Dispose() // WrappedObject
        {
            DisposeImpl();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Zeroing m_Self after release makes a second Dispose do nothing, and Dispose also
        /// suppresses the finalizer so the release runs once.
        /// </summary>
        private void DisposeImpl() // WrappedObject
        {
            if (m_Self != IntPtr.Zero)
            {
                SecureDeviceAssociationTemplatePlugin.SecureDeviceAssociationTemplate_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    } // class SecureDeviceAssociationTemplate

    /// <summary>
    /// List of templates behind a native list handle; each element read builds a new
    /// SecureDeviceAssociationTemplate around the pointer for that index, which that template
    /// releases when disposed or finalized, separately from the list handle.
    /// </summary>
    public class SecureDeviceAssociationTemplateList : WrappedCachedList<SecureDeviceAssociationTemplate>
    {
        public SecureDeviceAssociationTemplateList(IntPtr self)
            : base(self)
        {
        }
        public SecureDeviceAssociationTemplateList()
        {
        }

        ~SecureDeviceAssociationTemplateList()
        {
            DisposeChild();
        }

        protected override SecureDeviceAssociationTemplate CreateIthElement(int i)
        {
            // The int index is cast to uint, so -1 would reach native code as 4294967295.
            return new SecureDeviceAssociationTemplate(SecureDeviceAssociationTemplateListPlugin.SecureDeviceAssociationTemplateList_GetAt(m_Self, (uint)i));
        }

        protected override void SetupLength()
        {
            Length = SecureDeviceAssociationTemplateListPlugin.SecureDeviceAssociationTemplateList_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                SecureDeviceAssociationTemplateListPlugin.SecureDeviceAssociationTemplateList_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    } // class SecureDeviceAssociationTemplateList

    /// <summary>
    /// StdCall is stated explicitly on these declarations, unlike the ones in
    /// SecureDeviceAssociationPlugin, which use the DllImport default.
    /// </summary>
    public class SecureDeviceAssociationTemplateListPlugin
    {
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern uint SecureDeviceAssociationTemplateList_Length(IntPtr self);
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern IntPtr SecureDeviceAssociationTemplateList_GetAt(IntPtr self, uint idx);
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern void SecureDeviceAssociationTemplateList_Dispose(IntPtr self);
    } // SecureDeviceAssociationTemplateListPlugin

    public class SecureDeviceAssociationTemplatePlugin
    {
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern IntPtr SecureDeviceAssociationTemplate_Templates();
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern IntPtr SecureDeviceAssociationTemplate_GetTemplateByName([MarshalAs(UnmanagedType.LPWStr)]string templateName);
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern IntPtr SecureDeviceAssociationTemplate_AcceptorSocketDescription(IntPtr self);
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern uint SecureDeviceAssociationTemplate_AllowedUsages(IntPtr self);
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern IntPtr SecureDeviceAssociationTemplate_InitiatorSocketDescription(IntPtr self);
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern uint SecureDeviceAssociationTemplate_MultiplayerSessionRequirement(IntPtr self);
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern IntPtr SecureDeviceAssociationTemplate_Name(IntPtr self);
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern IntPtr SecureDeviceAssociationTemplate_RelyingParty(IntPtr self);
        [DllImport("Multiplayer", CallingConvention=CallingConvention.StdCall)]
        public static extern void SecureDeviceAssociationTemplate_Dispose(IntPtr self);
    } // SecureDeviceAssociationTemplatePlugin
} // Multiplayer
