// Stand-in for the native Multiplayer library and the online services behind it: the session
// document a game builds and writes (MultiplayerSession_*), and the Model.h functions on it.
#include "Model.h"

#include <algorithm>
#include <nlohmann/json.hpp>
#include <tuple>

using nlohmann::json;

// ---- Model.h functions ----

static std::shared_ptr<SessionMember> CopyMember(const SessionMember& member, const ustring& viewerXboxUserId)
{
    auto copy = std::make_shared<SessionMember>(member);
    copy->isCurrentUser = member.xboxUserId == viewerXboxUserId;
    for (auto& inGroup : copy->membersInGroup)
    {
        inGroup = CopyMember(*inGroup, viewerXboxUserId);
    }
    return copy;
}

static std::shared_ptr<SessionReference> CopyReference(const std::shared_ptr<SessionReference>& reference)
{
    return reference ? std::make_shared<SessionReference>(*reference) : nullptr;
}

static std::shared_ptr<Session> CopyDocument(const Session& session, int32_t viewerUserId)
{
    auto copy = std::make_shared<Session>(session);
    ustring viewer = XboxUserIdOf(viewerUserId);
    copy->userId = viewerUserId;
    copy->base = nullptr;
    for (auto& member : copy->members)
    {
        member = CopyMember(*member, viewer);
    }
    for (auto& member : copy->properties.turnCollection)
    {
        member = CopyMember(*member, viewer);
    }
    copy->properties.matchmakingTargetSessionReference = CopyReference(session.properties.matchmakingTargetSessionReference);
    copy->matchmakingServer.targetSessionRef = CopyReference(session.matchmakingServer.targetSessionRef);
    return copy;
}

std::shared_ptr<Session> CopySession(const Session& session, int32_t viewerUserId)
{
    auto copy = CopyDocument(session, viewerUserId);
    copy->base = CopyDocument(session, viewerUserId);
    return copy;
}

std::shared_ptr<SessionMember> FindMember(const Session& session, const ustring& xboxUserId)
{
    for (auto& member : session.members)
    {
        if (member->xboxUserId == xboxUserId)
        {
            return member;
        }
    }
    return nullptr;
}

std::shared_ptr<SessionMember> AddMember(Session& session, const ustring& xboxUserId, uint32_t status)
{
    auto member = std::make_shared<SessionMember>();
    member->memberId = session.nextMemberId++;
    member->xboxUserId = xboxUserId;
    int32_t userId = 0;
    if (UserIdOfXboxUserId(xboxUserId, userId))
    {
        member->gamertag = GamertagOf(userId);
    }
    member->deviceToken = LocalDeviceToken();
    member->status = status;
    member->isCurrentUser = xboxUserId == XboxUserIdOf(session.userId);
    member->joinTime = NowFileTime();
    session.members.push_back(member);
    return member;
}

// Two JSON texts are the same when they parse to the same value (or, unparsed, are the same text).
static bool SameJson(const ustring& a, const ustring& b)
{
    json left = json::parse(ToUtf8(a), nullptr, false);
    json right = json::parse(ToUtf8(b), nullptr, false);
    if (left.is_discarded() || right.is_discarded())
    {
        return a == b;
    }
    return left == right;
}

