// Stand-in for the native Multiplayer library and the online services behind it: the parts of a
// session document (constants, properties, members, matchmaking server and the values inside
// them) and the capabilities and QoS measurements a game builds to put into one. A part handle
// shares ownership of its document, so setters through it change that document.
#include "Model.h"

#define GETTER(Export, Type, ReturnType, Expression, Default) \
    EXPORT ReturnType Export(void* self)                      \
    {                                                         \
        STUB_LOCK();                                          \
        Type* p = Get<Type>(self);                            \
        return p ? (Expression) : (Default);                  \
    }

#define DISPOSE(Export)        \
    EXPORT void Export(void* self) \
    {                          \
        STUB_LOCK();           \
        FreeHandle(self);      \
    }

#define STRING_LIST_EXPORTS(LengthExport, GetAtExport, DisposeExport) \
    EXPORT uint32_t LengthExport(void* self)                          \
    {                                                                 \
        STUB_LOCK();                                                  \
        return StringListLength(self);                                \
    }                                                                 \
    EXPORT const char16_t* GetAtExport(void* self, uint32_t idx)      \
    {                                                                 \
        STUB_LOCK();                                                  \
        return StringListGetAt(self, idx);                            \
    }                                                                 \
    DISPOSE(DisposeExport)

#define OBJECT_LIST_EXPORTS(LengthExport, GetAtExport, DisposeExport) \
    EXPORT uint32_t LengthExport(void* self)                          \
    {                                                                 \
        STUB_LOCK();                                                  \
        return ObjectListLength(self);                                \
    }                                                                 \
    EXPORT void* GetAtExport(void* self, uint32_t idx)                \
    {                                                                 \
        STUB_LOCK();                                                  \
        return ObjectListGetAt(self, idx);                            \
    }                                                                 \
    DISPOSE(DisposeExport)

// A handle to a part inside the object that self is a handle to (sharing its ownership).
template <class T> static void* SubPart(void* self, T* part)
{
    return NewPartHandle(Share<void>(self), part);
}

static void* MemberList(const std::vector<std::shared_ptr<SessionMember>>& members)
{
    return NewObjectList(std::vector<Handle>(members.begin(), members.end()));
}

// Session owner indices are numbers: a snapshot list of its own.
struct IndexList
{
    std::vector<uint32_t> items;
};

// ---- constants ----

EXPORT void MultiplayerSessionConstants_SetMaxMembersInSession(void* self, uint32_t val)
{
    STUB_LOCK();
    if (SessionConstants* constants = Get<SessionConstants>(self))
    {
        constants->maxMembersInSession = val;
    }
}

EXPORT void MultiplayerSessionConstants_SetMultiplayerSessionVisibility(void* self, uint32_t val)
{
    STUB_LOCK();
    if (SessionConstants* constants = Get<SessionConstants>(self))
    {
        constants->visibility = val;
    }
}

GETTER(MultiplayerSessionConstants_CapabilitiesConnectivity, SessionConstants, int32_t, p->capabilities.connectivity ? 1 : 0, 0)
GETTER(MultiplayerSessionConstants_CapabilitiesGameplay, SessionConstants, int32_t, p->capabilities.gameplay ? 1 : 0, 0)
GETTER(MultiplayerSessionConstants_CapabilitiesLarge, SessionConstants, int32_t, p->capabilities.large ? 1 : 0, 0)
GETTER(MultiplayerSessionConstants_CapabilitiesSuppressPresenceActivityCheck, SessionConstants, int32_t,
       p->capabilities.suppressPresenceActivityCheck ? 1 : 0, 0)
GETTER(MultiplayerSessionConstants_CapabilitiesConnectionRequiredForActiveMember, SessionConstants, int32_t,
       p->capabilities.connectionRequiredForActiveMembers ? 1 : 0, 0)
GETTER(MultiplayerSessionConstants_CapabilitiesCrossplay, SessionConstants, int32_t, p->capabilities.crossplay ? 1 : 0, 0)
GETTER(MultiplayerSessionConstants_CapabilitiesUserAuthorizationStyle, SessionConstants, int32_t,
       p->capabilities.userAuthorizationStyle ? 1 : 0, 0)
