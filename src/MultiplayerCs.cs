/*
 * Managed wrappers over native multiplayer objects: an event, its per-kind argument objects, an
 * event list and a game session. Each class holds one native handle in m_Self, set by the IntPtr
 * constructor or by SetNativePtr. DisposeImpl releases that handle and then zeroes it. Dispose
 * runs DisposeImpl and then suppresses the finalizer; without an explicit Dispose, the finalizer
 * runs DisposeImpl instead. Object-valued properties and string properties are fetched on first
 * read and kept in fields, while numeric and enum properties query the plugin on every read. The
 * parameterless constructors leave the handle zero until SetNativePtr is called.
 */
using System;
using UnityAOT;

namespace Multiplayer
{
	/// <summary>
	/// Neither property is cached; both cast the native integer to an enum on each read.
	/// </summary>
	public class FindMatchCompletedEventArgs : IWrappedObject, IDisposable
	{
		public UnityPlugin.MatchStatus MatchStatus
		{
			get
			{
				// An enum cast does not validate, so a native value with no named member comes
				// through as an unnamed enum value.
				return (UnityPlugin.MatchStatus)FindMatchCompletedEventArgsPlugin.FindMatchCompletedEventArgs_MatchStatus( m_Self );
			}
		}

		public MultiplayerMeasurementFailure InitializationFailureCause
		{
			get
			{
				return (MultiplayerMeasurementFailure)FindMatchCompletedEventArgsPlugin.FindMatchCompletedEventArgs_InitializationFailureCause( m_Self );
			}
		}

		public FindMatchCompletedEventArgs( IntPtr self )
		{
			SetNativePtr( self );
		}

		public FindMatchCompletedEventArgs()
		{
			m_Self = IntPtr.Zero;
		}

		/// <summary>
		/// Overwrites the handle without releasing the previous one. Whatever handle is stored last
		/// is the one DisposeImpl releases.
		/// </summary>
		public void SetNativePtr( IntPtr self )
		{
			m_Self = self;
		}

		public IntPtr GetNativePtr()
		{
			return m_Self;
		}

		private IntPtr m_Self;

		~FindMatchCompletedEventArgs()
		{
			DisposeImpl();
		}

		/// <summary>
		/// DisposeImpl zeroes the handle, so calling Dispose more than once reaches the plugin only
		/// the first time.
		/// </summary>
		public void Dispose()
		{
			DisposeImpl();
			System.GC.SuppressFinalize( this );
		}

		private void DisposeImpl()
		{
			if ( m_Self != IntPtr.Zero )
			{
				FindMatchCompletedEventArgsPlugin.FindMatchCompletedEventArgs_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}
}


namespace Multiplayer
{
	public class HostChangedEventArgs : IWrappedObject, IDisposable
	{
		public MultiplayerMember HostMember
		{
			get
			{
				// Only a nonzero result is cached. While the native side returns zero, every read
				// queries the plugin again and returns null.
				if ( m_HostMember == null )
				{
					IntPtr member = HostChangedEventArgsPlugin.HostChangedEventArgs_HostMember( m_Self );
					if ( member != IntPtr.Zero )
					{
						m_HostMember = new MultiplayerMember( member );
					}
				}
				return m_HostMember;
			}
		}

		public HostChangedEventArgs( IntPtr self )
		{
			SetNativePtr( self );
		}

		public HostChangedEventArgs()
		{
			m_Self = IntPtr.Zero;
		}

		public void SetNativePtr( IntPtr self )
		{
			m_Self = self;
		}

		public IntPtr GetNativePtr()
		{
			return m_Self;
		}

		private IntPtr m_Self;

		private MultiplayerMember m_HostMember;
		~HostChangedEventArgs()
		{
			DisposeImpl();
		}

		public void Dispose()
		{
			DisposeImpl();
			System.GC.SuppressFinalize( this );
		}

		private void DisposeImpl()
		{
			if ( m_Self != IntPtr.Zero )
			{
				HostChangedEventArgsPlugin.HostChangedEventArgs_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}
}


namespace Multiplayer
{
using UnityPlugin;

