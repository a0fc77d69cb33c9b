/*
 * Wraps native chat state changes and one native string-keyed map as managed objects. The three
 * state-change classes take an existing GameChat2StateChange and reuse its native pointer. Each of
 * their properties queries the plugin on every read, with no caching. The map, enumerator and
 * key/value pair classes fill the abstract hooks of StringWrappedCachedMap,
 * StringFullWrappedCacheMapEnumerable and StringKeyValuePair with plugin calls for lookup, length,
 * key tests, iteration and release. Each of those three classes has a finalizer that releases its
 * own handle through DisposeChildImpl.
 */
using System;
using System.Runtime.InteropServices;
using UnityAOT;

namespace Multiplayer
{
	public class GameChat2TextChatReceivedStateChange : GameChat2StateChange
	{
		/// <summary>
		/// The new wrapper shares the given state change's native pointer instead of copying the
		/// native object, so both wrappers address the same native state change.
		/// </summary>
		public GameChat2TextChatReceivedStateChange( GameChat2StateChange stateChange ) : base( stateChange.GetNativePtr() )
		{
		}

		public ChatUser2 Sender
		{
			get
			{
				// A zero handle means no sender and yields null. Otherwise a fresh ChatUser2 is
				// built on every read, so two reads return distinct wrapper objects.
				IntPtr res = GameChat2StateChangesPlugin.GameChat2TextChatReceivedStateChange_Sender( m_Self );
				if ( res != IntPtr.Zero )
				{
					return new ChatUser2( res );
				}
				return null;
			}
		}

		public ChatUser2[] Receivers
		{	
			get
			{
				// The array pointer and the count come from separate calls. The getter returns
				// null, not an empty array, when the count is 0 or the pointer is zero.
				IntPtr ptrArr = GameChat2StateChangesPlugin.GameChat2TextChatReceivedStateChange_Receivers( m_Self );
				UInt32 length = GameChat2StateChangesPlugin.GameChat2TextChatReceivedStateChange_ReceiverCount( m_Self );
				if ( length > 0 && ptrArr != IntPtr.Zero )
				{
					ChatUser2[] arr = new ChatUser2[ length ];
					for ( int i = 0; i < length; ++i )
					{
						// Slots are pointer-sized, so the byte offset is i * IntPtr.Size. For
						// example, with three receivers in a 64-bit process, the reads happen at
						// offsets 0, 8 and 16.
						IntPtr ptr = Marshal.ReadIntPtr( ptrArr, i * IntPtr.Size );
						arr[ i ] = new ChatUser2( ptr );
					}
					return arr; 
				}
				return null;
			}
		}

		public string Message
		{
			get
			{
				// The native text is read as UTF-16 up to its terminator, and PtrToStringUni gives
				// null for a zero pointer.
				return Marshal.PtrToStringUni( GameChat2StateChangesPlugin.GameChat2TextChatReceivedStateChange_Message( m_Self ) );
			}
		}
	}

	public class GameChat2TextConversionPreferenceChangedStateChange : GameChat2StateChange
	{
		public GameChat2TextConversionPreferenceChangedStateChange( GameChat2StateChange stateChange ) : base( stateChange.GetNativePtr() )
		{
		}

		public ChatUser2 ChatUser
		{
			get
			{
				// Follows the same pattern as Sender: null for a zero handle, otherwise a new
				// ChatUser2 on each read.
				IntPtr res = GameChat2StateChangesPlugin.GameChat2TextConversionPreferenceChangedStateChange_ChatUser( m_Self );
				if ( res != IntPtr.Zero )
				{
					return new ChatUser2( res );
				}
				return null;
			}
		}
	}

	public class GameChat2TranscribedChatReceivedStateChange : GameChat2StateChange
	{
		public GameChat2TranscribedChatReceivedStateChange( GameChat2StateChange stateChange ) : base( stateChange.GetNativePtr() )
		{
		}

		public ChatUser2 Speaker
		{
			get
			{
				IntPtr res = GameChat2StateChangesPlugin.GameChat2TranscribedChatReceivedStateChange_Speaker( m_Self );
				if ( res != IntPtr.Zero )
				{
					return new ChatUser2( res );
				}
				return null;
			}
		}

