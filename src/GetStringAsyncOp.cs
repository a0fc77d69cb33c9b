/*
 * Completes a native call whose result is a string, keeping the string only when the result code
 * is 0.
 */
namespace UnityAOT
{
    /// <summary>
    /// An asynchronous call whose result is a string.
    /// </summary>
    public class GetStringAsyncOp : AsyncOp<GetStringAsyncOp>
    {
        public delegate void GetStringAsyncCallback(GetStringAsyncOp op);

        private readonly GetStringAsyncCallback m_Callback;

        public GetStringAsyncOp(GetStringAsyncCallback callback)
        {
            m_Callback = callback;
        }

        public string Result { get; private set; }

        public void Complete(uint result, string lresult)
        {
            ErrorCode = result;
            // On a nonzero code any string passed in is dropped, so Result is null whenever
            // ErrorCode is not 0.
            Result = result == 0 ? lresult : null;
            IsComplete = true;
            if (m_Callback != null)
            {
                m_Callback(this);
            }
        }

        protected override void Fail(uint errorCode)
        {
            Complete(errorCode, null);
        }
    }
}