	public class JoinLobbyCompletedEventArgs : IWrappedObject, IDisposable
	{
		public string InvitedXboxUserId
		{
			get
			{
				// The m_InvitedXboxUserId field is passed by reference to
				// Utils.MarshalCachedString as its cache. The lambda defers the native call so
				// that it runs only when that helper invokes it.
				return Utils.MarshalCachedString( ref m_InvitedXboxUserId, 
					(() => JoinLobbyCompletedEventArgsPlugin.JoinLobbyCompletedEventArgs_InvitedXboxUserId( m_Self )) );
			}
		}

		public JoinLobbyCompletedEventArgs( IntPtr self )
		{
			SetNativePtr( self );
		}

		public JoinLobbyCompletedEventArgs()
		{
			m_Self = IntPtr.Zero;
		}

		public void SetNativePtr( IntPtr self )
		{
			m_Self = self;
		}

		public IntPtr GetNativePtr()
		{
			return m_Self;
		}

		private IntPtr m_Self;

		private string m_InvitedXboxUserId;
		~JoinLobbyCompletedEventArgs()
		{
			DisposeImpl();
		}

		public void Dispose()
		{
			DisposeImpl();
			System.GC.SuppressFinalize( this );
		}

		private void DisposeImpl()
		{
			if ( m_Self != IntPtr.Zero )
			{
				JoinLobbyCompletedEventArgsPlugin.JoinLobbyCompletedEventArgs_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}
}


namespace Multiplayer
{
	public class MemberJoinedEventArgs : IWrappedObject, IDisposable
	{
		public MultiplayerMemberList Members
		{
			get
			{
				// Unlike the single-member getters, this has no zero check: the list wrapper is
				// created and cached for whatever handle the plugin returns.
				if ( m_Members == null )
				{
					m_Members = new MultiplayerMemberList( MemberJoinedEventArgsPlugin.MemberJoinedEventArgs_Members( m_Self ) );
				}
				return m_Members;
			}
		}

		public MemberJoinedEventArgs( IntPtr self )
		{
			SetNativePtr( self );
		}

		public MemberJoinedEventArgs()
		{
			m_Self = IntPtr.Zero;
		}

		public void SetNativePtr( IntPtr self )
		{
			m_Self = self;
		}

		public IntPtr GetNativePtr()
		{
			return m_Self;
		}

		private IntPtr m_Self;

		private MultiplayerMemberList m_Members;
		~MemberJoinedEventArgs()
		{
			DisposeImpl();
		}

		public void Dispose()
		{
			DisposeImpl();
			System.GC.SuppressFinalize( this );
		}

		private void DisposeImpl()
		{
			if ( m_Self != IntPtr.Zero )
			{
				MemberJoinedEventArgsPlugin.MemberJoinedEventArgs_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}
}


namespace Multiplayer
{
	public class MemberLeftEventArgs : IWrappedObject, IDisposable
	{
		public MultiplayerMemberList Members
		{
			get
			{
				if ( m_Members == null )
				{
					m_Members = new MultiplayerMemberList( MemberLeftEventArgsPlugin.MemberLeftEventArgs_Members( m_Self ) );
				}
				return m_Members;
			}
		}

		public MemberLeftEventArgs( IntPtr self )
		{
			SetNativePtr( self );
		}

		public MemberLeftEventArgs()
		{
			m_Self = IntPtr.Zero;
		}

		public void SetNativePtr( IntPtr self )
		{
			m_Self = self;
		}

		public IntPtr GetNativePtr()
		{
			return m_Self;
		}

		private IntPtr m_Self;

		private MultiplayerMemberList m_Members;
		~MemberLeftEventArgs()
		{
			DisposeImpl();
		}

		public void Dispose()
		{
			DisposeImpl();
			System.GC.SuppressFinalize( this );
		}

		private void DisposeImpl()
		{
			if ( m_Self != IntPtr.Zero )
			{
				MemberLeftEventArgsPlugin.MemberLeftEventArgs_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}
}


namespace Multiplayer
{
using UnityPlugin;

