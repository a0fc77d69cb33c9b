/*
 * Gives WrappedCachedMap.GetDictionary one forward pass over a native map. The first MoveNext asks
 * the subclass for an iterator on the map's handle, later calls advance that iterator, and Current
 * wraps the entry under it as a key-value pair. The string and double subclasses fix the value
 * type and seal CreatePair, so implementers return the matching typed pair class.
 */
using System;

namespace UnityAOT
{
    /// <summary>
    /// Walks a native map through an iterator that its subclass's calls make and move: First gives an
    /// iterator on the first entry, MoveNext moves it on and says whether it stands on an entry.
    /// </summary>
    public abstract class WrappedCacheMapEnumerable<TValue> : IDisposable
    {
        protected IntPtr m_Self;

        private readonly WrappedCachedMap<TValue> m_Map;
        private bool m_Started;

        protected WrappedCacheMapEnumerable(WrappedCachedMap<TValue> map)
        {
            m_Map = map;
        }

        public bool MoveNext()
        {
            if (m_Started)
            {
                // Once the iterator handle is zero, later calls return false without reaching the
                // native side.
                return m_Self != IntPtr.Zero && MoveNextImpl(m_Self);
            }
            m_Started = true;
            m_Self = FirstImpl(m_Map.GetNativePtr());
            // A nonzero iterator still counts as no entry when the map's Length is 0; reading
            // Length here fetches it from the native side on first use.
            return m_Self != IntPtr.Zero && m_Map.Length > 0;
        }

        public WrappedKeyValuePair<TValue> Current
        {
            // Each read builds a new pair wrapper over the current iterator handle; the caller
            // must dispose it, as GetDictionary does with using.
            get { return CreatePair(m_Self); }
        }

        public void Dispose()
        {
            DisposeChildImpl();
            GC.SuppressFinalize(this);
        }

        protected abstract bool MoveNextImpl(IntPtr self);

        protected abstract IntPtr FirstImpl(IntPtr self);

        protected abstract WrappedKeyValuePair<TValue> CreatePair(IntPtr self);

        protected abstract void DisposeChildImpl();
    }

    public abstract class StringFullWrappedCacheMapEnumerable : WrappedCacheMapEnumerable<string>
    {
        protected StringFullWrappedCacheMapEnumerable(StringWrappedCachedMap map) : base(map)
        {
        }

        /// <summary>
        /// Sealed so that every string map iterator hands out a StringKeyValuePair, whose Value
        /// marshals UTF-16 text.
        /// </summary>
        protected sealed override WrappedKeyValuePair<string> CreatePair(IntPtr self)
        {
            return CreateCurrentImpl(self);
        }

        protected abstract StringKeyValuePair CreateCurrentImpl(IntPtr self);
    }

    public abstract class StringDoubleFullWrappedCacheMapEnumerable : WrappedCacheMapEnumerable<double>
    {
        protected StringDoubleFullWrappedCacheMapEnumerable(StringDoubleWrappedCachedMap map) : base(map)
        {
        }

        protected sealed override WrappedKeyValuePair<double> CreatePair(IntPtr self)
        {
            return CreateCurrentImpl(self);
        }

        protected abstract StringDoubleKeyValuePair CreateCurrentImpl(IntPtr self);
    }
}
