/*
 * Wraps a native search-handle request held as an IntPtr. Managed code can create one from a
 * session reference, write tags and number or string metadata to it as JSON text, and read them
 * back through wrapper collections built on first use. Each setter serializes its input to a JSON
 * array or object, lowercasing every key, tag and string value and escaping it through ToLiteral.
 * It then drops the matching cached wrapper so the next getter reads the native data again. Native
 * memory is released by Dispose or the finalizer, and each clears its pointer so a second call
 * does nothing.
 */
using System;
using UnityAOT;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Generic;
using System.Globalization;


namespace Multiplayer
{
  public class MultiplayerSearchHandleRequest : IWrappedObject, IDisposable
  {
    /// <summary>
    /// Native handle passed to every plugin call; zero means none was set or it has already been
    /// released.
    /// </summary>
    private IntPtr m_Self;

    /// <summary>
    /// Cached wrappers stay null until a getter first reads them; the three setters dispose and
    /// clear their own cache, but nothing resets m_SessionReference.
    /// </summary>
    private TagsList m_Tags;
    private NumbersMetadataMap m_NumbersMetadata;
    private StringsMetadataMap m_StringsMetadata;
    private ServicesMultiplayerSessionReference m_SessionReference;

    public static MultiplayerSearchHandleRequest Create(ServicesMultiplayerSessionReference multiplayerSessionReference)
    {
      // A null reference is passed to native as IntPtr.Zero, and a zero result yields null rather
      // than a wrapper with no handle.
      IntPtr result = MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_Create(multiplayerSessionReference != null ? multiplayerSessionReference.GetNativePtr() : IntPtr.Zero);
      if (result == IntPtr.Zero)
      {
        return null;
      }
      return new MultiplayerSearchHandleRequest(result);
    }

    public bool SetTags(List<string> tags)
    {
      // Builds a JSON array, e.g. tags "Red" and "Blue" become ["red","blue"]; a null list throws
      // in the foreach.
      var sb = new System.Text.StringBuilder();
      sb.Append("[");
      foreach (var tag in tags)
      {
        sb.Append($"\"{ToLiteral(tag.ToLower())}\",");
      }
      // Length above 1 means at least one entry was written, so the last character is a trailing
      // comma and is overwritten with the closing bracket; an empty list leaves only "[", so "]"
      // is appended to give [].
      if (sb.Length > 1)
      {
        sb[sb.Length - 1] = ']';
      }
      else
      {
        sb.Append("]");
      }
      // The cached list is dropped whether or not the native call below succeeds, so the next Tags
      // read always asks native again.
      if (m_Tags != null)
      {
        m_Tags.Dispose();
        m_Tags = null;
      }
      return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_SetTags(m_Self, sb.ToString());
    }
    public bool SetNumbersMetadata(Dictionary<string, double> numbersMetadata)
    {
      var sb = new System.Text.StringBuilder();
      sb.Append("{");
      foreach (var keyValuePair in numbersMetadata)
      {
        // InvariantCulture keeps the decimal point fixed, so {"Level": 2.5} is written as
        // {"level": 2.5} in any locale.
        sb.Append($"\"{ToLiteral(keyValuePair.Key.ToLower())}\": {keyValuePair.Value.ToString(CultureInfo.InvariantCulture)},");
      }
      if (sb.Length > 1)
      {
        sb[sb.Length - 1] = '}';
      }
      else
      {
        sb.Append("}");
      }
      if (m_NumbersMetadata != null)
      {
        m_NumbersMetadata.Dispose();
        m_NumbersMetadata = null;
      }
      return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_SetNumbersMetadata(m_Self, sb.ToString());
    }
    public bool SetStringsMetadata(Dictionary<string, string> stringsMetadata)
    {
      var sb = new System.Text.StringBuilder();
      sb.Append("{");
      foreach (var keyValuePair in stringsMetadata)
      {
        // Values are lowercased as well as keys, e.g. "Mode" -> "Ranked" gives {"mode": "ranked"};
        // keys differing only in case, such as "A" and "a", both end up as "a" in the text.
        sb.Append($"\"{ToLiteral(keyValuePair.Key.ToLower())}\": \"{ToLiteral(keyValuePair.Value.ToLower())}\",");
      }
      if (sb.Length > 1)
      {
        sb[sb.Length - 1] = '}';
      }
      else
      {
        sb.Append("}");
      }
      if (m_StringsMetadata != null)
      {
        m_StringsMetadata.Dispose();
        m_StringsMetadata = null;
      }
      return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_SetStringsMetadata(m_Self, sb.ToString());
    }
    /// <summary>
    /// Unlike the two metadata getters, this wraps whatever pointer native returns, including zero.
    /// </summary>
    public TagsList Tags
    {
      get
      {
        if (m_Tags == null)
        {
          m_Tags = new TagsList(MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_Tags(m_Self));
        }
        return m_Tags;
      }
    }
    public Dictionary<string, double> NumbersMetadata
    {
      get
      {
        if (m_NumbersMetadata == null)
        {
          IntPtr tmp = MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata(m_Self);
          if (tmp != IntPtr.Zero)
          {
            m_NumbersMetadata = new NumbersMetadataMap(tmp);
          }
        }
        // A zero pointer from native is not cached, so every later read asks native again until a
        // map exists; otherwise the dictionary comes from the cached map.
        return m_NumbersMetadata != null ? m_NumbersMetadata.GetDictionary() : null;
      }
    }
    public Dictionary<string, string> StringsMetadata
    {
      get
      {
        if (m_StringsMetadata == null)
        {
          IntPtr tmp = MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata(m_Self);
          if (tmp != IntPtr.Zero)
          {
            m_StringsMetadata = new StringsMetadataMap(tmp);
          }
        }
        return m_StringsMetadata != null ? m_StringsMetadata.GetDictionary() : null;
      }
    }
    public ServicesMultiplayerSessionReference SessionReference
    {
      get
      {
        if (m_SessionReference == null)
        {
          // Once a non-zero reference is wrapped it is kept for the life of this object.
          IntPtr tmp = MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_SessionReference(m_Self);
          if (tmp != IntPtr.Zero)
          {
            m_SessionReference = new ServicesMultiplayerSessionReference(tmp);
          }
        }
        return m_SessionReference;
      }
    }