	public class MemberPropertyChangedEventArgs : IWrappedObject, IDisposable
	{
		public MultiplayerMember Member
		{
			get
			{
				if ( m_Member == null )
				{
					// A null cache means either not yet read or native zero, so a zero result is
					// asked for again on the next read.
					IntPtr member = MemberPropertyChangedEventArgsPlugin.MemberPropertyChangedEventArgs_Member( m_Self );
					if ( member != IntPtr.Zero )
					{
						m_Member = new MultiplayerMember( member );
					}
				}
				return m_Member;
			}
		}

		public string Properties
		{
			get
			{
				// Cached through the m_Properties field in the same way as the other string
				// properties.
				return Utils.MarshalCachedString( ref m_Properties, 
					(() => MemberPropertyChangedEventArgsPlugin.MemberPropertyChangedEventArgs_Properties( m_Self )) );
			}
		}

		public MemberPropertyChangedEventArgs( IntPtr self )
		{
			SetNativePtr( self );
		}

		public MemberPropertyChangedEventArgs()
		{
			m_Self = IntPtr.Zero;
		}

		public void SetNativePtr( IntPtr self )
		{
			m_Self = self;
		}

		public IntPtr GetNativePtr()
		{
			return m_Self;
		}

		private IntPtr m_Self;

		private MultiplayerMember m_Member;
		private string m_Properties;
		~MemberPropertyChangedEventArgs()
		{
			DisposeImpl();
		}

		public void Dispose()
		{
			DisposeImpl();
			System.GC.SuppressFinalize( this );
		}

		private void DisposeImpl()
		{
			if ( m_Self != IntPtr.Zero )
			{
				MemberPropertyChangedEventArgsPlugin.MemberPropertyChangedEventArgs_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}
}


namespace Multiplayer
{
using UnityPlugin;

	/// <summary>
	/// One event wrapper exposes every argument kind. Each argument getter returns null when the
	/// native event has no arguments of that kind, so a caller reads only the kind it expects.
	/// </summary>
	public class MultiplayerEvent : IWrappedObject, IDisposable
	{
		public int ErrorCode
		{
			get
			{
				// ErrorCode, EventType, SessionType and Context are read live on every access and
				// are not cached.
				return MultiplayerEventPlugin.MultiplayerEvent_ErrorCode( m_Self );
			}
		}

		public string ErrorMessage
		{
			get
			{
				return Utils.MarshalCachedString( ref m_ErrorMessage, 
					(() => MultiplayerEventPlugin.MultiplayerEvent_ErrorMessage( m_Self )) );
			}
		}

		public MultiplayerEventType EventType
		{
			get
			{
				return (MultiplayerEventType)MultiplayerEventPlugin.MultiplayerEvent_EventType( m_Self );
			}
		}

		public MultiplayerSessionType SessionType
		{
			get
			{
				return (MultiplayerSessionType)MultiplayerEventPlugin.MultiplayerEvent_SessionType( m_Self );
			}
		}

