using System;
using System.Runtime.InteropServices;

namespace UnityAOT
{
    /// <summary>
    /// An asynchronous native call in flight. Its handle is the user data the native call hands back
    /// to the callback, which may run before Validate does.
    /// </summary>
    public abstract class AsyncOp<TOp> where TOp : AsyncOp<TOp>
    {
        // The HRESULT an op completes with when its native call could not start.
        private const uint E_FAIL = 0x80004005;

        private GCHandle m_Handle;

        public uint ErrorCode { get; protected set; }

        public bool IsComplete { get; protected set; }

        public bool Success
        {
            get { return IsComplete && ErrorCode == 0; }
        }

        public static TOp GetMyObject(IntPtr userData)
        {
            if (userData == IntPtr.Zero)
            {
                return null;
            }
            return GCHandle.FromIntPtr(userData).Target as TOp;
        }

        public IntPtr GetHandle()
        {
            return GCSys<TOp>.SetupHandle(ref m_Handle, (TOp)this);
        }

        public void FreeHandle()
        {
            GCSys<TOp>.FreeHandle(ref m_Handle);
        }

        public TOp Validate(bool started)
        {
            if (!started)
            {
                FreeHandle();
                if (!IsComplete)
                {
                    Fail(E_FAIL);
                }
            }
            return (TOp)this;
        }

        protected abstract void Fail(uint errorCode);
    }
}