    /// <summary>
    /// Read-only list view over a native tag list, with elements fetched by index and the count
    /// obtained through SetupLength.
    /// </summary>
    public class TagsList : WrappedCachedList<string>
    {
      public TagsList(IntPtr self) : base(self)
      {
      }
      public TagsList()
      {
      }

      ~TagsList()
      {
        DisposeChild();
      }

      protected override string CreateIthElement(int i)
      {
        // The index is cast to uint for the native call, and the returned UTF-16 text is copied
        // into a managed string.
        return Marshal.PtrToStringUni(MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_Tags_GetAt(m_Self, (uint)i));
      }

      protected override void SetupLength()
      {
        Length = MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_Tags_Length(m_Self);
      }

      /// <summary>
      /// Clearing m_Self after release lets the finalizer and an explicit dispose both call this
      /// without freeing twice.
      /// </summary>
      protected override void DisposeChild()
      {
        if (m_Self != IntPtr.Zero)
        {
          MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_Tags_Dispose(m_Self);
          m_Self = IntPtr.Zero;
        }
      }
    }

    /// <summary>
    /// One numbers-map entry, where the key comes back as a native string pointer and the value
    /// directly as a double.
    /// </summary>
    public class NumbersMetadataMapKeyValuePair : StringDoubleKeyValuePair
    {
      public NumbersMetadataMapKeyValuePair(IntPtr self) : base(self) { }
      ~NumbersMetadataMapKeyValuePair()
      {
        DisposeChildImpl();
      }

      protected override IntPtr GetKeyImpl(IntPtr self)
      {
        return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata_KeyValuePair_Key(self);
      }
      protected override double GetValueImpl(IntPtr self)
      {
        return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata_KeyValuePair_Value(self);
      }

