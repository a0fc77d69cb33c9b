// Stand-in for the native Multiplayer library and the online services behind it: the events that the
// multiplayer manager's DoWork hands over, their args, and the members it reports (Manager.cpp makes
// them all).
#include "Manager.h"

namespace
{
// A new handle to the args of an event of that type; null for any other event.
void* ArgsOf(void* self, uint32_t type)
{
    ManagerEvent* event = Get<ManagerEvent>(self);
    return event && event->type == type && event->args ? new Handle(event->args) : nullptr;
}

const AddressMap* MapOf(void* self)
{
    return Get<AddressMap>(self);
}

const std::pair<ustring, ustring>* Entry(void* self, const char16_t* key)
{
    const AddressMap* map = MapOf(self);
    if (!map || !key)
    {
        return nullptr;
    }
    for (auto& entry : map->entries)
    {
        if (entry.first == key)
        {
            return &entry;
        }
    }
    return nullptr;
}
}

// ---- events ----

EXPORT int32_t MultiplayerEvent_ErrorCode(void* self)
{
    STUB_LOCK();
    ManagerEvent* event = Get<ManagerEvent>(self);
    return event ? static_cast<int32_t>(event->errorCode) : 0;
}

EXPORT const char16_t* MultiplayerEvent_ErrorMessage(void* self)
{
    STUB_LOCK();
    ManagerEvent* event = Get<ManagerEvent>(self);
    return event ? event->errorMessage.c_str() : nullptr;
}

EXPORT uint32_t MultiplayerEvent_EventType(void* self)
{
    STUB_LOCK();
    ManagerEvent* event = Get<ManagerEvent>(self);
    return event ? event->type : 0;
}

EXPORT uint32_t MultiplayerEvent_SessionType(void* self)
{
    STUB_LOCK();
    ManagerEvent* event = Get<ManagerEvent>(self);
    return event ? event->sessionType : SESSION_TYPE_UNKNOWN;
}

EXPORT uint64_t MultiplayerEvent_Context(void* self)
{
    STUB_LOCK();
    ManagerEvent* event = Get<ManagerEvent>(self);
    return event ? event->context : 0;
}

EXPORT void MultiplayerEvent_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* MultiplayerEvent_FindMatchCompletedEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_FIND_MATCH_COMPLETED);
}

EXPORT void* MultiplayerEvent_HostChangedEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_HOST_CHANGED);
}

EXPORT void* MultiplayerEvent_JoinLobbyCompletedEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_JOIN_LOBBY_COMPLETED);
}

EXPORT void* MultiplayerEvent_MemberJoinedEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_MEMBER_JOINED);
}

EXPORT void* MultiplayerEvent_MemberLeftEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_MEMBER_LEFT);
}

EXPORT void* MultiplayerEvent_MemberPropertyChangedEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_MEMBER_PROPERTY_CHANGED);
}

EXPORT void* MultiplayerEvent_PerformQosMeasurementsEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_PERFORM_QOS_MEASUREMENTS);
}

EXPORT void* MultiplayerEvent_SessionPropertyChangedEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_SESSION_PROPERTY_CHANGED);
}

EXPORT void* MultiplayerEvent_TournamentGameSessionReadyEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_TOURNAMENT_GAME_SESSION_READY);
}

EXPORT void* MultiplayerEvent_TournamentRegistrationStateChangedEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_TOURNAMENT_REGISTRATION_STATE_CHANGED);
}

EXPORT void* MultiplayerEvent_UserAddedEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_USER_ADDED);
}

EXPORT void* MultiplayerEvent_UserRemovedEventArgs(void* self)
{
    STUB_LOCK();
    return ArgsOf(self, EVENT_USER_REMOVED);
}

EXPORT uint32_t MultiplayerEventList_Length(void* self)
{
    STUB_LOCK();
    return ObjectListLength(self);
}

EXPORT void* MultiplayerEventList_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return ObjectListGetAt(self, idx);
}

EXPORT void MultiplayerEventList_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// ---- event args ----

EXPORT uint32_t FindMatchCompletedEventArgs_MatchStatus(void* self)
{
    STUB_LOCK();
    FindMatchCompletedArgs* args = Get<FindMatchCompletedArgs>(self);
    return args ? args->matchStatus : 0;
}

EXPORT uint32_t FindMatchCompletedEventArgs_InitializationFailureCause(void* self)
{
    STUB_LOCK();
    FindMatchCompletedArgs* args = Get<FindMatchCompletedArgs>(self);
    return args ? args->initializationFailureCause : 0;
}

EXPORT void FindMatchCompletedEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* HostChangedEventArgs_HostMember(void* self)
{
    STUB_LOCK();
    HostChangedArgs* args = Get<HostChangedArgs>(self);
    return args && args->host ? new Handle(args->host) : nullptr;
}