uint32_t CompareSessions(const Session& current, const Session& other)
{
    uint32_t changes = CHANGE_NONE;
    if (current.members.size() != other.members.size())
    {
        changes |= CHANGE_MEMBER_LIST;
    }
    for (auto& member : current.members)
    {
        auto match = FindMember(other, member->xboxUserId);
        if (!match)
        {
            changes |= CHANGE_MEMBER_LIST;
            continue;
        }
        if (match->status != member->status)
        {
            changes |= CHANGE_MEMBER_STATUS;
        }
        if (!SameJson(match->memberCustomPropertiesJson, member->memberCustomPropertiesJson))
        {
            changes |= CHANGE_MEMBER_CUSTOM_PROPERTY;
        }
    }
    if (!SameJson(current.properties.sessionCustomPropertiesJson, other.properties.sessionCustomPropertiesJson))
    {
        changes |= CHANGE_CUSTOM_PROPERTY;
    }
    if (current.properties.hostDeviceToken != other.properties.hostDeviceToken)
    {
        changes |= CHANGE_HOST_DEVICE_TOKEN;
    }
    if (current.properties.joinRestriction != other.properties.joinRestriction || current.properties.closed != other.properties.closed)
    {
        changes |= CHANGE_JOINABILITY;
    }
    if (current.properties.matchmakingStatus != other.properties.matchmakingStatus ||
        current.matchmakingServer.status != other.matchmakingServer.status)
    {
        changes |= CHANGE_MATCHMAKING_STATUS;
    }
    if (current.initializationStage != other.initializationStage || current.initializingEpisode != other.initializingEpisode ||
        current.initializationSucceeded != other.initializationSucceeded)
    {
        changes |= CHANGE_INITIALIZATION_STATE;
    }
    return changes;
}

static bool operator==(const QualityOfServiceMeasurements& a, const QualityOfServiceMeasurements& b)
{
    return std::tie(a.memberDeviceToken, a.latency, a.bandwidthDownInKilobitsPerSecond, a.bandwidthUpInKilobitsPerSecond, a.customJson) ==
           std::tie(b.memberDeviceToken, b.latency, b.bandwidthDownInKilobitsPerSecond, b.bandwidthUpInKilobitsPerSecond, b.customJson);
}

static bool SameMembers(const std::vector<std::shared_ptr<SessionMember>>& a, const std::vector<std::shared_ptr<SessionMember>>& b);

static bool SameMember(const SessionMember& a, const SessionMember& b)
{
    auto values = [](const SessionMember& m)
    {
        return std::tie(m.memberId, m.xboxUserId, m.gamertag, m.deviceToken, m.status, m.initializeRequested, m.memberCustomConstantsJson,
                        m.memberCustomPropertiesJson, m.secureDeviceAddressBase64, m.memberServerMeasurementsJson,
                        m.matchmakingResultServerMeasurementsJson, m.groups, m.encounters, m.qualityOfServiceMeasurements, m.joinTime,
                        m.activeTitleId, m.nat, m.initializationEpisode, m.initializationFailureCause, m.isTurnAvailable);
    };
    return values(a) == values(b) && SameMembers(a.membersInGroup, b.membersInGroup);
}

static bool SameMembers(const std::vector<std::shared_ptr<SessionMember>>& a, const std::vector<std::shared_ptr<SessionMember>>& b)
{
    return std::equal(a.begin(), a.end(), b.begin(), b.end(),
                      [](const std::shared_ptr<SessionMember>& x, const std::shared_ptr<SessionMember>& y) { return SameMember(*x, *y); });
}

static json JsonObject(const ustring& text)
{
    json value = json::parse(ToUtf8(text), nullptr, false);
    return value.is_object() ? value : json::object();
}

