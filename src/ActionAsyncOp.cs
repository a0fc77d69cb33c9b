/*
 * Completes a native call that reports only a result code. The native side calls OnGenericAction
 * with the GCHandle pointer it was given, and that pointer is turned back into the op, completed
 * and then released. Complete sets ErrorCode and IsComplete before the game's callback runs, so
 * the callback already sees Success.
 */
using System;

namespace UnityAOT
{
    /// <summary>
    /// An asynchronous call that gives only a result code. An exception thrown by the callback goes
    /// to the exception handler given.
    /// </summary>
    public class ActionAsyncOp : AsyncOp<ActionAsyncOp>
    {
        public delegate void ActionAsyncCallback(ActionAsyncOp op);

        public delegate void OnCallbackException(string message);

        /// <summary>
        /// Kept in a static field so the delegate handed to native code stays reachable and is not
        /// collected while native code may still call it.
        /// </summary>
        public static readonly GenericActionCallback GenericActionThunk = OnGenericAction;

        private readonly ActionAsyncCallback m_Callback;
        private readonly OnCallbackException m_OnException;

        public ActionAsyncOp(ActionAsyncCallback callback, OnCallbackException onException)
        {
            m_Callback = callback;
            m_OnException = onException;
        }

        public void Complete(uint result)
        {
            ErrorCode = result;
            IsComplete = true;
            if (m_Callback == null)
            {
                return;
            }
            try
            {
                m_Callback(this);
            }
            catch (Exception e)
            {
                if (m_OnException == null)
                {
                    // With no handler, the exception is rethrown with its original stack trace.
                    throw;
                }
                m_OnException(UnityPlugin.Utils.FormatException(e));
            }
        }

        protected override void Fail(uint errorCode)
        {
            // Validate calls this when the native call could not start, so the callback still runs
            // with the failure code.
            Complete(errorCode);
        }

        [MonoPInvokeCallback(typeof(GenericActionCallback))]
        private static void OnGenericAction(uint result, IntPtr userData)
        {
            var op = GetMyObject(userData);
            if (op != null)
            {
                op.Complete(result);
                // Frees the GCHandle that kept the op alive while native code held its pointer.
                op.FreeHandle();
            }
        }
    }
}
