/*
 * Turns a native map into a managed Dictionary on first request: GetDictionary asks the subclass
 * for an enumerator, walks it to the end and copies each pair's key and value, disposing the
 * enumerator and every pair along the way. Length comes from a separate native call, which the
 * subclass reports through the protected setter; the enumerator reads it to decide whether the
 * first entry counts. The string and double subclasses seal CreateEnumerator, so implementers
 * supply a typed iterator for m_Self.
 */
using System;
using System.Collections.Generic;

namespace UnityAOT
{
    /// <summary>
    /// A native map with string keys, read whole through its subclass's iterator on first use and
    /// kept as a dictionary after that.
    /// </summary>
    public abstract class WrappedCachedMap<TValue> : IDisposable
    {
        protected IntPtr m_Self;

        private Dictionary<string, TValue> m_Dictionary;
        private uint m_Length;
        private bool m_HasLength;

        protected WrappedCachedMap()
        {
        }

        protected WrappedCachedMap(IntPtr self)
        {
            m_Self = self;
        }

        public uint Length
        {
            get
            {
                // SetupLengthImpl has to set Length; otherwise m_HasLength stays false and every
                // read calls it again.
                if (!m_HasLength && m_Self != IntPtr.Zero)
                {
                    SetupLengthImpl(m_Self);
                }
                return m_Length;
            }
            protected set
            {
                m_Length = value;
                m_HasLength = true;
            }
        }

        public ICollection<string> Keys
        {
            // Reading Keys builds the whole dictionary if it does not exist yet.
            get { return GetDictionary().Keys; }
        }

        /// <summary>
        /// Internal so that the enumerator can start its iterator from the map's handle.
        /// </summary>
        internal IntPtr GetNativePtr()
        {
            return m_Self;
        }

        public Dictionary<string, TValue> GetDictionary()
        {
            if (m_Dictionary == null)
            {
                // The dictionary is stored before the walk, so later calls return it without
                // walking again, even when it stayed empty because the handle was zero.
                m_Dictionary = new Dictionary<string, TValue>();
                if (m_Self != IntPtr.Zero)
                {
                    using (var iterator = CreateEnumerator())
                    {
                        while (iterator.MoveNext())
                        {
                            using (var pair = iterator.Current)
                            {
                                // The indexer is used, not Add, so a duplicate key keeps the last
                                // value instead of throwing; a null key from a zero key pointer
                                // still throws ArgumentNullException.
                                m_Dictionary[pair.Key] = pair.Value;
                            }
                        }
                    }
                }
            }
            // The same instance is returned every time, so any change a caller makes to it is what
            // later calls see.
            return m_Dictionary;
        }

        public void Dispose()
        {
            DisposeChildImpl();
            GC.SuppressFinalize(this);
        }

        protected abstract TValue LookupElementImpl(IntPtr self, string key);

        protected abstract void SetupLengthImpl(IntPtr self);

        protected abstract bool HasKeyImpl(IntPtr self, string key);

        protected abstract WrappedCacheMapEnumerable<TValue> CreateEnumerator();

        protected abstract void DisposeChildImpl();
    }

    public abstract class StringWrappedCachedMap : WrappedCachedMap<string>
    {
        protected StringWrappedCachedMap()
        {
        }

        protected StringWrappedCachedMap(IntPtr self) : base(self)
        {
        }

        /// <summary>
        /// Sealed so that every string map walks with a StringFullWrappedCacheMapEnumerable, which
        /// yields string pairs, over this map's own handle.
        /// </summary>
        protected sealed override WrappedCacheMapEnumerable<string> CreateEnumerator()
        {
            return CreateIteratorImpl(m_Self);
        }

        protected abstract StringFullWrappedCacheMapEnumerable CreateIteratorImpl(IntPtr self);
    }

    public abstract class StringDoubleWrappedCachedMap : WrappedCachedMap<double>
    {
        protected StringDoubleWrappedCachedMap()
        {
        }

        protected StringDoubleWrappedCachedMap(IntPtr self) : base(self)
        {
        }

        protected sealed override WrappedCacheMapEnumerable<double> CreateEnumerator()
        {
            return CreateIteratorImpl(m_Self);
        }

        protected abstract StringDoubleFullWrappedCacheMapEnumerable CreateIteratorImpl(IntPtr self);
    }
}