GETTER(MultiplayerSessionConstants_CustomConstantsJson, SessionConstants, const char16_t*, p->customConstantsJson.c_str(), nullptr)
GETTER(MultiplayerSessionConstants_EnableMetricsBandwidthDown, SessionConstants, int32_t, p->enableMetricsBandwidthDown ? 1 : 0, 0)
GETTER(MultiplayerSessionConstants_EnableMetricsBandwidthUp, SessionConstants, int32_t, p->enableMetricsBandwidthUp ? 1 : 0, 0)
GETTER(MultiplayerSessionConstants_EnableMetricsCustom, SessionConstants, int32_t, p->enableMetricsCustom ? 1 : 0, 0)
GETTER(MultiplayerSessionConstants_EnableMetricsLatency, SessionConstants, int32_t, p->enableMetricsLatency ? 1 : 0, 0)
GETTER(MultiplayerSessionConstants_InitiatorXboxUserIds, SessionConstants, void*, NewStringList(p->initiatorXboxUserIds), nullptr)
GETTER(MultiplayerSessionConstants_ManagedInitialization, SessionConstants, void*, SubPart(self, &p->managedInitialization), nullptr)
GETTER(MultiplayerSessionConstants_MaxMembersInSession, SessionConstants, uint32_t, p->maxMembersInSession, 0)
GETTER(MultiplayerSessionConstants_MeasurementServerAddressesJson, SessionConstants, const char16_t*,
       p->measurementServerAddressesJson.c_str(), nullptr)
GETTER(MultiplayerSessionConstants_MemberInactiveTimeout, SessionConstants, int64_t, p->memberInactiveTimeout, 0)
GETTER(MultiplayerSessionConstants_MemberReadyTimeout, SessionConstants, int64_t, p->memberReadyTimeout, 0)
GETTER(MultiplayerSessionConstants_MemberReservationTimeout, SessionConstants, int64_t, p->memberReservationTimeout, 0)
GETTER(MultiplayerSessionConstants_SessionEmptyTimeout, SessionConstants, int64_t, p->sessionEmptyTimeout, 0)
GETTER(MultiplayerSessionConstants_MultiplayerSessionVisibility, SessionConstants, uint32_t, p->visibility, VISIBILITY_UNKNOWN)
GETTER(MultiplayerSessionConstants_PeerToHostRequirements, SessionConstants, void*, SubPart(self, &p->peerToHostRequirements), nullptr)
GETTER(MultiplayerSessionConstants_PeerToPeerRequirements, SessionConstants, void*, SubPart(self, &p->peerToPeerRequirements), nullptr)
STRING_LIST_EXPORTS(MultiplayerSessionConstants_InitiatorXboxUserIds_Length, MultiplayerSessionConstants_InitiatorXboxUserIds_GetAt,
                    MultiplayerSessionConstants_InitiatorXboxUserIds_Dispose)
DISPOSE(MultiplayerSessionConstants_Dispose)

// ---- properties ----

EXPORT void MultiplayerSessionProperties_SetJoinRestriction(void* self, uint32_t val)
{
    STUB_LOCK();
    SessionProperties* properties = Get<SessionProperties>(self);
    if (properties && val <= RESTRICTION_FOLLOWED)
    {
        properties->joinRestriction = val;
    }
}

EXPORT void MultiplayerSessionProperties_SetReadRestriction(void* self, uint32_t val)
{
    STUB_LOCK();
    SessionProperties* properties = Get<SessionProperties>(self);
    if (properties && val <= RESTRICTION_FOLLOWED)
    {
        properties->readRestriction = val;
    }
}

EXPORT void MultiplayerSessionProperties_SetKeywords(void* self, const char16_t** data, uint32_t size)
{
    STUB_LOCK();
    if (SessionProperties* properties = Get<SessionProperties>(self))
    {
        properties->keywords = ToStrings(data, size);
    }
}

