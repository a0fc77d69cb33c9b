/*
 * Wraps a native multiplayer search-handle record and exposes its fields as managed values. Nested
 * wrapper types adapt the record's native collections to shared base classes. TagsList covers the
 * tag strings. Each of the two metadata maps gets a map class, an enumerator and a key-value pair
 * class that reads one entry. The session reference, owner list, tag list and metadata maps are
 * wrapped on first read and kept in fields, while the enum, flag and count properties call the
 * plugin on every read. Each wrapper class here releases its native pointer behind a zero check
 * and then zeroes it, so a second release does nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    public class MultiplayerSearchHandleDetails : IWrappedObject, System.IDisposable
    {
        /// <summary>
        /// Adapts the native tag list to WrappedCachedList. It supplies the per-index string read,
        /// the length and the native release as overrides that the base class calls.
        /// </summary>
        public class TagsList : WrappedCachedList<string>
        {
            public TagsList(System.IntPtr self) : base(self)
            {

            }

            public TagsList()
            {

            }

            /// <summary>
            /// The finalizer calls the override directly, so the native list is released even if
            /// nothing disposes the wrapper. The zero check in DisposeChild stops a later call from
            /// releasing twice.
            /// </summary>
            ~TagsList()
            {
                DisposeChild();
            }

            protected override string CreateIthElement(int i)
            {
                // i is expected between 0 and Length - 1 and is cast to uint for the native call.
                // PtrToStringUni reads a null-terminated UTF-16 string and gives null for a zero
                // pointer.
                return Marshal.PtrToStringUni(MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_Tags_GetAt(m_Self, (uint)i));
            }

            protected override void SetupLength()
            {
                // Length is taken from the native count, not from any managed collection.
                Length = MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_Tags_Length(m_Self);
            }

            protected override void DisposeChild()
            {
                if (m_Self != IntPtr.Zero)
                {
                    MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_Tags_Dispose(m_Self);
                    m_Self = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Reads one numbers-metadata entry. The key comes back as a native string pointer for the
        /// base class to convert, and the value comes back directly as a double.
        /// </summary>
        public class NumbersMetadataMapKeyValuePair : StringDoubleKeyValuePair
        {
            public NumbersMetadataMapKeyValuePair(System.IntPtr self) : base(self)
            {

            }

            ~NumbersMetadataMapKeyValuePair()
            {
                DisposeChildImpl();
            }

            /// <summary>
            /// Queries the pointer passed in rather than m_Self, so the base class chooses which
            /// entry pointer is read.
            /// </summary>
            protected override System.IntPtr GetKeyImpl(System.IntPtr self)
            {
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata_KeyValuePair_Key(self);
            }

            protected override double GetValueImpl(System.IntPtr self)
            {
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata_KeyValuePair_Value(self);
            }

            protected override void DisposeChildImpl()
            {
                if (m_Self != IntPtr.Zero)
                {
                    MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata_KeyValuePair_Dispose(m_Self);
                    m_Self = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Enumerates the numbers-metadata map for StringDoubleFullWrappedCacheMapEnumerable. The
        /// base class drives FirstImpl, MoveNextImpl and CreateCurrentImpl, and each forwards the
        /// pointer it is given to the matching native iterator call.
        /// </summary>
        public class NumbersMetadataMapEnumerator : StringDoubleFullWrappedCacheMapEnumerable
        {
            public NumbersMetadataMapEnumerator(StringDoubleWrappedCachedMap map) : base(map)
            {

            }

            ~NumbersMetadataMapEnumerator()
            {
                DisposeChildImpl();
            }

            protected override bool MoveNextImpl(System.IntPtr self)
            {
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata_Iterator_MoveNext(self);
            }

            protected override System.IntPtr FirstImpl(System.IntPtr self)
            {
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata_First(self);
            }

            protected override StringDoubleKeyValuePair CreateCurrentImpl(System.IntPtr self)
            {
                // Each call wraps the native current entry in a new
                // NumbersMetadataMapKeyValuePair, which owns that pointer and releases it in its
                // own finalizer, so every call yields a separate wrapper.
                return new MultiplayerSearchHandleDetails.NumbersMetadataMapKeyValuePair(MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata_Iterator_Current(self));
            }


            protected override void DisposeChildImpl()
            {
                if (m_Self != IntPtr.Zero)
                {
                    MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata_Iterator_Dispose(m_Self);
                    m_Self = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Adapts the native numbers-metadata map to StringDoubleWrappedCachedMap by supplying
        /// lookup, length, key test, iterator creation and release.
        /// </summary>
        public class NumbersMetadataMap : StringDoubleWrappedCachedMap
        {
            public NumbersMetadataMap(System.IntPtr self) : base(self)
            {

            }

            public NumbersMetadataMap()
            {

            }

            ~NumbersMetadataMap()
            {
                DisposeChildImpl();
            }

            protected override double LookupElementImpl(System.IntPtr self, string key)
            {
                // No HasKey check happens here, so the value for an absent key is whatever the
                // native lookup returns.
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata_Lookup(self, key);
            }

            protected override void SetupLengthImpl(System.IntPtr self)
            {
                Length = MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata_Length(self);
            }

            protected override bool HasKeyImpl(System.IntPtr self, string key)
            {
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata_HasKey(self, key);
            }

            protected override StringDoubleFullWrappedCacheMapEnumerable CreateIteratorImpl(System.IntPtr self)
            {
                // The enumerator is built from this map rather than from the self pointer passed
                // in, so it reaches the native map through the wrapper.
                return new MultiplayerSearchHandleDetails.NumbersMetadataMapEnumerator(this);
            }

            protected override void DisposeChildImpl()
            {
                if (m_Self != IntPtr.Zero)
                {
                    MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata_Dispose(m_Self);
                    m_Self = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Has the same shape as the numbers pair, except that the value also comes back as a
        /// native string pointer for the base class to convert.
        /// </summary>
        public class StringsMetadataMapKeyValuePair : StringKeyValuePair
        {
            public StringsMetadataMapKeyValuePair(System.IntPtr self) : base(self)
            {

            }

            ~StringsMetadataMapKeyValuePair()
            {
                DisposeChildImpl();
            }

            protected override System.IntPtr GetKeyImpl(System.IntPtr self)
            {
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata_KeyValuePair_Key(self);
            }

            protected override System.IntPtr GetValueImpl(System.IntPtr self)
            {
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata_KeyValuePair_Value(self);
            }

            protected override void DisposeChildImpl()
            {
                if (m_Self != IntPtr.Zero)
                {
                    MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata_KeyValuePair_Dispose(m_Self);
                    m_Self = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Mirrors NumbersMetadataMapEnumerator for the strings map, forwarding each step to the
        /// strings iterator calls.
        /// </summary>
        public class StringsMetadataMapEnumerator : StringFullWrappedCacheMapEnumerable
        {
            public StringsMetadataMapEnumerator(StringWrappedCachedMap map) : base(map)
            {

            }

            ~StringsMetadataMapEnumerator()
            {
                DisposeChildImpl();
            }

            protected override bool MoveNextImpl(System.IntPtr self)
            {
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata_Iterator_MoveNext(self);
            }

            protected override System.IntPtr FirstImpl(System.IntPtr self)
            {
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata_First(self);
            }

            protected override StringKeyValuePair CreateCurrentImpl(System.IntPtr self)
            {
                // Wraps each current native entry in a new StringsMetadataMapKeyValuePair that
                // owns that pointer and later releases it.
                return new MultiplayerSearchHandleDetails.StringsMetadataMapKeyValuePair(MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata_Iterator_Current(self));
            }


            protected override void DisposeChildImpl()
            {
                if (m_Self != IntPtr.Zero)
                {
                    MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata_Iterator_Dispose(m_Self);
                    m_Self = IntPtr.Zero;
                }
            }
        }

        public class StringsMetadataMap : StringWrappedCachedMap
        {
            public StringsMetadataMap(System.IntPtr self) : base(self)
            {

            }

            public StringsMetadataMap()
            {

            }

            ~StringsMetadataMap()
            {
                DisposeChildImpl();
            }

            protected override string LookupElementImpl(System.IntPtr self, string key)
            {
                // A zero pointer from the native lookup becomes null; any other pointer is read as
                // a null-terminated UTF-16 string.
                System.IntPtr result = MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata_Lookup(self, key);
                if (result != System.IntPtr.Zero)
                {
                    return Marshal.PtrToStringUni(result);
                }
                return null;
            }

            protected override void SetupLengthImpl(System.IntPtr self)
            {
                Length = MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata_Length(self);
            }

            protected override bool HasKeyImpl(System.IntPtr self, string key)
            {
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata_HasKey(self, key);
            }

            protected override StringFullWrappedCacheMapEnumerable CreateIteratorImpl(System.IntPtr self)
            {
                // Like the numbers map, the enumerator is built from this wrapper rather than from
                // the pointer argument.
                return new MultiplayerSearchHandleDetails.StringsMetadataMapEnumerator(this);
            }

            protected override void DisposeChildImpl()
            {
                if (m_Self != IntPtr.Zero)
                {
                    MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata_Dispose(m_Self);
                    m_Self = IntPtr.Zero;
                }
            }
        }

        public ServicesMultiplayerSessionReference SessionReference
        {
            get
            {
                // The wrapper is created once and then reused. If the native call returns zero,
                // the field stays null, the property returns null, and the next read calls the
                // plugin again.
                if (m_SessionReference == null)
                {
                    System.IntPtr temp = MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_SessionReference(m_Self);
                    if (temp != System.IntPtr.Zero)
                    {
                        m_SessionReference = new ServicesMultiplayerSessionReference(temp);
                    }
                }
                return m_SessionReference;
            }
        }
        public string HandleId
        {
            get
            {
                // m_HandleId is passed by reference so the helper can keep the marshalled string
                // in it.
                return Utils.MarshalCachedString(ref m_HandleId, () =>
                {
                    return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_HandleId(m_Self);
                }
                );
            }
        }
        public SessionOwnerXboxUserIdsList SessionOwnerXboxUserIds
        {
            get
            {
                // The native pointer is wrapped as returned, with no zero test, and the resulting
                // list is cached after the first read.
                if (m_SessionOwnerXboxUserIds == null)
                {
                    m_SessionOwnerXboxUserIds = new SessionOwnerXboxUserIdsList(
                        MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds(m_Self));
                }
                return m_SessionOwnerXboxUserIds;
            }
        }
        public MultiplayerSearchHandleDetails.TagsList Tags
        {
            get
            {
                // Created on first read and reused afterwards, so the native tag list is fetched
                // only once per handle object.
                if (m_Tags == null)
                {
                    m_Tags = new MultiplayerSearchHandleDetails.TagsList(
                        MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_Tags(m_Self));
                }
                return m_Tags;
            }
        }
        public Dictionary<string, double> NumbersMetadata
        {
            get
            {
                // On the first read that gets a non-zero pointer, the native map is wrapped. When
                // its Keys are non-null, GetDictionary is called once right away. A zero pointer
                // leaves the field null, so the property returns null and retries on the next
                // read.
                if (m_NumbersMetadata == null)
                {
                    System.IntPtr temp = MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_NumbersMetadata(m_Self);
                    if (temp != System.IntPtr.Zero)
                    {
                        m_NumbersMetadata = new MultiplayerSearchHandleDetails.NumbersMetadataMap(temp);
                        if (m_NumbersMetadata.Keys != null)
                        {
                            m_NumbersMetadata.GetDictionary();
                        }
                    }
                }
                // Later reads skip the native fetch and return GetDictionary from the cached map.
                return m_NumbersMetadata != null ? m_NumbersMetadata.GetDictionary() : null;
            }
        }
        public Dictionary<string, string> StringsMetadata
        {
            get
            {
                // Follows the same steps as NumbersMetadata: wrap on the first non-zero pointer,
                // call GetDictionary early when Keys is non-null, and return null while the native
                // map is absent.
                if (m_StringsMetadata == null)
                {
                    System.IntPtr temp = MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_StringsMetadata(m_Self);
                    if (temp != System.IntPtr.Zero)
                    {
                        m_StringsMetadata = new MultiplayerSearchHandleDetails.StringsMetadataMap(temp);
                        if (m_StringsMetadata.Keys != null)
                        {
                            m_StringsMetadata.GetDictionary();
                        }
                    }
                }
                return m_StringsMetadata != null ? m_StringsMetadata.GetDictionary() : null;
            }
        }
        public MultiplayerSessionVisibility Visibility
        {
            get
            {
                // The native integer is cast without a range check, so a value outside
                // MultiplayerSessionVisibility's named members passes through as an unnamed enum
                // value.
                return (MultiplayerSessionVisibility)MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_Visibility(m_Self);
            }
        }
        public MultiplayerSessionRestriction JoinRestriction
        {
            get
            {
                // Cast the same unchecked way as Visibility, so unknown native values are not
                // rejected.
                return (MultiplayerSessionRestriction)MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_JoinRestriction(m_Self);
            }
        }
        public bool Closed
        {
            get
            {
                // Only a native value of exactly 1 counts as closed. A 0, and any other value such
                // as 2, reads as false.
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_Closed(m_Self) == 1;
            }
        }
        public System.UInt32 MaxMembersCount
        {
            get
            {
                // Neither count is cached: each read calls the plugin. No relation between
                // MembersCount and MaxMembersCount is checked here.
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_MaxMembersCount(m_Self);
            }
        }
        public System.UInt32 MembersCount
        {
            get
            {
                return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_MembersCount(m_Self);
            }
        }
        public System.DateTime HandleCreationTime
        {
            get
            {
                // m_HandleCreationTime is a struct field, so it starts as default(DateTime). It is
                // passed by reference so the helper can fill it from the native reader.
                return Utils.MarshalCachedDateTime(ref m_HandleCreationTime, () =>
                {
                    return MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_HandleCreationTime(m_Self);
                }
                );
            }
        }

        /// <summary>
        /// Takes ownership of the pointer, which DisposeImpl later hands to the native dispose
        /// call.
        /// </summary>
        public MultiplayerSearchHandleDetails(System.IntPtr self)
        {
            SetNativePtr(self);
        }

        /// <summary>
        /// Leaves m_Self zero. The getters forward m_Self unchecked, so SetNativePtr must be called
        /// before any property is read.
        /// </summary>
        public MultiplayerSearchHandleDetails()
        {
            m_Self = System.IntPtr.Zero;
        }


        public void SetNativePtr(System.IntPtr self)
        {
            m_Self = self;
        }

        public System.IntPtr GetNativePtr()
        {
            return m_Self;
        }

        ~MultiplayerSearchHandleDetails()
        {
            DisposeImpl();
        }

        public void Dispose()
        {
            DisposeImpl();
            System.GC.SuppressFinalize(this);
        }

        private void DisposeImpl()
        {
            // Only this record's native object is released here. The nested wrappers cached in
            // m_Tags, m_NumbersMetadata and m_StringsMetadata release their own pointers through
            // their finalizers. Zeroing m_Self keeps Dispose and the finalizer from releasing
            // twice.
            if (m_Self != System.IntPtr.Zero)
            {
                MultiplayerSearchHandleDetailsPlugin.MultiplayerSearchHandleDetails_Dispose(m_Self);
                m_Self = System.IntPtr.Zero;
            }
        }

        private System.IntPtr m_Self;
        /// <summary>
        /// These fields back the properties above. For the reference-typed ones, null means not yet
        /// wrapped, or, for SessionReference and the two metadata maps, that the native call last
        /// returned zero.
        /// </summary>
        private ServicesMultiplayerSessionReference m_SessionReference;
        private string m_HandleId;
        private SessionOwnerXboxUserIdsList m_SessionOwnerXboxUserIds;
        private MultiplayerSearchHandleDetails.TagsList m_Tags;
        private MultiplayerSearchHandleDetails.NumbersMetadataMap m_NumbersMetadata;
        private MultiplayerSearchHandleDetails.StringsMetadataMap m_StringsMetadata;
        private System.DateTime m_HandleCreationTime;
    }

}