		public ChatUser2[] Receivers
		{	
			get
			{
				// Built the same way as the text-chat Receivers: null unless both the count and
				// the pointer are nonzero.
				IntPtr ptrArr = GameChat2StateChangesPlugin.GameChat2TranscribedChatReceivedStateChange_Receivers( m_Self );
				UInt32 length = GameChat2StateChangesPlugin.GameChat2TranscribedChatReceivedStateChange_ReceiverCount( m_Self );
				if ( length > 0 && ptrArr != IntPtr.Zero )
				{
					ChatUser2[] arr = new ChatUser2[ length ];
					for ( int i = 0; i < length; ++i )
					{
						IntPtr ptr = Marshal.ReadIntPtr( ptrArr, i * IntPtr.Size );
						arr[ i ] = new ChatUser2( ptr );
					}
					return arr; 
				}
				return null;
			}
		}

		public string Message
		{
			get
			{
				return Marshal.PtrToStringUni( GameChat2StateChangesPlugin.GameChat2TranscribedChatReceivedStateChange_Message( m_Self ) );
			}
		}
	}
}


namespace Multiplayer
{
using UnityPlugin;

	/// <summary>
	/// One entry of the address-to-device-tokens map, produced by the enumerator's
	/// CreateCurrentImpl; this pair owns the handle it is given.
	/// </summary>
	public class AddressToDeviceTokensMapKeyValuePair : StringKeyValuePair
	{
		public AddressToDeviceTokensMapKeyValuePair( IntPtr self )
				: base( self )
		{
		}

		~AddressToDeviceTokensMapKeyValuePair()
		{
		  DisposeChildImpl();
		}

		protected override IntPtr GetKeyImpl( IntPtr self )
		{
			return PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens_KeyValuePair_Key( self );
		}

		protected override IntPtr GetValueImpl( IntPtr self )
		{
			return PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens_KeyValuePair_Value( self );
		}

		/// <summary>
		/// Zeroing m_Self after the native dispose means a second call, for example from the
		/// finalizer after an explicit dispose, skips the plugin call.
		/// </summary>
		protected override void DisposeChildImpl()
		{
			if ( m_Self != IntPtr.Zero )
			{
				PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens_KeyValuePair_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}

	public class AddressToDeviceTokensMapEnumerator : StringFullWrappedCacheMapEnumerable
	{
		public AddressToDeviceTokensMapEnumerator( StringWrappedCachedMap map ) : base( map )
		{
		}

		~AddressToDeviceTokensMapEnumerator()
		{
		  DisposeChildImpl();
		}

		protected override bool MoveNextImpl( IntPtr self )
		{
			return PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Iterator_MoveNext( self );
		}

		protected override IntPtr FirstImpl( IntPtr self )
		{
			return PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens_First( self );
		}

		/// <summary>
		/// Each call wraps the native iterator's current entry in a new pair. That pair's finalizer
		/// releases the entry handle.
		/// </summary>
		protected override StringKeyValuePair CreateCurrentImpl( IntPtr self )
		{
			return new AddressToDeviceTokensMapKeyValuePair( PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Iterator_Current( self ) );
		}

		protected override void DisposeChildImpl()
		{
			if ( m_Self != IntPtr.Zero )
			{
				PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Iterator_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}

	public class AddressToDeviceTokensMap : StringWrappedCachedMap
	{
		public AddressToDeviceTokensMap( IntPtr self ) : base( self )
		{
		}

		public AddressToDeviceTokensMap() : base()
		{
		}

		~AddressToDeviceTokensMap()
		{
		  DisposeChildImpl();
		}

		/// <summary>
		/// A zero result means the key is absent and is returned as null. Otherwise the native
		/// value is read as a UTF-16 string.
		/// </summary>
		protected override string LookupElementImpl( IntPtr self, string key )
		{
			IntPtr str = PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Lookup( self, key );
			if ( str != IntPtr.Zero )
			{
				return Marshal.PtrToStringUni( str );
			}
			return null;
		}

		protected override void SetupLengthImpl( IntPtr self )
		{
			// Stores the native entry count in Length; the base class decides when this runs.
			Length = PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Length( self );
		}

		protected override bool HasKeyImpl( IntPtr self, string key )
		{
			return PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens_HasKey( self, key );
		}

		protected override StringFullWrappedCacheMapEnumerable CreateIteratorImpl( IntPtr self )
		{
			// The enumerator is built from this managed map rather than from the raw handle, so it
			// reaches the native map through the wrapper.
			return new AddressToDeviceTokensMapEnumerator( this );
		}

		protected override void DisposeChildImpl()
		{
			if ( m_Self != IntPtr.Zero )
			{
				PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}
}