		public FindMatchCompletedEventArgs FindMatchCompletedEventArgs
		{
			get
			{
				// The cache is checked first. Then a zero handle returns null without caching, and
				// a nonzero handle is wrapped and cached. Every argument getter below follows this
				// same order.
				if ( m_FindMatchCompletedEventArgs != null )
				{
					return m_FindMatchCompletedEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_FindMatchCompletedEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_FindMatchCompletedEventArgs = new FindMatchCompletedEventArgs( self );
				return m_FindMatchCompletedEventArgs;
			}
		}

		/// <summary>
		/// The value is 64 bits wide, the same type as the context argument taken by the
		/// MultiplayerGameSession setter methods.
		/// </summary>
		public UInt64 Context
		{
			get
			{
				return MultiplayerEventPlugin.MultiplayerEvent_Context( m_Self );
			}
		}

		public HostChangedEventArgs HostChangedEventArgs
		{
			get
			{
				if ( m_HostChangedEventArgs != null )
				{
					return m_HostChangedEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_HostChangedEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_HostChangedEventArgs = new HostChangedEventArgs( self );
				return m_HostChangedEventArgs;
			}
		}

		public JoinLobbyCompletedEventArgs JoinLobbyCompletedEventArgs
		{
			get
			{
				if ( m_JoinLobbyCompletedEventArgs != null )
				{
					return m_JoinLobbyCompletedEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_JoinLobbyCompletedEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_JoinLobbyCompletedEventArgs = new JoinLobbyCompletedEventArgs( self );
				return m_JoinLobbyCompletedEventArgs;
			}
		}

		public MemberJoinedEventArgs MemberJoinedEventArgs
		{
			get
			{
				if ( m_MemberJoinedEventArgs != null )
				{
					return m_MemberJoinedEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_MemberJoinedEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_MemberJoinedEventArgs = new MemberJoinedEventArgs( self );
				return m_MemberJoinedEventArgs;
			}
		}

		public MemberLeftEventArgs MemberLeftEventArgs
		{
			get
			{
				if ( m_MemberLeftEventArgs != null )
				{
					return m_MemberLeftEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_MemberLeftEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_MemberLeftEventArgs = new MemberLeftEventArgs( self );
				return m_MemberLeftEventArgs;
			}
		}

		public MemberPropertyChangedEventArgs MemberPropertyChangedEventArgs
		{
			get
			{
				if ( m_MemberPropertyChangedEventArgs != null )
				{
					return m_MemberPropertyChangedEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_MemberPropertyChangedEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_MemberPropertyChangedEventArgs = new MemberPropertyChangedEventArgs( self );
				return m_MemberPropertyChangedEventArgs;
			}
		}

		public PerformQosMeasurementsEventArgs PerformQosMeasurementsEventArgs
		{
			get
			{
				if ( m_PerformQosMeasurementsEventArgs != null )
				{
					return m_PerformQosMeasurementsEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_PerformQosMeasurementsEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_PerformQosMeasurementsEventArgs = new PerformQosMeasurementsEventArgs( self );
				return m_PerformQosMeasurementsEventArgs;
			}
		}

		public SessionPropertyChangedEventArgs SessionPropertyChangedEventArgs
		{
			get
			{
				if ( m_SessionPropertyChangedEventArgs != null )
				{
					return m_SessionPropertyChangedEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_SessionPropertyChangedEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_SessionPropertyChangedEventArgs = new SessionPropertyChangedEventArgs( self );
				return m_SessionPropertyChangedEventArgs;
			}
		}

		public TournamentGameSessionReadyEventArgs TournamentGameSessionReadyEventArgs
		{
			get
			{
				if ( m_TournamentGameSessionReadyEventArgs != null )
				{
					return m_TournamentGameSessionReadyEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_TournamentGameSessionReadyEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_TournamentGameSessionReadyEventArgs = new TournamentGameSessionReadyEventArgs( self );
				return m_TournamentGameSessionReadyEventArgs;
			}
		}

		public TournamentRegistrationStateChangedEventArgs TournamentRegistrationStateChangedEventArgs
		{
			get
			{
				if ( m_TournamentRegistrationStateChangedEventArgs != null )
				{
					return m_TournamentRegistrationStateChangedEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_TournamentRegistrationStateChangedEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_TournamentRegistrationStateChangedEventArgs = new TournamentRegistrationStateChangedEventArgs( self );
				return m_TournamentRegistrationStateChangedEventArgs;
			}
		}

		public UserAddedEventArgs UserAddedEventArgs
		{
			get
			{
				if ( m_UserAddedEventArgs != null )
				{
					return m_UserAddedEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_UserAddedEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_UserAddedEventArgs = new UserAddedEventArgs( self );
				return m_UserAddedEventArgs;
			}
		}

		public UserRemovedEventArgs UserRemovedEventArgs
		{
			get
			{
				if ( m_UserRemovedEventArgs != null )
				{
					return m_UserRemovedEventArgs;
				}
				IntPtr self = MultiplayerEventPlugin.MultiplayerEvent_UserRemovedEventArgs( m_Self );
				if ( self == IntPtr.Zero )
				{
					return null;
				}
				m_UserRemovedEventArgs = new UserRemovedEventArgs( self );
				return m_UserRemovedEventArgs;
			}
		}

		public MultiplayerEvent( IntPtr self )
		{
			SetNativePtr( self );
		}

		public MultiplayerEvent()
		{
			m_Self = IntPtr.Zero;
		}

		public void SetNativePtr( IntPtr self )
		{
			m_Self = self;
		}

		public IntPtr GetNativePtr()
		{
			return m_Self;
		}

		private IntPtr m_Self;

		/// <summary>
		/// Each cached argument wrapper owns a separate native handle with its own finalizer.
		/// DisposeImpl on the event releases only m_Self, not these wrappers.
		/// </summary>
		private FindMatchCompletedEventArgs m_FindMatchCompletedEventArgs;
		private HostChangedEventArgs m_HostChangedEventArgs;
		private JoinLobbyCompletedEventArgs m_JoinLobbyCompletedEventArgs;
		private MemberJoinedEventArgs m_MemberJoinedEventArgs;
		private MemberLeftEventArgs m_MemberLeftEventArgs;
		private MemberPropertyChangedEventArgs m_MemberPropertyChangedEventArgs;
		private PerformQosMeasurementsEventArgs m_PerformQosMeasurementsEventArgs;
		private SessionPropertyChangedEventArgs m_SessionPropertyChangedEventArgs;
		private TournamentGameSessionReadyEventArgs m_TournamentGameSessionReadyEventArgs;
		private TournamentRegistrationStateChangedEventArgs m_TournamentRegistrationStateChangedEventArgs;
		private UserAddedEventArgs m_UserAddedEventArgs;
		private UserRemovedEventArgs m_UserRemovedEventArgs;
		private string m_ErrorMessage;
		~MultiplayerEvent()
		{
			DisposeImpl();
		}

		public void Dispose()
		{
			DisposeImpl();
			System.GC.SuppressFinalize( this );
		}

		private void DisposeImpl()
		{
			if ( m_Self != IntPtr.Zero )
			{
				MultiplayerEventPlugin.MultiplayerEvent_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}

	/// <summary>
	/// The base WrappedCachedList calls these overrides to get the length, build elements and
	/// release the list handle.
	/// </summary>
	public class MultiplayerEventList : WrappedCachedList<MultiplayerEvent>
	{
		public MultiplayerEventList( IntPtr self ) : base( self )
		{
		}

		public MultiplayerEventList() : base()
		{
		}

		~MultiplayerEventList()
		{
		  DisposeChild();
		}

		protected override MultiplayerEvent CreateIthElement( int i )
		{
			// The managed int index is cast to uint for the plugin; for example, i = 2 calls
			// GetAt(m_Self, 2u). Each call builds a new MultiplayerEvent that owns the returned
			// handle.
			return new MultiplayerEvent( MultiplayerEventListPlugin.MultiplayerEventList_GetAt( m_Self, (uint)( i ) ) );
		}

		protected override void SetupLength()
		{
			Length = MultiplayerEventListPlugin.MultiplayerEventList_Length( m_Self );
		}

		/// <summary>
		/// Zeroing m_Self after the native dispose stops the finalizer from releasing the list a
		/// second time.
		/// </summary>
		protected override void DisposeChild()
		{
			if ( m_Self != IntPtr.Zero )
			{
				MultiplayerEventListPlugin.MultiplayerEventList_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}
}


namespace Multiplayer
{
using UnityPlugin;

	public class MultiplayerGameSession : IWrappedObject, IDisposable
	{
		public string CorrelationId
		{
			get
			{
				// CorrelationId and Properties are both cached through MarshalCachedString with
				// their own fields, m_CorrelationId and m_Properties.
				return Utils.MarshalCachedString( ref m_CorrelationId, 
					(() => MultiplayerGameSessionPlugin.MultiplayerGameSession_CorrelationId( m_Self )) );
			}
		}

		public ServicesMultiplayerSessionReference SessionReference
		{
			get
			{
				// SessionReference, Host and SessionConstants cache only a nonzero native result
				// and return null otherwise. Members, by contrast, is cached without that check.
				if ( m_SessionReference == null )
				{
					IntPtr sessionReference = MultiplayerGameSessionPlugin.MultiplayerGameSession_SessionReference( m_Self );
					if ( sessionReference != IntPtr.Zero )
					{
						m_SessionReference = new ServicesMultiplayerSessionReference( sessionReference );
					}
				}
				return m_SessionReference;
			}
		}

		public MultiplayerMemberList Members
		{
			get
			{
				if ( m_Members == null )
				{
					m_Members = new MultiplayerMemberList( MultiplayerGameSessionPlugin.MultiplayerGameSession_Members( m_Self ) );
				}
				return m_Members;
			}
		}

		public MultiplayerMember Host
		{
			get
			{
				if ( m_Host == null )
				{
					IntPtr host = MultiplayerGameSessionPlugin.MultiplayerGameSession_Host( m_Self );
					if ( host != IntPtr.Zero )
					{
						m_Host = new MultiplayerMember( host );
					}
				}
				return m_Host;
			}
		}

		public string Properties
		{
			get
			{
				return Utils.MarshalCachedString( ref m_Properties, 
					(() => MultiplayerGameSessionPlugin.MultiplayerGameSession_Properties( m_Self )) );
			}
		}

		public MultiplayerSessionConstants SessionConstants
		{
			get
			{
				if ( m_SessionConstants == null )
				{
					IntPtr sessionConstants = MultiplayerGameSessionPlugin.MultiplayerGameSession_SessionConstants( m_Self );
					if ( sessionConstants != IntPtr.Zero )
					{
						m_SessionConstants = new MultiplayerSessionConstants( sessionConstants );
					}
				}
				return m_SessionConstants;
			}
		}

		/// <summary>
		/// The user id string goes straight to the plugin; the result is computed natively and not
		/// cached.
		/// </summary>
		public bool IsHost( string xboxUserId )
		{
			return MultiplayerGameSessionPlugin.MultiplayerGameSession_IsHost( m_Self, xboxUserId );
		}

		/// <summary>
		/// The name, the JSON value text and the context value are handed to the plugin unchanged,
		/// and nothing is returned.
		/// </summary>
		public void SetProperties( string name, string valueJson, UInt64 context )
		{
			MultiplayerGameSessionPlugin.MultiplayerGameSession_SetProperties( m_Self, name, valueJson, context );
		}

		public void SetSynchronizedProperties( string name, string valueJson, UInt64 context )
		{
			MultiplayerGameSessionPlugin.MultiplayerGameSession_SetSynchronizedProperties( m_Self, name, valueJson, context );
		}

		public void SetSynchronizedHost( MultiplayerMember gameHost, UInt64 context )
		{
			// A null gameHost is sent as a zero pointer; any other member is sent as its own
			// native handle.
			MultiplayerGameSessionPlugin.MultiplayerGameSession_SetSynchronizedHost( m_Self, gameHost != null ? gameHost.GetNativePtr() : IntPtr.Zero, context );
		}

		public MultiplayerGameSession( IntPtr self )
		{
			SetNativePtr( self );
		}

		public MultiplayerGameSession()
		{
			m_Self = IntPtr.Zero;
		}

		public void SetNativePtr( IntPtr self )
		{
			m_Self = self;
		}

		public IntPtr GetNativePtr()
		{
			return m_Self;
		}

		private IntPtr m_Self;

		/// <summary>
		/// These fields hold the lazily created wrappers and strings. DisposeImpl leaves them in
		/// place and releases only the session handle.
		/// </summary>
		private ServicesMultiplayerSessionReference m_SessionReference;
		private MultiplayerMemberList m_Members;
		private MultiplayerMember m_Host;
		private MultiplayerSessionConstants m_SessionConstants;
		private string m_CorrelationId;
		private string m_Properties;
		~MultiplayerGameSession()
		{
			DisposeImpl();
		}

		public void Dispose()
		{
			DisposeImpl();
			System.GC.SuppressFinalize( this );
		}

		private void DisposeImpl()
		{
			if ( m_Self != IntPtr.Zero )
			{
				MultiplayerGameSessionPlugin.MultiplayerGameSession_Dispose( m_Self );
			}
			m_Self = IntPtr.Zero;
		}
	}
}
