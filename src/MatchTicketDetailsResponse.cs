/*
 * Wraps native details of a match ticket: wait time, status, session-preservation mode, ticket
 * attributes and two session references. Scalars and enums are read from native code on every
 * access, the attribute string goes through the marshalling helper with its field, and each
 * session reference is wrapped in a ServicesMultiplayerSessionReference the first time native code
 * returns a non-zero pointer for it. All reads use the stored pointer, which DisposeImpl releases
 * once and zeroes.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
    public class MatchTicketDetailsResponse : UnityAOT.IWrappedObject, IDisposable
    {
        public MatchTicketDetailsResponse(IntPtr self)
        {
            this.SetNativePtr(self);
        }

        public MatchTicketDetailsResponse()
        {
            this.m_Self = IntPtr.Zero;
        }

        public long EstimatedWaitTime
        {
            get
            {
                return MatchTicketDetailsResponsePlugin.MatchTicketDetailsResponse_EstimatedWaitTime(this.m_Self);
            }
        }

        public TicketStatus MatchStatus
        {
            get
            {
                // The native uint is cast without a range check, so a value with no named
                // TicketStatus member comes through as that raw number.
                return (TicketStatus)MatchTicketDetailsResponsePlugin.MatchTicketDetailsResponse_MatchStatus(this.m_Self);
            }
        }

        public PreserveSessionMode PreserveSession
        {
            get
            {
                // Same unchecked cast as MatchStatus, here into PreserveSessionMode.
                return (PreserveSessionMode)MatchTicketDetailsResponsePlugin.MatchTicketDetailsResponse_PreserveSession(this.m_Self);
            }
        }

        public ServicesMultiplayerSessionReference TargetSession
        {
            get
            {
                // Trace: if the first read gets zero from native code, the field stays null and
                // null is returned; a later read asks native code again, and once a non-zero
                // pointer arrives the wrapper is stored and returned on every later read.
                if (this.m_TargetSession == null)
                {
                    System.IntPtr ptr = MatchTicketDetailsResponsePlugin.MatchTicketDetailsResponse_TargetSession(this.m_Self);
                    if (ptr != System.IntPtr.Zero)
                    {
                        this.m_TargetSession = new ServicesMultiplayerSessionReference(ptr);
                    }
                }
                return this.m_TargetSession;
            }
        }

        public string TicketAttributes
        {
            get
            {
                return Utils.MarshalCachedString(ref this.m_TicketAttributes, () => MatchTicketDetailsResponsePlugin.MatchTicketDetailsResponse_TicketAttributes(this.m_Self));
            }
        }

        public ServicesMultiplayerSessionReference TicketSession
        {
            get
            {
                // Same lazy pattern as TargetSession but with its own cache field, so the two
                // references are kept apart.
                if (this.m_TicketSession == null)
                {
                    System.IntPtr ptr = MatchTicketDetailsResponsePlugin.MatchTicketDetailsResponse_TicketSession(this.m_Self);
                    if (ptr != System.IntPtr.Zero)
                    {
                        this.m_TicketSession = new ServicesMultiplayerSessionReference(ptr);
                    }
                }
                return this.m_TicketSession;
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

        ~MatchTicketDetailsResponse()
        {
            this.DisposeImpl();
        }
        #region IDisposable Support
        public void Dispose()
        {
            this.DisposeImpl();
            System.GC.SuppressFinalize(this);
        }

        void DisposeImpl()
        {
            if (this.m_Self != IntPtr.Zero)
            {
                // Only this response's own pointer is released; the cached session wrappers are
                // separate objects and this method does not dispose them.
                MatchTicketDetailsResponsePlugin.MatchTicketDetailsResponse_Dispose(this.m_Self);
                this.m_Self = IntPtr.Zero;
            }
        }
        #endregion
        IntPtr m_Self;
        ServicesMultiplayerSessionReference m_TargetSession;
        string m_TicketAttributes;
        ServicesMultiplayerSessionReference m_TicketSession;
    }
}
