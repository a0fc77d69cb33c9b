/*
 * Completes a native call whose result is a native object pointer. It builds a new T through its
 * parameterless constructor and SetNativePtr, but only when the code is 0 and the pointer is
 * nonzero.
 */
using System;

namespace UnityAOT
{
    /// <summary>
    /// An asynchronous call whose result is a native object, wrapped as T once the call succeeds.
    /// </summary>
    public class GetObjectAsyncOp<T> : AsyncOp<GetObjectAsyncOp<T>> where T : class, IWrappedObject, new()
    {
        public delegate void GetObjectAsyncCallback(GetObjectAsyncOp<T> op);

        private readonly GetObjectAsyncCallback m_Callback;

        public GetObjectAsyncOp(GetObjectAsyncCallback callback)
        {
            m_Callback = callback;
        }

        public T Result { get; private set; }

        public void Complete(uint result, IntPtr lresult)
        {
            ErrorCode = result;
            // A success code with a zero pointer still leaves Result null, so callers should check
            // Result as well as Success.
            if (result == 0 && lresult != IntPtr.Zero)
            {
                Result = new T();
                Result.SetNativePtr(lresult);
            }
            IsComplete = true;
            if (m_Callback != null)
            {
                m_Callback(this);
            }
        }

        protected override void Fail(uint errorCode)
        {
            // Passes a zero pointer, so a failed op never gets a Result.
            Complete(errorCode, IntPtr.Zero);
        }
    }
}