      protected override void DisposeChildImpl()
      {
        if (m_Self != IntPtr.Zero)
        {
          MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata_KeyValuePair_Dispose(m_Self);
          m_Self = IntPtr.Zero;
        }
      }
    }

    /// <summary>
    /// Walks the native numbers map. FirstImpl obtains an iterator from the map handle,
    /// MoveNextImpl advances it, and CreateCurrentImpl wraps the current entry in a new pair object
    /// on each call.
    /// </summary>
    public class NumbersMetadataMapEnumerator : StringDoubleFullWrappedCacheMapEnumerable
    {
      public NumbersMetadataMapEnumerator(StringDoubleWrappedCachedMap map) : base(map) { }
      ~NumbersMetadataMapEnumerator()
      {
        DisposeChildImpl();
      }

      protected override bool MoveNextImpl(IntPtr self)
      {
        return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata_Iterator_MoveNext(self);
      }
      protected override IntPtr FirstImpl(IntPtr self)
      {
        return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata_First(self);
      }
      protected override StringDoubleKeyValuePair CreateCurrentImpl(IntPtr self)
      {
        return new NumbersMetadataMapKeyValuePair(MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata_Iterator_Current(self));
      }

      protected override void DisposeChildImpl()
      {
        if (m_Self != IntPtr.Zero)
        {
          MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata_Iterator_Dispose(m_Self);
          m_Self = IntPtr.Zero;
        }
      }
    }

    /// <summary>
    /// Map view over native number metadata; lookups, key checks and the count each go to native,
    /// and enumeration uses NumbersMetadataMapEnumerator.
    /// </summary>
    public class NumbersMetadataMap : StringDoubleWrappedCachedMap
    {
      public NumbersMetadataMap(IntPtr self) : base(self) { }
      public NumbersMetadataMap()
      {
      }
      ~NumbersMetadataMap()
      {
        DisposeChildImpl();
      }
      protected override double LookupElementImpl(IntPtr self, string key)
      {
        return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata_Lookup(self, key);
      }
      protected override void SetupLengthImpl(IntPtr self)
      {
        Length = MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata_Length(self);
      }
      protected override bool HasKeyImpl(IntPtr self, string key)
      {
        return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata_HasKey(self, key);
      }
      protected override StringDoubleFullWrappedCacheMapEnumerable CreateIteratorImpl(IntPtr self)
      {
        return new NumbersMetadataMapEnumerator(this);
      }
      protected override void DisposeChildImpl()
      {
        if (m_Self != IntPtr.Zero)
        {
          MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_NumbersMetadata_Dispose(m_Self);
          m_Self = IntPtr.Zero;
        }
      }
    }

    /// <summary>
    /// One strings-map entry, where both key and value come back as native string pointers.
    /// </summary>
    public class StringsMetadataMapKeyValuePair : StringKeyValuePair
    {
      public StringsMetadataMapKeyValuePair(IntPtr self) : base(self) { }
      ~StringsMetadataMapKeyValuePair()
      {
        DisposeChildImpl();
      }

      protected override IntPtr GetKeyImpl(IntPtr self)
      {
        return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata_KeyValuePair_Key(self);
      }
      protected override IntPtr GetValueImpl(IntPtr self)
      {
        return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata_KeyValuePair_Value(self);
      }

      protected override void DisposeChildImpl()
      {
        if (m_Self != IntPtr.Zero)
        {
          MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata_KeyValuePair_Dispose(m_Self);
          m_Self = IntPtr.Zero;
        }
      }
    }

    /// <summary>
    /// Same iteration pattern as the numbers enumerator, but over the native strings map.
    /// </summary>
    public class StringsMetadataMapEnumerator : StringFullWrappedCacheMapEnumerable
    {
      public StringsMetadataMapEnumerator(StringWrappedCachedMap map) : base(map) { }
      ~StringsMetadataMapEnumerator()
      {
        DisposeChildImpl();
      }