EXPORT void HostChangedEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT const char16_t* JoinLobbyCompletedEventArgs_InvitedXboxUserId(void* self)
{
    STUB_LOCK();
    JoinLobbyCompletedArgs* args = Get<JoinLobbyCompletedArgs>(self);
    return args ? args->invitedXboxUserId.c_str() : nullptr;
}

EXPORT void JoinLobbyCompletedEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* MemberJoinedEventArgs_Members(void* self)
{
    STUB_LOCK();
    MembersEventArgs* args = Get<MembersEventArgs>(self);
    return args ? NewObjectList(args->members) : nullptr;
}

EXPORT void MemberJoinedEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* MemberLeftEventArgs_Members(void* self)
{
    STUB_LOCK();
    MembersEventArgs* args = Get<MembersEventArgs>(self);
    return args ? NewObjectList(args->members) : nullptr;
}

EXPORT void MemberLeftEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* MemberPropertyChangedEventArgs_Member(void* self)
{
    STUB_LOCK();
    MemberPropertyChangedArgs* args = Get<MemberPropertyChangedArgs>(self);
    return args && args->member ? new Handle(args->member) : nullptr;
}

EXPORT const char16_t* MemberPropertyChangedEventArgs_Properties(void* self)
{
    STUB_LOCK();
    MemberPropertyChangedArgs* args = Get<MemberPropertyChangedArgs>(self);
    return args ? args->propertiesJson.c_str() : nullptr;
}

EXPORT void MemberPropertyChangedEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* PerformQosMeasurementsEventArgs_AddressToDeviceTokens(void* self)
{
    STUB_LOCK();
    PerformQosArgs* args = Get<PerformQosArgs>(self);
    return args ? NewHandle(args->addressToDeviceTokens) : nullptr;
}

EXPORT uint32_t PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Length(void* self)
{
    STUB_LOCK();
    const AddressMap* map = MapOf(self);
    return map ? static_cast<uint32_t>(map->entries.size()) : 0;
}

EXPORT const char16_t* PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Lookup(void* self, const char16_t* key)
{
    STUB_LOCK();
    auto entry = Entry(self, key);
    return entry ? entry->second.c_str() : nullptr;
}

EXPORT bool PerformQosMeasurementsEventArgs_AddressToDeviceTokens_HasKey(void* self, const char16_t* key)
{
    STUB_LOCK();
    return Entry(self, key) != nullptr;
}

EXPORT void PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* PerformQosMeasurementsEventArgs_AddressToDeviceTokens_First(void* self)
{
    STUB_LOCK();
    auto map = Share<AddressMap>(self);
    if (!map)
    {
        return nullptr;
    }
    auto iterator = std::make_shared<AddressMapIterator>();
    iterator->map = map;
    return NewHandle(iterator);
}

EXPORT bool PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Iterator_HasCurrent(void* self)
{
    STUB_LOCK();
    AddressMapIterator* iterator = Get<AddressMapIterator>(self);
    return iterator && iterator->index < iterator->map->entries.size();
}

EXPORT bool PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Iterator_MoveNext(void* self)
{
    STUB_LOCK();
    AddressMapIterator* iterator = Get<AddressMapIterator>(self);
    if (!iterator || iterator->index >= iterator->map->entries.size())
    {
        return false;
    }
    return ++iterator->index < iterator->map->entries.size();
}

EXPORT void* PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Iterator_Current(void* self)
{
    STUB_LOCK();
    AddressMapIterator* iterator = Get<AddressMapIterator>(self);
    if (!iterator || iterator->index >= iterator->map->entries.size())
    {
        return nullptr;
    }
    auto pair = std::make_shared<AddressPair>();
    pair->key = iterator->map->entries[iterator->index].first;
    pair->value = iterator->map->entries[iterator->index].second;
    return NewHandle(pair);
}

EXPORT void PerformQosMeasurementsEventArgs_AddressToDeviceTokens_Iterator_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT const char16_t* PerformQosMeasurementsEventArgs_AddressToDeviceTokens_KeyValuePair_Key(void* self)
{
    STUB_LOCK();
    AddressPair* pair = Get<AddressPair>(self);
    return pair ? pair->key.c_str() : nullptr;
}

EXPORT const char16_t* PerformQosMeasurementsEventArgs_AddressToDeviceTokens_KeyValuePair_Value(void* self)
{
    STUB_LOCK();
    AddressPair* pair = Get<AddressPair>(self);
    return pair ? pair->value.c_str() : nullptr;
}

