/*
 * Declares P/Invoke entry points into a native library named Multiplayer for building
 * search-handle requests, reading search-handle details and walking lists of details. Every native
 * object crosses the boundary as an opaque IntPtr: one call returns a pointer, and later calls
 * take it back as their first argument. The managed side never reads the memory behind these
 * pointers. Collections come in two shapes: Length plus GetAt for indexed sequences, and First
 * plus HasCurrent, MoveNext and Current for key-value maps, each with its own Dispose entry.
 * Strings going in are marshaled as UTF-16, and most flags coming out are marshaled as one-byte
 * booleans.
 */
using System.Runtime.InteropServices;

namespace Multiplayer
{
	/// <summary>
	/// Holds only static extern declarations, so it keeps no state of its own. Every call names its
	/// native object through the first IntPtr argument, and the garbage collector does not track
	/// the object that pointer refers to.
	/// </summary>
	public class MultiplayerSearchHandleRequestPlugin
	{
		/// <summary>
		/// No EntryPoint is given, so the runtime binds to a native export with exactly this method
		/// name, and renaming the C# method breaks the binding. The library is loaded and the
		/// export resolved on first call. A missing library or symbol therefore surfaces then, as
		/// DllNotFoundException or EntryPointNotFoundException, not at startup. The pointer
		/// argument is passed through as-is, with no check that it is non-zero.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_Create(System.IntPtr multiplayerSessionReference);

		/// <summary>
		/// MarshalAs I1 makes the runtime read a single byte as the result, with nonzero meaning
		/// true. Default bool marshaling reads a four-byte Win32 BOOL, which would misread a
		/// one-byte native return. The string is copied into a null-terminated UTF-16 buffer that
		/// lives only for the duration of the call, and a null string is passed as a null pointer.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleRequest_SetTags(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string serialisedTags);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleRequest_SetNumbersMetadata(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string serialisedNumbersMetadata);

		/// <summary>
		/// All three setters take their data already serialised into one string and report success
		/// as a bool. The layout of that string is fixed by the native side; nothing in these
		/// declarations checks or builds it.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleRequest_SetStringsMetadata(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string serialisedStringsMetadata);

		/// <summary>
		/// The returned IntPtr is not marshaled into any managed type. The caller receives a raw
		/// native pointer and can only hand it back to entry points that accept an IntPtr.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_SessionReference(System.IntPtr self);

		/// <summary>
		/// The Tags, Length, GetAt and Dispose declarations each take a single IntPtr named self.
		/// Which pointer each one expects, the request itself or the one returned here, is decided
		/// by the native export, so the two must not be swapped.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_Tags(System.IntPtr self);

		/// <summary>
		/// Length comes back as a 32-bit unsigned value matching the uint index of GetAt. An index
		/// loop can therefore run from 0 while below this count without casts, and an empty
		/// sequence gives 0, so the loop body never runs.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleRequest_Tags_Length(System.IntPtr self);

		/// <summary>
		/// The index is a uint, so a negative C# int can only be passed through an explicit cast,
		/// which wraps it to a large value. For example, -1 becomes 4294967295. This declaration
		/// itself does no bounds check against Length.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_Tags_GetAt(System.IntPtr self, uint idx);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleRequest_Tags_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_NumbersMetadata(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleRequest_NumbersMetadata_Length(System.IntPtr self);

		/// <summary>
		/// A double result has no separate not-found value. The HasKey declaration that follows is
		/// therefore the only way declared here to test whether a key is present before trusting
		/// this number. The key is marshaled as UTF-16, like the setters' strings.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern double MultiplayerSearchHandleRequest_NumbersMetadata_Lookup(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string key);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleRequest_NumbersMetadata_HasKey(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string key);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleRequest_NumbersMetadata_Dispose(System.IntPtr self);

		/// <summary>
		/// First, HasCurrent, MoveNext and Current walk the numbers map. Only MoveNext is declared
		/// for advancing, with no reset or step back, so restarting a walk means calling First
		/// again. HasCurrent and MoveNext return one-byte booleans, and Current yields a pointer
		/// that the KeyValuePair entries below read.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_NumbersMetadata_First(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleRequest_NumbersMetadata_Iterator_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_NumbersMetadata_Iterator_Current(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleRequest_NumbersMetadata_Iterator_HasCurrent(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleRequest_NumbersMetadata_Iterator_MoveNext(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleRequest_NumbersMetadata_KeyValuePair_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_NumbersMetadata_KeyValuePair_Key(System.IntPtr self);

		/// <summary>
		/// The value is returned directly as a double, while the key above comes back as a raw
		/// IntPtr. Only the key needs further conversion by the caller.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern double MultiplayerSearchHandleRequest_NumbersMetadata_KeyValuePair_Value(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_StringsMetadata(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleRequest_StringsMetadata_Length(System.IntPtr self);

		/// <summary>
		/// Unlike the numbers map, lookup here returns an IntPtr instead of a value type. The
		/// result is an unmarshaled pointer the caller has to convert, and key marshaling is the
		/// same UTF-16 copy used by HasKey.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_StringsMetadata_Lookup(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string key);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleRequest_StringsMetadata_HasKey(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string key);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleRequest_StringsMetadata_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_StringsMetadata_First(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleRequest_StringsMetadata_Iterator_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_StringsMetadata_Iterator_Current(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleRequest_StringsMetadata_Iterator_HasCurrent(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleRequest_StringsMetadata_Iterator_MoveNext(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleRequest_StringsMetadata_KeyValuePair_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_StringsMetadata_KeyValuePair_Key(System.IntPtr self);

