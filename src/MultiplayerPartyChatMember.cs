/*
 * PartyChatMember wraps a native party chat member pointer: IsLocal is read from native on every
 * access, and the user ID is marshalled once and cached. Dispose or the finalizer releases the
 * native member once. PartyChatMemberList builds members by index from a native member collection
 * through PartyChatViewPlugin, takes its length from the same collection, and releases it in
 * DisposeChild.
 */
using System;


namespace Multiplayer
{
    /// <summary>
    /// Native side implements IWrappedObject, it will be disposed on finalize
    /// </summary>
    public class PartyChatMember : UnityAOT.IWrappedObject, IDisposable
    {
        private IntPtr m_Self = IntPtr.Zero;
        private string m_XboxUserId = null;

        /// <summary>
        /// Indicates whether this member is the current user.
        /// </summary>
        public bool IsLocal
        { get
            {
                // The native call returns Int32; only 1 counts as true.
                return PartyChatMemberPlugin.PartyChatMember_IsLocal(m_Self) == 1;
            }
        }

        /// <summary>
        /// The Xbox user ID of the member of the multiplayer session.
        /// </summary>
        public string XboxUserId
        { get
            {
                // Marshalled on first read and cached in m_XboxUserId.
                return UnityPlugin.Utils.MarshalCachedString(ref m_XboxUserId, () =>
                {
                    return PartyChatMemberPlugin.PartyChatMember_XboxUserId(m_Self);
                });
            }
        }


        public PartyChatMember(IntPtr self)
        {
            SetNativePtr(self);
        }

        public PartyChatMember()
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

        ~PartyChatMember()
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
                // Zeroing the pointer makes repeat disposal a no-op.
                PartyChatMemberPlugin.PartyChatMember_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// Manages allocation of native PartyChatMember objects
    /// </summary>
    public class PartyChatMemberList : UnityAOT.WrappedCachedList<PartyChatMember>
    {
        public PartyChatMemberList(IntPtr self) : base(self)
        {
        }

        public PartyChatMemberList()
        {
        }

        ~PartyChatMemberList()
        {
            // The finalizer releases the native collection through DisposeChild.
            DisposeChild();
        }

        protected override PartyChatMember CreateIthElement(int i)
        {
            // Each element wraps the native member at index i, cast to UInt32 for the native call.
            return new PartyChatMember(PartyChatViewPlugin.PartyChatView_Members_GetAt(m_Self, (UInt32)i));
        }

        protected override void SetupLength()
        {
            // The length comes from the native collection count.
            Length = PartyChatViewPlugin.PartyChatView_Members_Length(m_Self);
        }

        protected override void DisposeChild()
        {
            if (m_Self != IntPtr.Zero)
            {
                PartyChatViewPlugin.PartyChatView_Members_Dispose(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }
}
