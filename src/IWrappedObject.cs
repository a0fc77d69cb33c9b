using System;

namespace UnityAOT
{
    /// <summary>
    /// A managed object that stands for a native object through the pointer it holds.
    /// </summary>
    public interface IWrappedObject
    {
        void SetNativePtr(IntPtr self);
        IntPtr GetNativePtr();
    }
}