		/// <summary>
		/// Both Key and Value of the strings map come back as raw IntPtr, so neither is turned into
		/// a managed string by these declarations.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleRequest_StringsMetadata_KeyValuePair_Value(System.IntPtr self);

		/// <summary>
		/// No SafeHandle or finalizer wraps these pointers, so the garbage collector never calls
		/// this entry. Whatever it releases is released only when a caller invokes it explicitly
		/// with the pointer.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleRequest_Dispose(System.IntPtr self);
	}

	/// <summary>
	/// Repeats the request class's read-side shapes for tags and both metadata maps, and adds owner
	/// IDs plus scalar fields. It declares no Create entry, so the self pointers it takes are
	/// obtained through other entry points that return an IntPtr.
	/// </summary>
	public class MultiplayerSearchHandleDetailsPlugin
	{

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_SessionReference(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_HandleId(System.IntPtr self);

		/// <summary>
		/// Owner IDs use the same Length and GetAt shape as tags, with each element returned as a
		/// raw pointer rather than a string.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds_Length(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds_GetAt(System.IntPtr self, uint idx);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_Tags(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleDetails_Tags_Length(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_Tags_GetAt(System.IntPtr self, uint idx);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleDetails_Tags_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_NumbersMetadata(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleDetails_NumbersMetadata_Length(System.IntPtr self);

		/// <summary>
		/// As in the request class, this double cannot signal a missing key by itself, so presence
		/// is checked through the HasKey entry that follows.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern double MultiplayerSearchHandleDetails_NumbersMetadata_Lookup(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string key);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleDetails_NumbersMetadata_HasKey(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string key);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleDetails_NumbersMetadata_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_NumbersMetadata_First(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleDetails_NumbersMetadata_Iterator_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_NumbersMetadata_Iterator_Current(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleDetails_NumbersMetadata_Iterator_HasCurrent(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleDetails_NumbersMetadata_Iterator_MoveNext(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleDetails_NumbersMetadata_KeyValuePair_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_NumbersMetadata_KeyValuePair_Key(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern double MultiplayerSearchHandleDetails_NumbersMetadata_KeyValuePair_Value(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_StringsMetadata(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleDetails_StringsMetadata_Length(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_StringsMetadata_Lookup(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string key);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleDetails_StringsMetadata_HasKey(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string key);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleDetails_StringsMetadata_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_StringsMetadata_First(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleDetails_StringsMetadata_Iterator_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_StringsMetadata_Iterator_Current(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleDetails_StringsMetadata_Iterator_HasCurrent(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool MultiplayerSearchHandleDetails_StringsMetadata_Iterator_MoveNext(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleDetails_StringsMetadata_KeyValuePair_Dispose(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_StringsMetadata_KeyValuePair_Key(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetails_StringsMetadata_KeyValuePair_Value(System.IntPtr self);

		/// <summary>
		/// Visibility and JoinRestriction come back as plain uint values with no enum mapping here.
		/// Any meaning attached to particular numbers is applied by the caller.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleDetails_Visibility(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleDetails_JoinRestriction(System.IntPtr self);

		/// <summary>
		/// Unlike the other flags in this file, Closed is returned as a 32-bit int without
		/// MarshalAs. The caller receives the raw integer and does its own comparison instead of
		/// getting a bool.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern int MultiplayerSearchHandleDetails_Closed(System.IntPtr self);

		/// <summary>
		/// Both counts are uint, so subtracting MembersCount from MaxMembersCount in C# wraps when
		/// the result would be negative. For example, 3 minus 4 gives 4294967295 in an unchecked
		/// context, so the order of the two values must be compared first.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleDetails_MaxMembersCount(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleDetails_MembersCount(System.IntPtr self);

		/// <summary>
		/// The creation time arrives as an unsigned 64-bit integer. Its unit and epoch are not
		/// expressed by this declaration, so turning it into a DateTime depends on how the native
		/// side encodes it.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern ulong MultiplayerSearchHandleDetails_HandleCreationTime(System.IntPtr self);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleDetails_Dispose(System.IntPtr self);
	}

	/// <summary>
	/// Exposes a list through Length, GetAt and Dispose only, the same indexed shape used for tags
	/// and owner IDs, with no iterator entries.
	/// </summary>
	public class MultiplayerSearchHandleDetailsListPlugin
	{

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern uint MultiplayerSearchHandleDetailsList_Length(System.IntPtr self);

		/// <summary>
		/// Each element comes back as a raw IntPtr. Reading its fields goes through other entry
		/// points that take an IntPtr as self, and the index follows the same uint rules as the
		/// other GetAt declarations.
		/// </summary>
		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern System.IntPtr MultiplayerSearchHandleDetailsList_GetAt(System.IntPtr self, uint idx);

		[DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
		public static extern void MultiplayerSearchHandleDetailsList_Dispose(System.IntPtr self);
	}
}