void ApplyDocument(Session& stored, const Session& document)
{
    static const Session created;
    const Session& base = document.base ? *document.base : created;
    for (auto& member : document.members)
    {
        auto before = FindMember(base, member->xboxUserId);
        if (before && SameMember(*before, *member))
        {
            continue;
        }
        auto copy = CopyMember(*member, XboxUserIdOf(stored.userId));
        if (auto current = FindMember(stored, member->xboxUserId))
        {
            copy->memberId = current->memberId;
            *current = *copy;
        }
        else
        {
            copy->memberId = stored.nextMemberId++;
            stored.members.push_back(copy);
        }
    }
    for (auto& member : base.members)
    {
        if (!FindMember(document, member->xboxUserId))
        {
            stored.members.erase(std::remove_if(stored.members.begin(), stored.members.end(),
                                                [&](const std::shared_ptr<SessionMember>& m) { return m->xboxUserId == member->xboxUserId; }),
                                 stored.members.end());
        }
    }

    json before = JsonObject(base.properties.sessionCustomPropertiesJson);
    json after = JsonObject(document.properties.sessionCustomPropertiesJson);
    json properties = JsonObject(stored.properties.sessionCustomPropertiesJson);
    for (auto& item : after.items())
    {
        auto found = before.find(item.key());
        if (found == before.end() || *found != item.value())
        {
            properties[item.key()] = item.value();
        }
    }
    for (auto& item : before.items())
    {
        if (!after.contains(item.key()))
        {
            properties.erase(item.key());
        }
    }
    stored.properties.sessionCustomPropertiesJson = FromUtf8(properties.dump());

#define APPLY_IF_SET(field)                 \
    if (!(document.field == base.field))    \
    {                                       \
        stored.field = document.field;      \
    }
    APPLY_IF_SET(properties.keywords)
    APPLY_IF_SET(properties.joinRestriction)
    APPLY_IF_SET(properties.readRestriction)
    APPLY_IF_SET(properties.closed)
    APPLY_IF_SET(properties.hostDeviceToken)
    APPLY_IF_SET(properties.matchmakingServerConnectionString)
    APPLY_IF_SET(properties.matchmakingTargetSessionConstantsJson)
    APPLY_IF_SET(properties.serverConnectionStringCandidates)
    APPLY_IF_SET(properties.matchmakingStatus)
    APPLY_IF_SET(properties.matchmakingStatusDetails)
    APPLY_IF_SET(properties.matchmakingEstimatedWaitTime)
    APPLY_IF_SET(properties.matchmakingResubmit)
    APPLY_IF_SET(serversJson)
    APPLY_IF_SET(initializationSucceeded)
    APPLY_IF_SET(subscribedChangeTypes)
#undef APPLY_IF_SET
    if (!SameMembers(document.properties.turnCollection, base.properties.turnCollection))
    {
        stored.properties.turnCollection.clear();
        for (auto& member : document.properties.turnCollection)
        {
            stored.properties.turnCollection.push_back(CopyMember(*member, XboxUserIdOf(stored.userId)));
        }
    }
    auto target = [](const Session& session)
    {
        auto& reference = session.properties.matchmakingTargetSessionReference;
        return reference ? ReferenceKey(*reference) : ustring();
    };
    if (target(document) != target(base))
    {
        stored.properties.matchmakingTargetSessionReference = CopyReference(document.properties.matchmakingTargetSessionReference);
    }
}

// ---- helpers ----

// Sets name in a JSON object text to a JSON value; false (text unchanged) for an empty name or a
// value that does not parse.
static bool SetJsonProperty(ustring& objectJson, const char16_t* name, const char16_t* valueJson)
{
    ustring key = W(name);
    if (key.empty() || !valueJson)
    {
        return false;
    }
    try
    {
        json value = json::parse(ToUtf8(valueJson), nullptr, false);
        if (value.is_discarded())
        {
            return false;
        }
        json object = JsonObject(objectJson);
        object[ToUtf8(key)] = value;
        objectJson = FromUtf8(object.dump());
        return true;
    }
    catch (const json::exception&)
    {
        return false;
    }
}

static void DeleteJsonProperty(ustring& objectJson, const char16_t* name)
{
    ustring key = W(name);
    json object = json::parse(ToUtf8(objectJson), nullptr, false);
    if (key.empty() || !object.is_object() || object.erase(ToUtf8(key)) == 0)
    {
        return;
    }
    objectJson = FromUtf8(object.dump());
}

static std::shared_ptr<SessionMember> CurrentMember(Session* session)
{
    return session ? FindMember(*session, XboxUserIdOf(session->userId)) : nullptr;
}

