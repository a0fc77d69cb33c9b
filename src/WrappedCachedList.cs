/*
 * Subclasses supply three native calls, and this base class turns them into a bounds-checked
 * indexer and an enumerator. SetupLength must assign Length; the setter allocates the element and
 * flag arrays, and CreateIthElement then runs at most once per index until Length is set again.
 * SetNativePtr points the list at another handle and makes the next Length read ask the native
 * side again.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityAOT
{
    /// <summary>
    /// A native list read through its subclass's calls: the length once, each element on first use,
    /// both kept after that.
    /// </summary>
    public abstract class WrappedCachedList<T> : IWrappedObject, IDisposable, IEnumerable<T>
    {
        protected IntPtr m_Self;

        private uint m_Length;
        private bool m_HasLength;
        private T[] m_Elements;
        /// <summary>
        /// Marks filled slots, so an element whose value is the default, such as 0 or null, is not
        /// fetched a second time.
        /// </summary>
        private bool[] m_Created;

        public WrappedCachedList()
        {
        }

        public WrappedCachedList(IntPtr self)
        {
            m_Self = self;
        }

        public uint Length
        {
            get
            {
                // A zero handle skips SetupLength, so a list that never had a handle reports 0 and
                // the indexer throws for every index.
                if (!m_HasLength && m_Self != IntPtr.Zero)
                {
                    SetupLength();
                }
                return m_Length;
            }
            set
            {
                m_Length = value;
                m_HasLength = true;
                // Setting Length drops every element read before, even when the value is
                // unchanged.
                m_Elements = new T[value];
                m_Created = new bool[value];
            }
        }

        public T this[int i]
        {
            get
            {
                // With Length 3, only 0, 1 and 2 pass; i is checked against 0 first, so a negative
                // index never meets the unsigned bound.
                if (i < 0 || i >= Length)
                {
                    throw new ArgumentOutOfRangeException("i");
                }
                if (!m_Created[i])
                {
                    m_Elements[i] = CreateIthElement(i);
                    m_Created[i] = true;
                }
                return m_Elements[i];
            }
        }

        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
            m_HasLength = false;
        }

        public IntPtr GetNativePtr()
        {
            return m_Self;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Length is read on each pass, but it reaches the native side only the first time.
            for (int i = 0; i < Length; ++i)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            // Release is left to the subclass's DisposeChild; the base declares no finalizer, and
            // the owner-list subclasses each declare one that calls DisposeChild.
            DisposeChild();
            GC.SuppressFinalize(this);
        }

        protected abstract T CreateIthElement(int i);

        protected abstract void SetupLength();

        protected abstract void DisposeChild();
    }
}