// The managed side passes one member and a count: the turn collection becomes a snapshot of that
// member, or empty for a zero member or count.
EXPORT void MultiplayerSessionProperties_SetTurnCollection(void* self, void* val, uint32_t size)
{
    STUB_LOCK();
    SessionProperties* properties = Get<SessionProperties>(self);
    if (!properties)
    {
        return;
    }
    properties->turnCollection.clear();
    if (SessionMember* member = Get<SessionMember>(val))
    {
        if (size > 0)
        {
            auto copy = std::make_shared<SessionMember>(*member);
            copy->membersInGroup.clear();
            properties->turnCollection.push_back(copy);
        }
    }
}

GETTER(MultiplayerSessionProperties_Closed, SessionProperties, int32_t, p->closed ? 1 : 0, 0)
GETTER(MultiplayerSessionProperties_HostDeviceToken, SessionProperties, const char16_t*, p->hostDeviceToken.c_str(), nullptr)
GETTER(MultiplayerSessionProperties_JoinRestriction, SessionProperties, uint32_t, p->joinRestriction, RESTRICTION_UNKNOWN)
GETTER(MultiplayerSessionProperties_ReadRestriction, SessionProperties, uint32_t, p->readRestriction, RESTRICTION_UNKNOWN)
GETTER(MultiplayerSessionProperties_Keywords, SessionProperties, void*, NewStringList(p->keywords), nullptr)
GETTER(MultiplayerSessionProperties_MatchmakingServerConnectionString, SessionProperties, const char16_t*,
       p->matchmakingServerConnectionString.c_str(), nullptr)
GETTER(MultiplayerSessionProperties_MatchmakingTargetSessionConstantsJson, SessionProperties, const char16_t*,
       p->matchmakingTargetSessionConstantsJson.c_str(), nullptr)
GETTER(MultiplayerSessionProperties_ServerConnectionStringCandidates, SessionProperties, void*,
       NewStringList(p->serverConnectionStringCandidates), nullptr)
GETTER(MultiplayerSessionProperties_SessionCustomPropertiesJson, SessionProperties, const char16_t*,
       p->sessionCustomPropertiesJson.c_str(), nullptr)
GETTER(MultiplayerSessionProperties_TurnCollection, SessionProperties, void*, MemberList(p->turnCollection), nullptr)
GETTER(MultiplayerSessionProperties_MatchmakingEstimatedWaitTime, SessionProperties, int64_t, p->matchmakingEstimatedWaitTime, 0)
GETTER(MultiplayerSessionProperties_MatchmakingStatus, SessionProperties, uint32_t, p->matchmakingStatus, MATCHMAKING_UNKNOWN)
GETTER(MultiplayerSessionProperties_MatchmakingStatusDetails, SessionProperties, const char16_t*, p->matchmakingStatusDetails.c_str(), nullptr)
GETTER(MultiplayerSessionProperties_MatchmakingTargetSessionReference, SessionProperties, void*,
       NewHandle(p->matchmakingTargetSessionReference), nullptr)

EXPORT void* MultiplayerSessionProperties_SessionOwnerIndices(void* self)
{
    STUB_LOCK();
    SessionProperties* properties = Get<SessionProperties>(self);
    if (!properties)
    {
        return nullptr;
    }
    auto list = std::make_shared<IndexList>();
    list->items = properties->sessionOwnerIndices;
    return NewHandle(list);
}

GETTER(MultiplayerSessionProperties_SessionOwnerIndices_Length, IndexList, uint32_t, static_cast<uint32_t>(p->items.size()), 0)

EXPORT uint32_t MultiplayerSessionProperties_SessionOwnerIndices_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    IndexList* list = Get<IndexList>(self);
    return list && idx < list->items.size() ? list->items[idx] : 0;
}

DISPOSE(MultiplayerSessionProperties_SessionOwnerIndices_Dispose)
STRING_LIST_EXPORTS(MultiplayerSessionProperties_Keywords_Length, MultiplayerSessionProperties_Keywords_GetAt,
                    MultiplayerSessionProperties_Keywords_Dispose)
STRING_LIST_EXPORTS(MultiplayerSessionProperties_ServerConnectionStringCandidates_Length,
                    MultiplayerSessionProperties_ServerConnectionStringCandidates_GetAt,
                    MultiplayerSessionProperties_ServerConnectionStringCandidates_Dispose)
