/*
 * Wraps a native session member through a pointer that this object owns. Numeric, enum and boolean
 * properties call the native library on each read. Strings and the join time go through Utils
 * helpers with a backing field each. The encounters, groups and members-in-group lists are wrapped
 * once, the first time a nonzero pointer comes back. SetEncounters and SetGroups write to the
 * native member first and then dispose and clear the matching list, so the next read wraps the new
 * native list. Dispose or the finalizer frees the native member once and zeroes the pointer.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    /// <summary>
    /// A member of a session document, reserved or joined.
    /// </summary>
    public class MultiplayerSessionMember : IWrappedObject, IDisposable
    {
        public System.UInt32 ActiveTitleId
        {
            get
            {
                return MultiplayerSessionMemberPlugin.MultiplayerSessionMember_ActiveTitleId(m_Self);
            }
        }
        public string DeviceToken
        {
            get
            {
                return Utils.MarshalCachedString(ref m_DeviceToken, () => MultiplayerSessionMemberPlugin.MultiplayerSessionMember_DeviceToken(m_Self));
            }
        }
        public EncountersList Encounters
        {
            get
            {
                // A zero pointer leaves the field null, so the next read calls the native getter
                // again; a nonzero one is wrapped and kept until SetEncounters clears it.
                if (m_Encounters == null)
                {
                    System.IntPtr temp = MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Encounters(m_Self);
                    if (temp != System.IntPtr.Zero)
                    {
                        m_Encounters = new EncountersList(temp);
                    }
                }
                return m_Encounters;
            }
        }
        public string Gamertag
        {
            get
            {
                return Utils.MarshalCachedString(ref m_Gamertag, () => MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Gamertag(m_Self));
            }
        }
        public GroupsList Groups
        {
            get
            {
                // Same rule as Encounters; only SetGroups clears this field.
                if (m_Groups == null)
                {
                    System.IntPtr temp = MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Groups(m_Self);
                    if (temp != System.IntPtr.Zero)
                    {
                        m_Groups = new GroupsList(temp);
                    }
                }
                return m_Groups;
            }
        }
        public System.UInt32 InitializationEpisode
        {
            get
            {
                return MultiplayerSessionMemberPlugin.MultiplayerSessionMember_InitializationEpisode(m_Self);
            }
        }
        public MultiplayerMeasurementFailure InitializationFailureCause
        {
            get
            {
                return (MultiplayerMeasurementFailure)MultiplayerSessionMemberPlugin.MultiplayerSessionMember_InitializationFailureCause(m_Self);
            }
        }
        public bool InitializeRequested
        {
            get
            {
                // The native side returns an integer, and only 1 counts as true; the other boolean
                // getters use the same rule.
                return MultiplayerSessionMemberPlugin.MultiplayerSessionMember_InitializeRequested(m_Self) == 1;
            }
        }
        public bool IsCurrentUser
        {
            get
            {
                return MultiplayerSessionMemberPlugin.MultiplayerSessionMember_IsCurrentUser(m_Self) == 1;
            }
        }
        public bool IsTurnAvailable
        {
            get
            {
                return MultiplayerSessionMemberPlugin.MultiplayerSessionMember_IsTurnAvailable(m_Self) == 1;
            }
        }
        public System.DateTime JoinTime
        {
            get
            {
                // m_JoinTime is a struct field, so it starts at DateTime.MinValue rather than
                // null.
                return Utils.MarshalCachedDateTime(ref m_JoinTime, () => MultiplayerSessionMemberPlugin.MultiplayerSessionMember_JoinTime(m_Self));
            }
        }
        public string MatchmakingResultServerMeasurementsJson
        {
            get
            {
                return Utils.MarshalCachedString(ref m_MatchmakingResultServerMeasurementsJson, () => MultiplayerSessionMemberPlugin.MultiplayerSessionMember_MatchmakingResultServerMeasurementsJson(m_Self));
            }
        }
        public string MemberCustomConstantsJson
        {
            get
            {
                return Utils.MarshalCachedString(ref m_MemberCustomConstantsJson, () => MultiplayerSessionMemberPlugin.MultiplayerSessionMember_MemberCustomConstantsJson(m_Self));
            }
        }
        public string MemberCustomPropertiesJson
        {
            get
            {
                return Utils.MarshalCachedString(ref m_MemberCustomPropertiesJson, () => MultiplayerSessionMemberPlugin.MultiplayerSessionMember_MemberCustomPropertiesJson(m_Self));
            }
        }
        public System.UInt32 MemberId
        {
            get
            {
                return MultiplayerSessionMemberPlugin.MultiplayerSessionMember_MemberId(m_Self);
            }
        }
        public string MemberServerMeasurementsJson
        {
            get
            {
                return Utils.MarshalCachedString(ref m_MemberServerMeasurementsJson, () => MultiplayerSessionMemberPlugin.MultiplayerSessionMember_MemberServerMeasurementsJson(m_Self));
            }
        }
        public MultiplayerSessionMemberList MembersInGroup
        {
            get
            {
                // Wrapped once, the first time a nonzero pointer comes back; the shown setters
                // never clear this field.
                if (m_MembersInGroup == null)
                {
                    System.IntPtr temp = MultiplayerSessionMemberPlugin.MultiplayerSessionMember_MembersInGroup(m_Self);
                    if (temp != System.IntPtr.Zero)
                    {
                        m_MembersInGroup = new MultiplayerSessionMemberList(temp);
                    }
                }
                return m_MembersInGroup;
            }
        }
        public NetworkAddressTranslationSetting Nat
        {
            get
            {
                // Cast without a range check, so both sides must keep the same numbering.
                return (NetworkAddressTranslationSetting)MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Nat(m_Self);
            }
        }
        public string SecureDeviceAddressBase64
        {
            get
            {
                return Utils.MarshalCachedString(ref m_SecureDeviceAddressBase64, () => MultiplayerSessionMemberPlugin.MultiplayerSessionMember_SecureDeviceAddressBase64(m_Self));
            }
        }
        public MultiplayerSessionMemberStatus Status
        {
            get
            {
                return (MultiplayerSessionMemberStatus)MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Status(m_Self);
            }
        }
        public string XboxUserId
        {
            get
            {
                return Utils.MarshalCachedString(ref m_XboxUserId, () => MultiplayerSessionMemberPlugin.MultiplayerSessionMember_XboxUserId(m_Self));
            }
        }
        public void SetEncounters(string[] encounters)
        {
            // A null array goes across with a count of 0; otherwise the count is the array length,
            // so three encounters send 3.
            MultiplayerSessionMemberPlugin.MultiplayerSessionMember_SetEncounters(m_Self, encounters, (uint)(encounters != null ? encounters.Length : 0));
            // After the write, the cached list no longer matches the native member, so it is
            // disposed and cleared; the next Encounters read fetches the new native list.
            if (m_Encounters != null)
            {
                m_Encounters.Dispose();
                m_Encounters = null;
            }
        }
        public void SetGroups(string[] groups)
        {
            // Same as SetEncounters: a null array sends a count of 0, and the cached groups list
            // is dropped after the write.
            MultiplayerSessionMemberPlugin.MultiplayerSessionMember_SetGroups(m_Self, groups, (uint)(groups != null ? groups.Length : 0));
            if (m_Groups != null)
            {
                m_Groups.Dispose();
                m_Groups = null;
            }
        }

        public MultiplayerSessionMember(System.IntPtr self)
        {
            SetNativePtr(self);
        }

        /// <summary>
        /// Leaves the pointer zero so generic code can create the wrapper and call SetNativePtr
        /// afterwards.
        /// </summary>
        public MultiplayerSessionMember()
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

        /// <summary>
        /// Frees the native member if Dispose was never called.
        /// </summary>
        ~MultiplayerSessionMember()
        {
            DisposeImpl();
        }

        public void Dispose()
        {
            DisposeImpl();
            // The finalizer is no longer needed, and the zeroed pointer makes a repeated Dispose
            // do nothing.
            System.GC.SuppressFinalize(this);
        }

        private void DisposeImpl()
        {
            if (m_Self != System.IntPtr.Zero)
            {
                // Frees only the native member itself; the cached list wrappers are handled
                // separately.
                MultiplayerSessionMemberPlugin.MultiplayerSessionMember_Dispose(m_Self);
                m_Self = System.IntPtr.Zero;
            }
        }

        /// <summary>
        /// Zero means that no native member is held: this is the state after the parameterless
        /// constructor and after dispose.
        /// </summary>
        private System.IntPtr m_Self;
        /// <summary>
        /// Backing fields for the cached properties, filled on first read and left unchanged by
        /// DisposeImpl.
        /// </summary>
        private string m_DeviceToken;
        private EncountersList m_Encounters;
        private string m_Gamertag;
        private GroupsList m_Groups;
        private System.DateTime m_JoinTime;
        private string m_MatchmakingResultServerMeasurementsJson;
        private string m_MemberCustomConstantsJson;
        private string m_MemberCustomPropertiesJson;
        private string m_MemberServerMeasurementsJson;
        private MultiplayerSessionMemberList m_MembersInGroup;
        private string m_SecureDeviceAddressBase64;
        private string m_XboxUserId;
    }
}
