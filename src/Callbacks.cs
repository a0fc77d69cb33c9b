using System;

namespace UnityAOT
{
    // The shapes in which the native library calls back: a result code, the result itself, and the
    // user data handed to the call.
    public delegate void ObjectResultCallback(uint result, IntPtr lresult, IntPtr userData);

    public delegate void GenericActionCallback(uint result, IntPtr userData);

    public delegate void GenericBoolCallback(uint result, bool lresult, IntPtr userData);

    public delegate void GenericStringCallback(uint result, IntPtr lresult, IntPtr userData);
}
