/*
 * Wraps one entry under a native map iterator. Key copies UTF-16 text from the subclass's key
 * getter; the string subclass reads Value the same way, and the double subclass returns the native
 * number as it is. Nothing is cached, so every read calls the native side again.
 */
using System;
using System.Runtime.InteropServices;

namespace UnityAOT
{
    /// <summary>
    /// One entry of a native map with string keys, read through its subclass's calls.
    /// </summary>
    public abstract class WrappedKeyValuePair<TValue> : IDisposable
    {
        protected IntPtr m_Self;

        protected WrappedKeyValuePair(IntPtr self)
        {
            m_Self = self;
        }

        public string Key
        {
            // A zero key pointer gives a null key, which a Dictionary refuses.
            get { return Marshal.PtrToStringUni(GetKeyImpl(m_Self)); }
        }

        public abstract TValue Value { get; }

        public void Dispose()
        {
            // Only Dispose releases the entry, through DisposeChildImpl; this class declares no
            // finalizer.
            DisposeChildImpl();
            GC.SuppressFinalize(this);
        }

        protected abstract IntPtr GetKeyImpl(IntPtr self);

        protected abstract void DisposeChildImpl();
    }

    public abstract class StringKeyValuePair : WrappedKeyValuePair<string>
    {
        protected StringKeyValuePair(IntPtr self) : base(self)
        {
        }

        public override string Value
        {
            // A zero value pointer reads as null.
            get { return Marshal.PtrToStringUni(GetValueImpl(m_Self)); }
        }

        protected abstract IntPtr GetValueImpl(IntPtr self);
    }

    public abstract class StringDoubleKeyValuePair : WrappedKeyValuePair<double>
    {
        protected StringDoubleKeyValuePair(IntPtr self) : base(self)
        {
        }

        public override double Value
        {
            get { return GetValueImpl(m_Self); }
        }

        protected abstract double GetValueImpl(IntPtr self);
    }
}