OBJECT_LIST_EXPORTS(MultiplayerSessionProperties_TurnCollection_Length, MultiplayerSessionProperties_TurnCollection_GetAt,
                    MultiplayerSessionProperties_TurnCollection_Dispose)
DISPOSE(MultiplayerSessionProperties_Dispose)

// ---- members ----

EXPORT void MultiplayerSessionMember_SetEncounters(void* self, const char16_t** data, uint32_t size)
{
    STUB_LOCK();
    if (SessionMember* member = Get<SessionMember>(self))
    {
        member->encounters = ToStrings(data, size);
    }
}

EXPORT void MultiplayerSessionMember_SetGroups(void* self, const char16_t** data, uint32_t size)
{
    STUB_LOCK();
    if (SessionMember* member = Get<SessionMember>(self))
    {
        member->groups = ToStrings(data, size);
    }
}

GETTER(MultiplayerSessionMember_ActiveTitleId, SessionMember, uint32_t, p->activeTitleId, 0)
GETTER(MultiplayerSessionMember_DeviceToken, SessionMember, const char16_t*, p->deviceToken.c_str(), nullptr)
GETTER(MultiplayerSessionMember_Encounters, SessionMember, void*, NewStringList(p->encounters), nullptr)
GETTER(MultiplayerSessionMember_Gamertag, SessionMember, const char16_t*, p->gamertag.c_str(), nullptr)
GETTER(MultiplayerSessionMember_Groups, SessionMember, void*, NewStringList(p->groups), nullptr)
GETTER(MultiplayerSessionMember_InitializationEpisode, SessionMember, uint32_t, p->initializationEpisode, 0)
GETTER(MultiplayerSessionMember_InitializationFailureCause, SessionMember, uint32_t, p->initializationFailureCause, 0)
GETTER(MultiplayerSessionMember_InitializeRequested, SessionMember, int32_t, p->initializeRequested ? 1 : 0, 0)
GETTER(MultiplayerSessionMember_IsCurrentUser, SessionMember, int32_t, p->isCurrentUser ? 1 : 0, 0)
GETTER(MultiplayerSessionMember_IsTurnAvailable, SessionMember, int32_t, p->isTurnAvailable ? 1 : 0, 0)
GETTER(MultiplayerSessionMember_JoinTime, SessionMember, uint64_t, p->joinTime, 0)
GETTER(MultiplayerSessionMember_MatchmakingResultServerMeasurementsJson, SessionMember, const char16_t*,
       p->matchmakingResultServerMeasurementsJson.c_str(), nullptr)
GETTER(MultiplayerSessionMember_MemberCustomConstantsJson, SessionMember, const char16_t*, p->memberCustomConstantsJson.c_str(), nullptr)
GETTER(MultiplayerSessionMember_MemberCustomPropertiesJson, SessionMember, const char16_t*, p->memberCustomPropertiesJson.c_str(), nullptr)
GETTER(MultiplayerSessionMember_MemberId, SessionMember, uint32_t, p->memberId, 0)
GETTER(MultiplayerSessionMember_MemberServerMeasurementsJson, SessionMember, const char16_t*,
       p->memberServerMeasurementsJson.c_str(), nullptr)
GETTER(MultiplayerSessionMember_MembersInGroup, SessionMember, void*, MemberList(p->membersInGroup), nullptr)
GETTER(MultiplayerSessionMember_Nat, SessionMember, uint32_t, p->nat, 0)
GETTER(MultiplayerSessionMember_SecureDeviceAddressBase64, SessionMember, const char16_t*, p->secureDeviceAddressBase64.c_str(), nullptr)
GETTER(MultiplayerSessionMember_Status, SessionMember, uint32_t, p->status, MEMBER_RESERVED)
GETTER(MultiplayerSessionMember_XboxUserId, SessionMember, const char16_t*, p->xboxUserId.c_str(), nullptr)
STRING_LIST_EXPORTS(MultiplayerSessionMember_Encounters_Length, MultiplayerSessionMember_Encounters_GetAt,
                    MultiplayerSessionMember_Encounters_Dispose)