      protected override bool MoveNextImpl(IntPtr self)
      {
        return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata_Iterator_MoveNext(self);
      }
      protected override IntPtr FirstImpl(IntPtr self)
      {
        return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata_First(self);
      }
      protected override StringKeyValuePair CreateCurrentImpl(IntPtr self)
      {
        return new StringsMetadataMapKeyValuePair(MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata_Iterator_Current(self));
      }

      protected override void DisposeChildImpl()
      {
        if (m_Self != IntPtr.Zero)
        {
          MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata_Iterator_Dispose(m_Self);
          m_Self = IntPtr.Zero;
        }
      }
    }

    public class StringsMetadataMap : StringWrappedCachedMap
    {
      public StringsMetadataMap(IntPtr self) : base(self) { }
      public StringsMetadataMap()
      {
      }
      ~StringsMetadataMap()
      {
        DisposeChildImpl();
      }
      protected override string LookupElementImpl(IntPtr self, string key)
      {
        // A zero pointer from native becomes null instead of being passed to PtrToStringUni.
        IntPtr tmp = MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata_Lookup(self, key);
        if (tmp != IntPtr.Zero)
        {
          return Marshal.PtrToStringUni(tmp);
        }
        return null;
      }
      protected override void SetupLengthImpl(IntPtr self)
      {
        Length = MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata_Length(self);
      }
      protected override bool HasKeyImpl(IntPtr self, string key)
      {
        return MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata_HasKey(self, key);
      }
      protected override StringFullWrappedCacheMapEnumerable CreateIteratorImpl(IntPtr self)
      {
        return new StringsMetadataMapEnumerator(this);
      }
      protected override void DisposeChildImpl()
      {
        if (m_Self != IntPtr.Zero)
        {
          MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_StringsMetadata_Dispose(m_Self);
          m_Self = IntPtr.Zero;
        }
      }
    }

    /// <summary>
    /// The handle passed in is later released by this object's Dispose or finalizer.
    /// </summary>
    public MultiplayerSearchHandleRequest(IntPtr self)
    {
      SetNativePtr(self);
    }

    /// <summary>
    /// Leaves the handle at zero, so plugin calls receive IntPtr.Zero until SetNativePtr is called.
    /// </summary>
    public MultiplayerSearchHandleRequest()
    {
      m_Self = IntPtr.Zero;
    }

    /// <summary>
    /// Overwrites the handle without releasing any previous one.
    /// </summary>
    public void SetNativePtr(IntPtr self)
    {
      m_Self = self;
    }

    public IntPtr GetNativePtr()
    {
      return m_Self;
    }

    ~MultiplayerSearchHandleRequest()
    {
      DisposeImpl();
    }

    /// <summary>
    /// Finalization is suppressed after release, so the finalizer does not run for this object
    /// afterwards.
    /// </summary>
    public void Dispose()
    {
      DisposeImpl();
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases only the request handle; the cached tag, metadata and session wrappers are not
    /// disposed here and rely on their own dispose paths.
    /// </summary>
    private void DisposeImpl()
    {
      if (m_Self != IntPtr.Zero)
      {
        MultiplayerSearchHandleRequestPlugin.MultiplayerSearchHandleRequest_Dispose(m_Self);
        m_Self = IntPtr.Zero;
      }
    }

    public static string ToLiteral(string input)
    {
      if (input == null)
        return "";
      var literal = new StringBuilder(input.Length);
      foreach (var c in input) {
        switch (c) {
          // Writes a backslash followed by a quote, so a quote inside a tag cannot end the JSON
          // string early.
          case '\"': literal.Append("\\\""); break;
          case '\\': literal.Append(@"\\"); break;
          case '\b': literal.Append(@"\b"); break;
          case '\f': literal.Append(@"\f"); break;
          case '\n': literal.Append(@"\n"); break;
          case '\r': literal.Append(@"\r"); break;
          case '\t': literal.Append(@"\t"); break;
          default:
            // ASCII printable character
            if (c >= 0x20 && c <= 0x7e) {
              literal.Append(c);
            } else {
              literal.Append(@"\u");
              literal.Append(((int)c).ToString("x4"));
            }
            break;
        }
      }
      return literal.ToString();
    }

  }
}
