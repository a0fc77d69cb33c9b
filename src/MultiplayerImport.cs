/*
 * Declares the managed side of a native library loaded as "Multiplayer" and a few wrapper classes
 * over its opaque handles. Each class ending in Plugin holds only static StdCall entry points that
 * take a native handle as self and return a scalar, another handle, or a pointer for the caller to
 * marshal, plus a matching _Dispose entry point. The wrapper classes keep one handle in m_Self and
 * forward property reads to those entry points. They cache marshaled strings and sub-objects in
 * fields, and release the handle at most once through DisposeImpl, reached from either Dispose or
 * the finalizer.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;

namespace Multiplayer{
/// <summary>
/// Entry points for reading a single event handle: error code and message, event and session type
/// as raw uint values, a context value, and one accessor per event-args kind that returns a
/// separate handle. Nothing in these declarations ties an accessor to a particular EventType value,
/// so choosing the right one is left to the caller.
/// </summary>
public class MultiplayerEventPlugin
{
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern int MultiplayerEvent_ErrorCode(System.IntPtr self);
    
    /// <summary>
    /// Returns a native pointer rather than a string, so the caller turns it into a managed string,
    /// as the wrappers below do through MarshalCachedString.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_ErrorMessage(System.IntPtr self);
    
    /// <summary>
    /// The type values come back as uint and need a cast to whatever enum the caller uses; no range
    /// check happens at this boundary.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern uint MultiplayerEvent_EventType(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern uint MultiplayerEvent_SessionType(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void MultiplayerEvent_Dispose(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_FindMatchCompletedEventArgs(System.IntPtr self);
    
    /// <summary>
    /// The context is handed back as a raw 64-bit value with no interpretation on the managed side.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern ulong MultiplayerEvent_Context(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_HostChangedEventArgs(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_JoinLobbyCompletedEventArgs(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_MemberJoinedEventArgs(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_MemberLeftEventArgs(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_MemberPropertyChangedEventArgs(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_PerformQosMeasurementsEventArgs(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_SessionPropertyChangedEventArgs(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_TournamentGameSessionReadyEventArgs(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_TournamentRegistrationStateChangedEventArgs(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_UserAddedEventArgs(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEvent_UserRemovedEventArgs(System.IntPtr self);
    
}

/// <summary>
/// Length and GetAt take and return uint, so a managed int index has to be cast on the way in, as
/// MultiplayerMemberList does for its own list.
/// </summary>
public class MultiplayerEventListPlugin
{
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern uint MultiplayerEventList_Length(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerEventList_GetAt(System.IntPtr self, uint idx);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void MultiplayerEventList_Dispose(System.IntPtr self);
    
}

public class FindMatchCompletedEventArgsPlugin
{
    /// <summary>
    /// Match status and failure cause cross the boundary as uint values for the caller to cast to
    /// its enums.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern uint FindMatchCompletedEventArgs_MatchStatus(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern uint FindMatchCompletedEventArgs_InitializationFailureCause(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void FindMatchCompletedEventArgs_Dispose(System.IntPtr self);
    
}

public class HostChangedEventArgsPlugin
{
    /// <summary>
    /// The host member comes back as a handle of its own, distinct from the event-args handle it
    /// was read from.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr HostChangedEventArgs_HostMember(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void HostChangedEventArgs_Dispose(System.IntPtr self);
    
}

public class JoinLobbyCompletedEventArgsPlugin
{
    /// <summary>
    /// The invited user id arrives as a string pointer that the caller marshals.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr JoinLobbyCompletedEventArgs_InvitedXboxUserId(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void JoinLobbyCompletedEventArgs_Dispose(System.IntPtr self);
    
}

public class MemberJoinedEventArgsPlugin
{
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MemberJoinedEventArgs_Members(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void MemberJoinedEventArgs_Dispose(System.IntPtr self);
    
}

public class MemberLeftEventArgsPlugin
{
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MemberLeftEventArgs_Members(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void MemberLeftEventArgs_Dispose(System.IntPtr self);
    
}

public class MemberPropertyChangedEventArgsPlugin
{
    /// <summary>
    /// Both the member and its properties are returned as pointers; the properties pointer is read
    /// as a string elsewhere in this file for members and session events.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MemberPropertyChangedEventArgs_Member(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MemberPropertyChangedEventArgs_Properties(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void MemberPropertyChangedEventArgs_Dispose(System.IntPtr self);
    
}

/// <summary>
/// The address-to-device-tokens map is exposed as a small native collection protocol. The map
/// handle supports Length, Lookup and HasKey. First yields an iterator handle with Current,
/// HasCurrent and MoveNext. Current yields a key-value pair handle with Key and Value. The map, the
/// iterator and the pair each have their own Dispose entry point.
/// </summary>
public class PerformQosMeasurementsEventArgsPlugin
{
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr PerformQosMeasurementsEventArgs_AddressToDeviceTokens(System.IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern uint PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Length(System.IntPtr self);
    /// <summary>
    /// The key is marshaled as a null-terminated UTF-16 string because of LPWStr.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Lookup(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string key);
    /// <summary>
    /// The U1 return attribute makes the marshaler read the result as a single byte rather than the
    /// default four-byte Win32 BOOL.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool PerformQosMeasurementsEventArgs_AddressToDeviceTokens_HasKey(System.IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string key);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Dispose(System.IntPtr self);
    /// <summary>
    /// First returns a new iterator handle that is released through Iterator_Dispose, not through
    /// the map's own Dispose.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr PerformQosMeasurementsEventArgs_AddressToDeviceTokens_First(System.IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Iterator_Dispose(System.IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Iterator_Current(System.IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Iterator_HasCurrent(System.IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Iterator_MoveNext(System.IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void PerformQosMeasurementsEventArgs_AddressToDeviceTokens_KeyValuePair_Dispose(System.IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr PerformQosMeasurementsEventArgs_AddressToDeviceTokens_KeyValuePair_Key(System.IntPtr self);
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr PerformQosMeasurementsEventArgs_AddressToDeviceTokens_KeyValuePair_Value(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void PerformQosMeasurementsEventArgs_Dispose(System.IntPtr self);
    
}

public class SessionPropertyChangedEventArgsPlugin
{
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr SessionPropertyChangedEventArgs_Properties(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void SessionPropertyChangedEventArgs_Dispose(System.IntPtr self);
    
}

public class TournamentGameSessionReadyEventArgsPlugin
{
    /// <summary>
    /// The start time is passed as a raw unsigned 64-bit value; no unit or epoch conversion happens
    /// here.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern ulong TournamentGameSessionReadyEventArgs_StartTime(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void TournamentGameSessionReadyEventArgs_Dispose(System.IntPtr self);
    
}

public class TournamentRegistrationStateChangedEventArgsPlugin
{
    /// <summary>
    /// State and reason are returned as uint values, to be cast by the caller.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern uint TournamentRegistrationStateChangedEventArgs_RegistrationState(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern uint TournamentRegistrationStateChangedEventArgs_RegistrationReason(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void TournamentRegistrationStateChangedEventArgs_Dispose(System.IntPtr self);
    
}

public class UserAddedEventArgsPlugin
{
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr UserAddedEventArgs_XboxUserId(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void UserAddedEventArgs_Dispose(System.IntPtr self);
    
}

public class UserRemovedEventArgsPlugin
{
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr UserRemovedEventArgs_XboxUserId(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void UserRemovedEventArgs_Dispose(System.IntPtr self);
    
}

/// <summary>
/// The IsLocal, IsInLobby and IsInGame entry points return int rather than a marshaled bool, which
/// is why the MultiplayerMember wrapper compares their results with 1.
/// </summary>
public class MultiplayerMemberPlugin
{
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern uint MultiplayerMember_MemberId(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerMember_TeamId(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerMember_XboxUserId(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerMember_DebugGamertag(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern int MultiplayerMember_IsLocal(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern int MultiplayerMember_IsInLobby(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern int MultiplayerMember_IsInGame(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern uint MultiplayerMember_Status(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerMember_ConnectionAddress(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern System.IntPtr MultiplayerMember_Properties(System.IntPtr self);
    
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    public static extern void MultiplayerMember_Dispose(System.IntPtr self);
    /// <summary>
    /// Takes two member handles; the managed wrapper passes IntPtr.Zero as the second one when
    /// given a null member.
    /// </summary>
    [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool MultiplayerMember_IsMemberOnSameDevice(System.IntPtr self, System.IntPtr member);
    
}

/// <summary>
/// Wraps one native member handle and owns it: DisposeImpl releases it through
/// MultiplayerMember_Dispose. Scalar properties call into native code on every read, while string
/// properties go through MarshalCachedString with a backing field.
/// </summary>
public class MultiplayerMember : UnityAOT.IWrappedObject, IDisposable
{
    /// <summary>
    /// Holds the native member handle; IntPtr.Zero means no handle is held, either because none was
    /// set or because it has already been released.
    /// </summary>
    private System.IntPtr m_Self;
    public uint MemberId
    {
        get
        {
            // Not cached, so each read crosses into native code and reflects the current native
            // value.
            return MultiplayerMemberPlugin.MultiplayerMember_MemberId( m_Self );
        }
    }
    
    /// <summary>
    /// Backing field handed by reference to MarshalCachedString; it belongs to this instance, and
    /// Dispose does not clear it.
    /// </summary>
    private string m_TeamId;
    public string TeamId
    {
        get
        {
            // The native call sits inside a lambda, so it runs only if MarshalCachedString invokes
            // it, not on every property read.
            return UnityPlugin.Utils.MarshalCachedString(ref m_TeamId, () => {
                return MultiplayerMemberPlugin.MultiplayerMember_TeamId( m_Self );
            });
        }
    }
    
    private string m_XboxUserId;
    public string XboxUserId
    {
        get
        {
            return UnityPlugin.Utils.MarshalCachedString(ref m_XboxUserId, () => {
                return MultiplayerMemberPlugin.MultiplayerMember_XboxUserId( m_Self );
            });
        }
    }
    
    private string m_DebugGamertag;
    public string DebugGamertag
    {
        get
        {
            return UnityPlugin.Utils.MarshalCachedString(ref m_DebugGamertag, () => {
                return MultiplayerMemberPlugin.MultiplayerMember_DebugGamertag( m_Self );
            });
        }
    }
    
    public bool IsLocal
    {
        get
        {
            // Only an exact 1 counts as true; a native return of 0, 2 or -1 all yield false.
            return MultiplayerMemberPlugin.MultiplayerMember_IsLocal( m_Self ) == 1;
        }
    }
    
    public bool IsInLobby
    {
        get
        {
            return MultiplayerMemberPlugin.MultiplayerMember_IsInLobby( m_Self ) == 1;
        }
    }
    
    public bool IsInGame
    {
        get
        {
            return MultiplayerMemberPlugin.MultiplayerMember_IsInGame( m_Self ) == 1;
        }
    }
    
    public MultiplayerSessionMemberStatus Status
    {
        get
        {
            // A plain cast with no check, so a native value outside the enum's defined members
            // becomes an unnamed enum value instead of throwing.
            return (MultiplayerSessionMemberStatus) MultiplayerMemberPlugin.MultiplayerMember_Status( m_Self );
        }
    }
    
    private string m_ConnectionAddress;
    public string ConnectionAddress
    {
        get
        {
            return UnityPlugin.Utils.MarshalCachedString(ref m_ConnectionAddress, () => {
                return MultiplayerMemberPlugin.MultiplayerMember_ConnectionAddress( m_Self );
            });
        }
    }
    
    private string m_Properties;
    public string Properties
    {
        get
        {
            return UnityPlugin.Utils.MarshalCachedString(ref m_Properties, () => {
                return MultiplayerMemberPlugin.MultiplayerMember_Properties( m_Self );
            });
        }
    }
    
    public bool IsMemberOnSameDevice(MultiplayerMember member)
    {
        // A null argument is sent to native code as IntPtr.Zero instead of throwing on the managed
        // side.
        return MultiplayerMemberPlugin.MultiplayerMember_IsMemberOnSameDevice( m_Self, member != null ? member.GetNativePtr() : System.IntPtr.Zero );
    }
    
    /// <summary>
    /// Wrapping a handle hands its release to this object, so the same handle should not also be
    /// disposed through another wrapper.
    /// </summary>
    public MultiplayerMember(System.IntPtr self)
    {
        SetNativePtr( self );
    }
    
    public MultiplayerMember()
    {
        m_Self = System.IntPtr.Zero;
    }
    
    /// <summary>
    /// Replaces m_Self without releasing the previous handle or clearing the cached strings, so
    /// strings already read stay as they were under the earlier handle.
    /// </summary>
    public void SetNativePtr(System.IntPtr self)
    {
        m_Self = self;
    }
    
    public System.IntPtr GetNativePtr()
    {
        return m_Self;
    }
    
    /// <summary>
    /// Runs only if Dispose was never called, because Dispose suppresses finalization; it releases
    /// the handle on the finalizer thread.
    /// </summary>
    ~MultiplayerMember()
    {
        DisposeImpl();
    }
    public void Dispose()
    {
        this.DisposeImpl();
        // Suppressing finalization after the release stops the finalizer from running DisposeImpl
        // a second time.
        System.GC.SuppressFinalize(this);
    }
    
    private void DisposeImpl()
    {
        // The zero check together with the reset below makes repeated Dispose calls harmless: only
        // the first one reaches the native release.
        if (m_Self != System.IntPtr.Zero)
        {
            MultiplayerMemberPlugin.MultiplayerMember_Dispose( m_Self );
            // Once reset, later property reads pass IntPtr.Zero to native code.
            m_Self = System.IntPtr.Zero;
        }
        
    }
    
}

// List wrapper class
public class MultiplayerMemberList : UnityAOT.WrappedCachedList<MultiplayerMember>
{
    /// <summary>
    /// Takes a native member-list handle; element creation, length and release are supplied through
    /// the overrides below for the WrappedCachedList base.
    /// </summary>
    public MultiplayerMemberList(System.IntPtr self) : base(self)
    {
        
    }
    
    public MultiplayerMemberList() : base()
    {
    }
    
    /// <summary>
    /// The finalizer calls DisposeChild directly, so the list handle is released here even when no
    /// explicit dispose path is taken.
    /// </summary>
    ~MultiplayerMemberList()
    {
        DisposeChild();
    }
    
    protected override MultiplayerMember CreateIthElement(int i)
    {
        // Each element becomes a new MultiplayerMember around the handle GetAt returns, so that
        // element's release goes through MultiplayerMember_Dispose. The int index is cast to uint,
        // so for example -1 would arrive as 4294967295.
        return new MultiplayerMember(MultiplayerMemberListPlugin.MultiplayerMemberList_GetAt( m_Self, (uint)i));
    }
    
    protected override void SetupLength()
    {
        // Length is read from native code when the base class calls SetupLength rather than being
        // stored at construction.
        Length = MultiplayerMemberListPlugin.MultiplayerMemberList_Length( m_Self );
    }
    
    /// <summary>
    /// Releases the list handle once and zeroes it, so a second call does nothing; element wrappers
    /// created earlier keep their own handles.
    /// </summary>
    protected override void DisposeChild()
    {
        if (m_Self != System.IntPtr.Zero)
        {
            MultiplayerMemberListPlugin.MultiplayerMemberList_Dispose( m_Self );
            m_Self = System.IntPtr.Zero;
        }
        
    }
    
}

/// <summary>
/// Wraps a QoS measurement event-args handle and lazily exposes its address-to-device-tokens map as
/// an AddressToDeviceTokensMap wrapper. It follows the same ownership and at-most-once release
/// pattern as MultiplayerMember.
/// </summary>
public class PerformQosMeasurementsEventArgs : UnityAOT.IWrappedObject, IDisposable
{
    private System.IntPtr m_Self;
    /// <summary>
    /// Cache for the map wrapper: built on first access and then reused for the life of this
    /// object.
    /// </summary>
    private AddressToDeviceTokensMap m_AddressToDeviceTokens;
    public AddressToDeviceTokensMap AddressToDeviceTokens
    {
        get
        {
            // Only the first read calls the native accessor; later reads return the same wrapper
            // instance even if SetNativePtr later changes m_Self.
            if (null == m_AddressToDeviceTokens)
            {
                m_AddressToDeviceTokens = new AddressToDeviceTokensMap(PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_AddressToDeviceTokens( m_Self ));
            }
            return m_AddressToDeviceTokens;
        }
    }
    
    public PerformQosMeasurementsEventArgs(System.IntPtr self)
    {
        SetNativePtr( self );
    }
    
    public PerformQosMeasurementsEventArgs()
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
    
    ~PerformQosMeasurementsEventArgs()
    {
        DisposeImpl();
    }
    public void Dispose()
    {
        this.DisposeImpl();
        System.GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// Releases only this args handle; the cached map wrapper in m_AddressToDeviceTokens is left
    /// untouched.
    /// </summary>
    private void DisposeImpl()
    {
        if (m_Self != System.IntPtr.Zero)
        {
            PerformQosMeasurementsEventArgsPlugin.PerformQosMeasurementsEventArgs_Dispose( m_Self );
            m_Self = System.IntPtr.Zero;
        }
        
    }
    
}

/// <summary>
/// Wraps a session-property-changed event-args handle whose only exposed data is the properties
/// string, marshaled and cached on first read.
/// </summary>
public class SessionPropertyChangedEventArgs : UnityAOT.IWrappedObject, IDisposable
{
    private System.IntPtr m_Self;
    private string m_Properties;
    public string Properties
    {
        get
        {
            // Follows the same pattern as the member properties: the native pointer is fetched
            // inside the lambda, and the result goes into m_Properties.
            return UnityPlugin.Utils.MarshalCachedString(ref m_Properties, () => {
                return SessionPropertyChangedEventArgsPlugin.SessionPropertyChangedEventArgs_Properties( m_Self );
            });
        }
    }
    
    public SessionPropertyChangedEventArgs(System.IntPtr self)
    {
        SetNativePtr( self );
    }
    
    public SessionPropertyChangedEventArgs()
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
    
    ~SessionPropertyChangedEventArgs()
    {
        DisposeImpl();
    }
    public void Dispose()
    {
        this.DisposeImpl();
        System.GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// Same at-most-once release as the other wrappers: the native dispose runs only while m_Self
    /// is nonzero, and the field is then reset to zero.
    /// </summary>
    private void DisposeImpl()
    {
        if (m_Self != System.IntPtr.Zero)
        {
            SessionPropertyChangedEventArgsPlugin.SessionPropertyChangedEventArgs_Dispose( m_Self );
            m_Self = System.IntPtr.Zero;
        }
        
    }
    
}

}
