using System.Runtime.InteropServices;

namespace UnityAOT
{
    /// <summary>
    /// Keeps a managed object alive while native code holds a handle to it.
    /// </summary>
    public static class GCSys<T> where T : class
    {
        public static System.IntPtr SetupHandle(ref GCHandle handle, T target)
        {
            if (!handle.IsAllocated)
            {
                handle = GCHandle.Alloc(target);
            }
            return GCHandle.ToIntPtr(handle);
        }

        public static void FreeHandle(ref GCHandle handle)
        {
            if (handle.IsAllocated)
            {
                handle.Free();
            }
        }
    }
}
