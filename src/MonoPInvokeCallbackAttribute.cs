using System;

namespace UnityAOT
{
    /// <summary>
    /// Marks a static method that native code calls back, with the delegate type it is called through.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