EXPORT void PerformQosMeasurementsEventArgs_AddressToDeviceTokens_KeyValuePair_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void PerformQosMeasurementsEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT const char16_t* SessionPropertyChangedEventArgs_Properties(void* self)
{
    STUB_LOCK();
    SessionPropertyChangedArgs* args = Get<SessionPropertyChangedArgs>(self);
    return args ? args->propertiesJson.c_str() : nullptr;
}

EXPORT void SessionPropertyChangedEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT uint64_t TournamentGameSessionReadyEventArgs_StartTime(void* self)
{
    STUB_LOCK();
    TournamentGameSessionReadyArgs* args = Get<TournamentGameSessionReadyArgs>(self);
    return args ? args->startTime : 0;
}

EXPORT void TournamentGameSessionReadyEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT uint32_t TournamentRegistrationStateChangedEventArgs_RegistrationState(void* self)
{
    STUB_LOCK();
    TournamentRegistrationArgs* args = Get<TournamentRegistrationArgs>(self);
    return args ? args->state : 0;
}

EXPORT uint32_t TournamentRegistrationStateChangedEventArgs_RegistrationReason(void* self)
{
    STUB_LOCK();
    TournamentRegistrationArgs* args = Get<TournamentRegistrationArgs>(self);
    return args ? args->reason : 0;
}

EXPORT void TournamentRegistrationStateChangedEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT const char16_t* UserAddedEventArgs_XboxUserId(void* self)
{
    STUB_LOCK();
    UserEventArgs* args = Get<UserEventArgs>(self);
    return args ? args->xboxUserId.c_str() : nullptr;
}

EXPORT void UserAddedEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT const char16_t* UserRemovedEventArgs_XboxUserId(void* self)
{
    STUB_LOCK();
    UserEventArgs* args = Get<UserEventArgs>(self);
    return args ? args->xboxUserId.c_str() : nullptr;
}

EXPORT void UserRemovedEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// ---- members ----

EXPORT uint32_t MultiplayerMember_MemberId(void* self)
{
    STUB_LOCK();
    ManagerMember* member = Get<ManagerMember>(self);
    return member ? member->memberId : 0;
}

EXPORT const char16_t* MultiplayerMember_TeamId(void* self)
{
    STUB_LOCK();
    ManagerMember* member = Get<ManagerMember>(self);
    return member ? member->teamId.c_str() : nullptr;
}

EXPORT const char16_t* MultiplayerMember_XboxUserId(void* self)
{
    STUB_LOCK();
    ManagerMember* member = Get<ManagerMember>(self);
    return member ? member->xboxUserId.c_str() : nullptr;
}

EXPORT const char16_t* MultiplayerMember_DebugGamertag(void* self)
{
    STUB_LOCK();
    ManagerMember* member = Get<ManagerMember>(self);
    return member ? member->gamertag.c_str() : nullptr;
}

EXPORT int32_t MultiplayerMember_IsLocal(void* self)
{
    STUB_LOCK();
    ManagerMember* member = Get<ManagerMember>(self);
    return member && member->local ? 1 : 0;
}

EXPORT int32_t MultiplayerMember_IsInLobby(void* self)
{
    STUB_LOCK();
    ManagerMember* member = Get<ManagerMember>(self);
    return member && member->inLobby ? 1 : 0;
}

EXPORT int32_t MultiplayerMember_IsInGame(void* self)
{
    STUB_LOCK();
    ManagerMember* member = Get<ManagerMember>(self);
    return member && member->inGame ? 1 : 0;
}

EXPORT uint32_t MultiplayerMember_Status(void* self)
{
    STUB_LOCK();
    ManagerMember* member = Get<ManagerMember>(self);
    return member ? member->status : MEMBER_RESERVED;
}

EXPORT const char16_t* MultiplayerMember_ConnectionAddress(void* self)
{
    STUB_LOCK();
    ManagerMember* member = Get<ManagerMember>(self);
    return member ? member->connectionAddress.c_str() : nullptr;
}

EXPORT const char16_t* MultiplayerMember_Properties(void* self)
{
    STUB_LOCK();
    ManagerMember* member = Get<ManagerMember>(self);
    return member ? member->propertiesJson.c_str() : nullptr;
}

EXPORT bool MultiplayerMember_IsMemberOnSameDevice(void* self, void* member)
{
    STUB_LOCK();
    ManagerMember* first = Get<ManagerMember>(self);
    ManagerMember* second = Get<ManagerMember>(member);
    return first && second && !first->deviceToken.empty() && first->deviceToken == second->deviceToken;
}

EXPORT void MultiplayerMember_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT uint32_t MultiplayerMemberList_Length(void* self)
{
    STUB_LOCK();
    return ObjectListLength(self);
}

EXPORT void* MultiplayerMemberList_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return ObjectListGetAt(self, idx);
}

EXPORT void MultiplayerMemberList_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}