static void* NewSession(int32_t userId, void* multiplayerSessionReference)
{
    SessionReference* reference = Get<SessionReference>(multiplayerSessionReference);
    if (!reference)
    {
        return nullptr;
    }
    auto session = std::make_shared<Session>();
    session->userId = userId;
    session->reference = *reference;
    session->multiplayerCorrelationId = NewId();
    session->startTime = NowFileTime();
    return NewHandle(session);
}

static void* JoinSession(void* self, const char16_t* memberCustomConstantsJson, bool initializeRequested, bool active)
{
    Session* session = Get<Session>(self);
    if (!session)
    {
        return nullptr;
    }
    uint32_t status = active ? MEMBER_ACTIVE : MEMBER_INACTIVE;
    auto member = CurrentMember(session);
    if (!member)
    {
        member = AddMember(*session, XboxUserIdOf(session->userId), status);
    }
    member->status = status;
    member->memberCustomConstantsJson = W(memberCustomConstantsJson);
    member->initializeRequested = initializeRequested;
    return NewHandle(member);
}

static void Reserve(void* self, const char16_t* xboxUserId, const char16_t* memberCustomConstantsJson, bool initializeRequested)
{
    Session* session = Get<Session>(self);
    ustring id = W(xboxUserId);
    if (!session || id.empty() || FindMember(*session, id))
    {
        return;
    }
    auto member = AddMember(*session, id, MEMBER_RESERVED);
    member->memberCustomConstantsJson = W(memberCustomConstantsJson);
    member->initializeRequested = initializeRequested;
}

// ---- creating and joining ----

EXPORT void* MultiplayerSession_Create(int32_t userId, void* multiplayerSessionReference)
{
    STUB_LOCK();
    return NewSession(userId, multiplayerSessionReference);
}

EXPORT void* MultiplayerSession_CreateAs(int32_t userId, void* multiplayerSessionReference, uint32_t maxMembersInSession,
                                         bool clientMatchmakingCapable, uint32_t multiplayerSessionVisibility,
                                         const char16_t** initiatorXboxUserIds, uint32_t initiatorSize,
                                         const char16_t* sessionCustomConstantsJson)
{
    STUB_LOCK();
    (void)clientMatchmakingCapable; // nothing reads it back
    void* handle = NewSession(userId, multiplayerSessionReference);
    if (Session* session = Get<Session>(handle))
    {
        session->constants.maxMembersInSession = maxMembersInSession;
        session->constants.visibility = multiplayerSessionVisibility;
        session->constants.initiatorXboxUserIds = ToStrings(initiatorXboxUserIds, initiatorSize);
        session->constants.customConstantsJson = W(sessionCustomConstantsJson);
    }
    return handle;
}

EXPORT void MultiplayerSession_AddMemberReservation(void* self, const char16_t* xboxUserId, const char16_t* memberCustomConstantsJson)
{
    STUB_LOCK();
    Reserve(self, xboxUserId, memberCustomConstantsJson, false);
}

EXPORT void MultiplayerSession_AddMemberReservationEx(void* self, const char16_t* xboxUserId, const char16_t* memberCustomConstantsJson,
                                                      bool initializeRequested)
{
    STUB_LOCK();
    Reserve(self, xboxUserId, memberCustomConstantsJson, initializeRequested);
}

EXPORT void* MultiplayerSession_Join(void* self, const char16_t* memberCustomConstantsJson)
{
    STUB_LOCK();
    return JoinSession(self, memberCustomConstantsJson, false, true);
}

EXPORT void* MultiplayerSession_JoinEx(void* self, const char16_t* memberCustomConstantsJson, bool initializeRequested,
                                       bool joinWithActiveStatus)
{
    STUB_LOCK();
    return JoinSession(self, memberCustomConstantsJson, initializeRequested, joinWithActiveStatus);
}

