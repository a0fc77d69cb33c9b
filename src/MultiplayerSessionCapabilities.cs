/*
 * Wraps a native session-capabilities handle kept in m_Self. Create obtains the handle, and the
 * setters and getters pass it to MultiplayerSessionCapabilitiesPlugin. Dispose or the finalizer
 * releases it once and zeroes it. Every getter reads the value fresh from native code and treats
 * only the integer 1 as true. The first four setters pass a bool, while the three settable
 * properties send 1 or 0. A filled instance can be handed to
 * MultiplayerSession.SetSessionCapabilities, which sends this handle to native code.
 */
using System;
using UnityAOT;

namespace Multiplayer
{
    public class MultiplayerSessionCapabilities : IWrappedObject, IDisposable
    {
        /// <summary>
        /// Native capabilities handle. It is zero after the parameterless constructor or after
        /// DisposeImpl, and it is passed on without checks.
        /// </summary>
        private IntPtr m_Self;
        
        /// <summary>
        /// A zero handle from native code yields null instead of a wrapper.
        /// </summary>
        public static MultiplayerSessionCapabilities Create()
        {
            System.IntPtr extPtr = MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_Create();
            if ((extPtr == System.IntPtr.Zero))
            {
                return null;
            }
            return new MultiplayerSessionCapabilities(extPtr);
        }
        
        /// <summary>
        /// The bool is passed as is, unlike the property setters further down, which convert true
        /// and false to 1 and 0.
        /// </summary>
        public void SetConnectivity(bool val)
        {
            MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_SetConnectivity(m_Self, val);
        }
        
        public void SetGameplay(bool val)
        {
            MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_SetGameplay(m_Self, val);
        }
        
        public void SetLarge(bool val)
        {
            MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_SetLarge(m_Self, val);
        }
        
        public void SetSuppressPresenceActivityCheck(bool val)
        {
            MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_SetSuppressPresenceActivityCheck(m_Self, val);
        }
        
        public bool Connectivity
        {
            get
            {
                // Only an exact 1 reads as true. Any other native value, such as 0 or 2, reads as
                // false.
                return (MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_Connectivity(m_Self) == 1);
            }
        }
        
        public bool Gameplay
        {
            get
            {
                return (MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_Gameplay(m_Self) == 1);
            }
        }
        
        public bool Large
        {
            get
            {
                return (MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_Large(m_Self) == 1);
            }
        }
        
        public bool SuppressPresenceActivityCheck
        {
            get
            {
                return (MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_SuppressPresenceActivityCheck(m_Self) == 1);
            }
        }
        
        public bool ConnectionRequiredForActiveMembers
        {
            get
            {
                return (MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_ConnectionRequiredForActiveMembers(m_Self) == 1);
            }
            set
            {
                // Sends true as 1 and false as 0, which matches the getter's test for 1.
                MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_SetConnectionRequiredForActiveMembers(m_Self, (value ? 1 : 0));
            }
        }
        
        public bool UserAuthorizationStyle
        {
            get
            {
                return (MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_UserAuthorizationStyle(m_Self) == 1);
            }
            set
            {
                MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_SetUserAuthorizationStyle(m_Self, (value ? 1 : 0));
            }
        }
        
        public bool Crossplay
        {
            get
            {
                return (MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_Crossplay(m_Self) == 1);
            }
            set
            {
                MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_SetCrossplay(m_Self, (value ? 1 : 0));
            }
        }
        
        /// <summary>
        /// Stores the handle unchecked. Create performs the zero check before calling this.
        /// </summary>
        public MultiplayerSessionCapabilities(System.IntPtr self)
        {
            this.SetNativePtr(self);
        }
        
        public MultiplayerSessionCapabilities()
        {
            m_Self = System.IntPtr.Zero;
        }
        
        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
        }
        
        public IntPtr GetNativePtr()
        {
            return m_Self;
        }
        
        ~MultiplayerSessionCapabilities()
        {
            this.DisposeImpl();
        }
        
        public void Dispose()
        {
            this.DisposeImpl();
            System.GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Zeroing after the native dispose means a second Dispose or the finalizer does not
        /// release the handle again.
        /// </summary>
        private void DisposeImpl()
        {
            if ((m_Self != System.IntPtr.Zero))
            {
                MultiplayerSessionCapabilitiesPlugin.MultiplayerSessionCapabilities_Dispose(m_Self);
                m_Self = System.IntPtr.Zero;
            }
        }
    }
}