STRING_LIST_EXPORTS(MultiplayerSessionMember_Groups_Length, MultiplayerSessionMember_Groups_GetAt, MultiplayerSessionMember_Groups_Dispose)
OBJECT_LIST_EXPORTS(MultiplayerSessionMember_MembersInGroup_Length, MultiplayerSessionMember_MembersInGroup_GetAt,
                    MultiplayerSessionMember_MembersInGroup_Dispose)
DISPOSE(MultiplayerSessionMember_Dispose)

// ---- capabilities ----

EXPORT void* MultiplayerSessionCapabilities_Create()
{
    STUB_LOCK();
    return NewHandle(std::make_shared<SessionCapabilities>());
}

#define CAPABILITY_SETTER(Export, Type, Field)       \
    EXPORT void Export(void* self, Type val)         \
    {                                                \
        STUB_LOCK();                                 \
        if (SessionCapabilities* p = Get<SessionCapabilities>(self)) \
        {                                            \
            p->Field = val;                          \
        }                                            \
    }

CAPABILITY_SETTER(MultiplayerSessionCapabilities_SetConnectivity, bool, connectivity)
CAPABILITY_SETTER(MultiplayerSessionCapabilities_SetGameplay, bool, gameplay)
CAPABILITY_SETTER(MultiplayerSessionCapabilities_SetLarge, bool, large)
CAPABILITY_SETTER(MultiplayerSessionCapabilities_SetSuppressPresenceActivityCheck, bool, suppressPresenceActivityCheck)
CAPABILITY_SETTER(MultiplayerSessionCapabilities_SetConnectionRequiredForActiveMembers, int32_t, connectionRequiredForActiveMembers)
CAPABILITY_SETTER(MultiplayerSessionCapabilities_SetUserAuthorizationStyle, int32_t, userAuthorizationStyle)
CAPABILITY_SETTER(MultiplayerSessionCapabilities_SetCrossplay, int32_t, crossplay)
GETTER(MultiplayerSessionCapabilities_Connectivity, SessionCapabilities, int32_t, p->connectivity ? 1 : 0, 0)
GETTER(MultiplayerSessionCapabilities_Gameplay, SessionCapabilities, int32_t, p->gameplay ? 1 : 0, 0)
GETTER(MultiplayerSessionCapabilities_Large, SessionCapabilities, int32_t, p->large ? 1 : 0, 0)
GETTER(MultiplayerSessionCapabilities_SuppressPresenceActivityCheck, SessionCapabilities, int32_t, p->suppressPresenceActivityCheck ? 1 : 0, 0)
GETTER(MultiplayerSessionCapabilities_ConnectionRequiredForActiveMembers, SessionCapabilities, int32_t, p->connectionRequiredForActiveMembers, 0)
GETTER(MultiplayerSessionCapabilities_UserAuthorizationStyle, SessionCapabilities, int32_t, p->userAuthorizationStyle, 0)
GETTER(MultiplayerSessionCapabilities_Crossplay, SessionCapabilities, int32_t, p->crossplay, 0)
DISPOSE(MultiplayerSessionCapabilities_Dispose)

// ---- managed initialization, peer requirements, matchmaking server ----

GETTER(MultiplayerManagedInitialization_AutoEvaluate, ManagedInitialization, int32_t, p->autoEvaluate ? 1 : 0, 0)
GETTER(MultiplayerManagedInitialization_EvaluationTimeout, ManagedInitialization, int64_t, p->evaluationTimeout, 0)
GETTER(MultiplayerManagedInitialization_JoinTimeout, ManagedInitialization, int64_t, p->joinTimeout, 0)
GETTER(MultiplayerManagedInitialization_ManagedInitializationSet, ManagedInitialization, int32_t, p->managedInitializationSet ? 1 : 0, 0)
GETTER(MultiplayerManagedInitialization_MeasurementTimeout, ManagedInitialization, int64_t, p->measurementTimeout, 0)
GETTER(MultiplayerManagedInitialization_MembersNeededToStart, ManagedInitialization, uint32_t, p->membersNeededToStart, 0)
DISPOSE(MultiplayerManagedInitialization_Dispose)