EXPORT void MultiplayerSession_Leave(void* self)
{
    STUB_LOCK();
    Session* session = Get<Session>(self);
    auto member = CurrentMember(session);
    if (member)
    {
        session->members.erase(std::find(session->members.begin(), session->members.end(), member));
    }
}

// ---- the current user's member ----

EXPORT void MultiplayerSession_SetCurrentUserMemberCustomPropertyJson(void* self, const char16_t* name, const char16_t* valueJson)
{
    STUB_LOCK();
    if (auto member = CurrentMember(Get<Session>(self)))
    {
        SetJsonProperty(member->memberCustomPropertiesJson, name, valueJson);
    }
}

EXPORT void MultiplayerSession_DeleteCurrentUserMemberCustomPropertyJson(void* self, const char16_t* name)
{
    STUB_LOCK();
    if (auto member = CurrentMember(Get<Session>(self)))
    {
        DeleteJsonProperty(member->memberCustomPropertiesJson, name);
    }
}

// membersInGroup is a member list (e.g. what MultiplayerSession_Members returned); a snapshot is kept.
EXPORT void MultiplayerSession_SetCurrentUserMembersInGroup(void* self, void* membersInGroup)
{
    STUB_LOCK();
    auto member = CurrentMember(Get<Session>(self));
    ObjectList* list = Get<ObjectList>(membersInGroup);
    if (!member || !list)
    {
        return;
    }
    std::vector<std::shared_ptr<SessionMember>> group;
    for (auto& item : list->items)
    {
        if (item)
        {
            auto copy = std::make_shared<SessionMember>(*std::static_pointer_cast<SessionMember>(item));
            copy->membersInGroup.clear();
            group.push_back(copy);
        }
    }
    member->membersInGroup = group;
}

EXPORT void MultiplayerSession_SetCurrentUserQualityOfServiceServerMeasurementsJson(void* self, const char16_t* serverMeasurementsJson)
{
    STUB_LOCK();
    if (auto member = CurrentMember(Get<Session>(self)))
    {
        member->memberServerMeasurementsJson = W(serverMeasurementsJson);
    }
}

EXPORT void MultiplayerSession_SetCurrentUserSecureDeviceAddressBase64(void* self, const char16_t* value)
{
    STUB_LOCK();
    if (auto member = CurrentMember(Get<Session>(self)))
    {
        member->secureDeviceAddressBase64 = W(value);
    }
}

EXPORT void MultiplayerSession_SetCurrentUserStatus(void* self, uint32_t status)
{
    STUB_LOCK();
    auto member = CurrentMember(Get<Session>(self));
    if (member && status <= MEMBER_ACTIVE)
    {
        member->status = status;
    }
}

EXPORT void MultiplayerSession_SetCurrentUserQualityOfServiceMeasurements(void* self, void** measurements, int32_t numMeasurements)
{
    STUB_LOCK();
    auto member = CurrentMember(Get<Session>(self));
    if (!member || (numMeasurements > 0 && !measurements))
    {
        return;
    }
    member->qualityOfServiceMeasurements.clear();
    for (int32_t i = 0; i < numMeasurements; ++i)
    {
        if (QualityOfServiceMeasurements* measurement = Get<QualityOfServiceMeasurements>(measurements[i]))
        {
            member->qualityOfServiceMeasurements.push_back(*measurement);
        }
    }
}

// ---- session values ----

EXPORT void MultiplayerSession_SetSessionCustomPropertyJson(void* self, const char16_t* name, const char16_t* valueJson)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        SetJsonProperty(session->properties.sessionCustomPropertiesJson, name, valueJson);
    }
}

EXPORT void MultiplayerSession_DeleteSessionCustomPropertyJson(void* self, const char16_t* name)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        DeleteJsonProperty(session->properties.sessionCustomPropertiesJson, name);
    }
}

EXPORT void MultiplayerSession_SetHostDeviceToken(void* self, const char16_t* hostDeviceToken)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->properties.hostDeviceToken = W(hostDeviceToken);
    }
}

EXPORT void MultiplayerSession_SetInitializationStatus(void* self, bool initializationSucceeded)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->initializationSucceeded = initializationSucceeded;
    }
}

EXPORT void MultiplayerSession_SetManagedInitialization(void* self, int64_t joinTimeout, int64_t measurementTimeout, int64_t evaluationTimeout,
                                                        bool autoEvalute, uint32_t membersNeededToStart)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        ManagedInitialization& init = session->constants.managedInitialization;
        init.managedInitializationSet = true;
        init.joinTimeout = joinTimeout;
        init.measurementTimeout = measurementTimeout;
        init.evaluationTimeout = evaluationTimeout;
        init.autoEvaluate = autoEvalute;
        init.membersNeededToStart = membersNeededToStart;
    }
}

// The matchmaking values are the session's properties and what its matchmaking server part reports.
EXPORT void MultiplayerSession_SetMatchmakingProperties(void* self, uint32_t matchmakingStatus, const char16_t* matchmakingStatusDetails,
                                                        int64_t matchmakingEstimatedWaitTime, void* matchmakingTargetSessionReference,
                                                        const char16_t* matchmakingTargetSessionConstantsJson)
{
    STUB_LOCK();
    Session* session = Get<Session>(self);
    if (!session)
    {
        return;
    }
    SessionReference* target = Get<SessionReference>(matchmakingTargetSessionReference);
    SessionProperties& properties = session->properties;
    properties.matchmakingStatus = matchmakingStatus;
    properties.matchmakingStatusDetails = W(matchmakingStatusDetails);
    properties.matchmakingEstimatedWaitTime = matchmakingEstimatedWaitTime;
    properties.matchmakingTargetSessionReference = target ? std::make_shared<SessionReference>(*target) : nullptr;
    properties.matchmakingTargetSessionConstantsJson = W(matchmakingTargetSessionConstantsJson);
    SessionMatchmakingServer& server = session->matchmakingServer;
    server.status = matchmakingStatus;
    server.statusDetails = properties.matchmakingStatusDetails;
    server.typicalWait = matchmakingEstimatedWaitTime;
    server.targetSessionRef = target ? std::make_shared<SessionReference>(*target) : nullptr;
}

EXPORT void MultiplayerSession_SetMatchmakingResubmit(void* self, bool matchResubmit)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->properties.matchmakingResubmit = matchResubmit;
    }
}

EXPORT void MultiplayerSession_SetMatchmakingServerConnectionPath(void* self, const char16_t* serverConnectionPath)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->properties.matchmakingServerConnectionString = W(serverConnectionPath);
    }
}

EXPORT void MultiplayerSession_SetMatchmakingTargetSessionConstantsJson(void* self, const char16_t* matchmakingTargetSessionConstantsJson)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->properties.matchmakingTargetSessionConstantsJson = W(matchmakingTargetSessionConstantsJson);
    }
}

EXPORT void MultiplayerSession_SetMaxMembersInSession(void* self, uint32_t maxMembersInSession)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->constants.maxMembersInSession = maxMembersInSession;
    }
}

// The addresses come as UTF-16 JSON text; text that does not parse leaves them unchanged.
EXPORT void MultiplayerSession_SetMeasurementServerAddresses(void* self, void* measurementServerAddresses)
{
    STUB_LOCK();
    Session* session = Get<Session>(self);
    const char16_t* text = static_cast<const char16_t*>(measurementServerAddresses);
    if (session && text && !json::parse(ToUtf8(text), nullptr, false).is_discarded())
    {
        session->constants.measurementServerAddressesJson = text;
    }
}