GETTER(MultiplayerPeerToPeerRequirements_BandwidthMinimumInKilobitsPerSecond, PeerToPeerRequirements, uint64_t,
       p->bandwidthMinimumInKilobitsPerSecond, 0)
GETTER(MultiplayerPeerToPeerRequirements_LatencyMaximum, PeerToPeerRequirements, int64_t, p->latencyMaximum, 0)
DISPOSE(MultiplayerPeerToPeerRequirements_Dispose)

GETTER(MultiplayerPeerToHostRequirements_BandwidthDownMinimumInKilobitsPerSecond, PeerToHostRequirements, uint64_t,
       p->bandwidthDownMinimumInKilobitsPerSecond, 0)
GETTER(MultiplayerPeerToHostRequirements_BandwidthUpMinimumInKilobitsPerSecond, PeerToHostRequirements, uint64_t,
       p->bandwidthUpMinimumInKilobitsPerSecond, 0)
GETTER(MultiplayerPeerToHostRequirements_HostSelectionMetric, PeerToHostRequirements, uint32_t, p->hostSelectionMetric, 0)
GETTER(MultiplayerPeerToHostRequirements_LatencyMaximum, PeerToHostRequirements, int64_t, p->latencyMaximum, 0)
DISPOSE(MultiplayerPeerToHostRequirements_Dispose)

GETTER(MultiplayerSessionMatchmakingServer_Status, SessionMatchmakingServer, uint32_t, p->status, MATCHMAKING_UNKNOWN)
GETTER(MultiplayerSessionMatchmakingServer_StatusDetails, SessionMatchmakingServer, const char16_t*, p->statusDetails.c_str(), nullptr)
GETTER(MultiplayerSessionMatchmakingServer_TargetSessionRef, SessionMatchmakingServer, void*, NewHandle(p->targetSessionRef), nullptr)
GETTER(MultiplayerSessionMatchmakingServer_TypicalWait, SessionMatchmakingServer, int64_t, p->typicalWait, 0)
DISPOSE(MultiplayerSessionMatchmakingServer_Dispose)

// ---- QoS measurements a game reports for its member ----

EXPORT void* MultiplayerQualityOfServiceMeasurements_Create(const char16_t* memberDeviceToken, int64_t latency,
                                                            uint64_t bandwidthDownInKilobitsPerSecond,
                                                            uint64_t bandwidthUpInKilobitsPerSecond, const char16_t* customJson)
{
    STUB_LOCK();
    if (W(memberDeviceToken).empty())
    {
        return nullptr;
    }
    auto measurements = std::make_shared<QualityOfServiceMeasurements>();
    measurements->memberDeviceToken = W(memberDeviceToken);
    measurements->latency = latency;
    measurements->bandwidthDownInKilobitsPerSecond = bandwidthDownInKilobitsPerSecond;
    measurements->bandwidthUpInKilobitsPerSecond = bandwidthUpInKilobitsPerSecond;
    measurements->customJson = W(customJson);
    return NewHandle(measurements);
}

GETTER(MultiplayerQualityOfServiceMeasurements_BandwidthDownInKilobitsPerSecond, QualityOfServiceMeasurements, uint64_t,
       p->bandwidthDownInKilobitsPerSecond, 0)
GETTER(MultiplayerQualityOfServiceMeasurements_BandwidthUpInKilobitsPerSecond, QualityOfServiceMeasurements, uint64_t,
       p->bandwidthUpInKilobitsPerSecond, 0)
GETTER(MultiplayerQualityOfServiceMeasurements_CustomJson, QualityOfServiceMeasurements, const char16_t*, p->customJson.c_str(), nullptr)
GETTER(MultiplayerQualityOfServiceMeasurements_Latency, QualityOfServiceMeasurements, int64_t, p->latency, 0)
GETTER(MultiplayerQualityOfServiceMeasurements_MemberDeviceToken, QualityOfServiceMeasurements, const char16_t*,
       p->memberDeviceToken.c_str(), nullptr)
DISPOSE(MultiplayerQualityOfServiceMeasurements_Dispose)