EXPORT void MultiplayerSession_SetPeerToHostRequirements(void* self, int64_t latencyMaximum, uint32_t bandwidthDownMinimumInKilobitsPerSecond,
                                                         uint32_t bandwidthUpMinimumInKilobitsPerSecond, uint32_t hostSelectionMetric)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        PeerToHostRequirements& requirements = session->constants.peerToHostRequirements;
        requirements.latencyMaximum = latencyMaximum;
        requirements.bandwidthDownMinimumInKilobitsPerSecond = bandwidthDownMinimumInKilobitsPerSecond;
        requirements.bandwidthUpMinimumInKilobitsPerSecond = bandwidthUpMinimumInKilobitsPerSecond;
        requirements.hostSelectionMetric = hostSelectionMetric;
    }
}

EXPORT void MultiplayerSession_SetPeerToPeerRequirements(void* self, int64_t latencyMaximum, uint32_t bandwidthMinimumInKilobitsPerSecond)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->constants.peerToPeerRequirements.latencyMaximum = latencyMaximum;
        session->constants.peerToPeerRequirements.bandwidthMinimumInKilobitsPerSecond = bandwidthMinimumInKilobitsPerSecond;
    }
}

EXPORT void MultiplayerSession_SetQualityOfServiceConnectivityMetrics(void* self, bool enableLatencyMetric, bool enableBandwidthDownMetric,
                                                                      bool enableBandwidthUpMetric, bool enableCustomMetric)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->constants.enableMetricsLatency = enableLatencyMetric;
        session->constants.enableMetricsBandwidthDown = enableBandwidthDownMetric;
        session->constants.enableMetricsBandwidthUp = enableBandwidthUpMetric;
        session->constants.enableMetricsCustom = enableCustomMetric;
    }
}

EXPORT void MultiplayerSession_SetServerConnectionStringCandidates(void* self, const char16_t** serverConnectionStringCandidates,
                                                                   uint32_t numServerConnectionStringCandidates)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->properties.serverConnectionStringCandidates = ToStrings(serverConnectionStringCandidates, numServerConnectionStringCandidates);
    }
}

EXPORT void MultiplayerSession_SetSessionCapabilities(void* self, void* capabilities)
{
    STUB_LOCK();
    Session* session = Get<Session>(self);
    SessionCapabilities* value = Get<SessionCapabilities>(capabilities);
    if (session && value)
    {
        session->constants.capabilities = *value;
    }
}

EXPORT void MultiplayerSession_SetTimeouts(void* self, int64_t reservedRemovalTimeout, int64_t inactiveRemovalTimeout,
                                           int64_t readyRemovalTimeout, int64_t sessionEmptyTimeout)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->constants.memberReservationTimeout = reservedRemovalTimeout;
        session->constants.memberInactiveTimeout = inactiveRemovalTimeout;
        session->constants.memberReadyTimeout = readyRemovalTimeout;
        session->constants.sessionEmptyTimeout = sessionEmptyTimeout;
    }
}

EXPORT void MultiplayerSession_SetVisibility(void* self, uint32_t visibility)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->constants.visibility = visibility;
    }
}

EXPORT void MultiplayerSession_SetServersJson(void* self, const char16_t* val)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->serversJson = W(val);
    }
}

EXPORT void MultiplayerSession_SetClosed(void* self, bool closed)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->properties.closed = closed;
    }
}

EXPORT void MultiplayerSession_SetSessionChangeSubscription(void* self, uint32_t changeTypes)
{
    STUB_LOCK();
    if (Session* session = Get<Session>(self))
    {
        session->subscribedChangeTypes = changeTypes;
    }
}

EXPORT uint32_t MultiplayerSession_CompareMultiplayerSessions(void* current, void* other)
{
    STUB_LOCK();
    Session* left = Get<Session>(current);
    Session* right = Get<Session>(other);
    return left && right ? CompareSessions(*left, *right) : CHANGE_NONE;
}

// ---- reading a document ----

#define SESSION_GETTER(Export, ReturnType, Expression, Default) \
    EXPORT ReturnType Export(void* self)                        \
    {                                                           \
        STUB_LOCK();                                            \
        Session* session = Get<Session>(self);                  \
        return session ? (Expression) : (Default);              \
    }

SESSION_GETTER(MultiplayerSession_DateOfNextTimer, uint64_t, session->dateOfNextTimer, 0)
SESSION_GETTER(MultiplayerSession_ETag, const char16_t*, session->eTag.c_str(), nullptr)
SESSION_GETTER(MultiplayerSession_InitializationStage, uint32_t, session->initializationStage, 0)
SESSION_GETTER(MultiplayerSession_InitializingEpisode, uint32_t, session->initializingEpisode, 0)
SESSION_GETTER(MultiplayerSession_InitializingStageStartTime, uint64_t, session->initializingStageStartTime, 0)
SESSION_GETTER(MultiplayerSession_MultiplayerCorrelationId, const char16_t*, session->multiplayerCorrelationId.c_str(), nullptr)
SESSION_GETTER(MultiplayerSession_ServersJson, const char16_t*, session->serversJson.c_str(), nullptr)
SESSION_GETTER(MultiplayerSession_SearchHandleId, const char16_t*, session->searchHandleId.c_str(), nullptr)
SESSION_GETTER(MultiplayerSession_StartTime, uint64_t, session->startTime, 0)
SESSION_GETTER(MultiplayerSession_Branch, const char16_t*, session->branch.c_str(), nullptr)
SESSION_GETTER(MultiplayerSession_ChangeNumber, uint64_t, session->changeNumber, 0)
SESSION_GETTER(MultiplayerSession_SubscribedChangeTypes, uint32_t, session->subscribedChangeTypes, CHANGE_NONE)
SESSION_GETTER(MultiplayerSession_HostCandidates, void*, NewStringList(session->hostCandidates), nullptr)

// Parts of the document: setters through these handles change the document.
SESSION_GETTER(MultiplayerSession_SessionConstants, void*, NewPartHandle(Share<Session>(self), &session->constants), nullptr)
SESSION_GETTER(MultiplayerSession_SessionProperties, void*, NewPartHandle(Share<Session>(self), &session->properties), nullptr)
SESSION_GETTER(MultiplayerSession_SessionReference, void*, NewPartHandle(Share<Session>(self), &session->reference), nullptr)
SESSION_GETTER(MultiplayerSession_MatchmakingServer, void*, NewPartHandle(Share<Session>(self), &session->matchmakingServer), nullptr)

EXPORT void* MultiplayerSession_CurrentUser(void* self)
{
    STUB_LOCK();
    return NewHandle(CurrentMember(Get<Session>(self)));
}

// Members who have accepted their place: everyone not merely reserved.
EXPORT uint32_t MultiplayerSession_MembersAccepted(void* self)
{
    STUB_LOCK();
    Session* session = Get<Session>(self);
    uint32_t accepted = 0;
    for (size_t i = 0; session && i < session->members.size(); ++i)
    {
        accepted += session->members[i]->status != MEMBER_RESERVED ? 1 : 0;
    }
    return accepted;
}

EXPORT void* MultiplayerSession_Members(void* self)
{
    STUB_LOCK();
    Session* session = Get<Session>(self);
    if (!session)
    {
        return nullptr;
    }
    return NewObjectList(std::vector<Handle>(session->members.begin(), session->members.end()));
}

EXPORT uint32_t MultiplayerSession_HostCandidates_Length(void* self)
{
    STUB_LOCK();
    return StringListLength(self);
}

EXPORT const char16_t* MultiplayerSession_HostCandidates_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return StringListGetAt(self, idx);
}

EXPORT void MultiplayerSession_HostCandidates_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT uint32_t MultiplayerSession_Members_Length(void* self)
{
    STUB_LOCK();
    return ObjectListLength(self);
}

EXPORT void* MultiplayerSession_Members_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return ObjectListGetAt(self, idx);
}

EXPORT void MultiplayerSession_Members_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void MultiplayerSession_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}
