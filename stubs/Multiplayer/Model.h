// Stand-in for the native Multiplayer library and the online services behind it. This header holds
// the session document and the one in-memory state that stands for the services: every part reads
// and writes it, so what one call stores another call finds.
#pragma once

#include "Common.h"

#include <map>

// Values of the managed enums (see DESIGN.md).
enum : uint32_t { VISIBILITY_UNKNOWN = 0, VISIBILITY_ANY, VISIBILITY_PRIVATE, VISIBILITY_VISIBLE, VISIBILITY_FULL, VISIBILITY_OPEN };
enum : uint32_t { WRITE_CREATE_NEW = 0, WRITE_UPDATE_EXISTING, WRITE_UPDATE_OR_CREATE_NEW, WRITE_SYNCHRONIZED_UPDATE };
enum : uint32_t { WRITE_STATUS_UNKNOWN = 0, WRITE_STATUS_ACCESS_DENIED, WRITE_STATUS_CREATED, WRITE_STATUS_CONFLICT, WRITE_STATUS_HANDLE_NOT_FOUND, WRITE_STATUS_OUT_OF_SYNC, WRITE_STATUS_SESSION_DELETED, WRITE_STATUS_UPDATED };
enum : uint32_t { RESTRICTION_UNKNOWN = 0, RESTRICTION_NONE, RESTRICTION_LOCAL, RESTRICTION_FOLLOWED };
enum : uint32_t { MEMBER_RESERVED = 0, MEMBER_INACTIVE, MEMBER_READY, MEMBER_ACTIVE };
enum : uint32_t { SESSION_STATUS_UNKNOWN = 0, SESSION_STATUS_ACTIVE, SESSION_STATUS_INACTIVE, SESSION_STATUS_RESERVED };
enum : uint32_t { MATCHMAKING_UNKNOWN = 0, MATCHMAKING_NONE, MATCHMAKING_SEARCHING, MATCHMAKING_EXPIRED, MATCHMAKING_FOUND, MATCHMAKING_CANCELED };
enum : uint32_t { TICKET_UNKNOWN = 0, TICKET_EXPIRED, TICKET_SEARCHING, TICKET_FOUND, TICKET_CANCELED };
enum : uint32_t
{
    CHANGE_NONE = 0, CHANGE_EVERYTHING = 1, CHANGE_HOST_DEVICE_TOKEN = 2, CHANGE_INITIALIZATION_STATE = 4,
    CHANGE_MATCHMAKING_STATUS = 8, CHANGE_MEMBER_LIST = 16, CHANGE_MEMBER_STATUS = 32, CHANGE_JOINABILITY = 64,
    CHANGE_CUSTOM_PROPERTY = 128, CHANGE_MEMBER_CUSTOM_PROPERTY = 256
};

struct SessionReference
{
    ustring serviceConfigurationId;
    ustring sessionTemplateName;
    ustring sessionName;
};

// Two references name the same session whatever the case of their parts.
ustring ReferenceKey(const SessionReference& reference);

struct SessionCapabilities
{
    bool connectivity = false;
    bool gameplay = false;
    bool large = false;
    bool suppressPresenceActivityCheck = false;
    int32_t connectionRequiredForActiveMembers = 0;
    int32_t userAuthorizationStyle = 0;
    int32_t crossplay = 0;
};

struct ManagedInitialization
{
    bool managedInitializationSet = false;
    int64_t joinTimeout = 0;
    int64_t measurementTimeout = 0;
    int64_t evaluationTimeout = 0;
    bool autoEvaluate = false;
    uint32_t membersNeededToStart = 0;
};

struct PeerToPeerRequirements
{
    int64_t latencyMaximum = 0;
    uint64_t bandwidthMinimumInKilobitsPerSecond = 0;
};

struct PeerToHostRequirements
{
    int64_t latencyMaximum = 0;
    uint64_t bandwidthDownMinimumInKilobitsPerSecond = 0;
    uint64_t bandwidthUpMinimumInKilobitsPerSecond = 0;
    uint32_t hostSelectionMetric = 0;
};

struct QualityOfServiceMeasurements
{
    ustring memberDeviceToken;
    int64_t latency = 0; // 100 ns ticks
    uint64_t bandwidthDownInKilobitsPerSecond = 0;
    uint64_t bandwidthUpInKilobitsPerSecond = 0;
    ustring customJson;
};

struct SessionConstants
{
    uint32_t maxMembersInSession = 0;
    uint32_t visibility = VISIBILITY_UNKNOWN;
    std::vector<ustring> initiatorXboxUserIds;
    ustring customConstantsJson;
    SessionCapabilities capabilities;
    int64_t memberReservationTimeout = 0;
    int64_t memberInactiveTimeout = 0;
    int64_t memberReadyTimeout = 0;
    int64_t sessionEmptyTimeout = 0;
    PeerToPeerRequirements peerToPeerRequirements;
    PeerToHostRequirements peerToHostRequirements;
    ManagedInitialization managedInitialization;
    bool enableMetricsLatency = false;
    bool enableMetricsBandwidthDown = false;
    bool enableMetricsBandwidthUp = false;
    bool enableMetricsCustom = false;
    ustring measurementServerAddressesJson;
};

struct SessionMember
{
    uint32_t memberId = 0;
    ustring xboxUserId;
    ustring gamertag;
    ustring deviceToken;
    uint32_t status = MEMBER_RESERVED;
    bool isCurrentUser = false;
    bool initializeRequested = false;
    ustring memberCustomConstantsJson;
    ustring memberCustomPropertiesJson = u"{}";
    ustring secureDeviceAddressBase64;
    ustring memberServerMeasurementsJson;
    ustring matchmakingResultServerMeasurementsJson;
    std::vector<std::shared_ptr<SessionMember>> membersInGroup; // a snapshot
    std::vector<ustring> groups;
    std::vector<ustring> encounters;
    std::vector<QualityOfServiceMeasurements> qualityOfServiceMeasurements;
    uint64_t joinTime = 0;
    uint32_t activeTitleId = TITLE_ID;
    uint32_t nat = 0;
    uint32_t initializationEpisode = 0;
    uint32_t initializationFailureCause = 0;
    bool isTurnAvailable = false;
};

struct SessionProperties
{
    ustring sessionCustomPropertiesJson = u"{}";
    std::vector<ustring> keywords;
    uint32_t joinRestriction = RESTRICTION_UNKNOWN;
    uint32_t readRestriction = RESTRICTION_UNKNOWN;
    std::vector<std::shared_ptr<SessionMember>> turnCollection; // a snapshot
    ustring hostDeviceToken;
    ustring matchmakingServerConnectionString;
    ustring matchmakingTargetSessionConstantsJson;
    std::vector<ustring> serverConnectionStringCandidates;
    bool closed = false;
    std::vector<uint32_t> sessionOwnerIndices;
    uint32_t matchmakingStatus = MATCHMAKING_UNKNOWN;
    ustring matchmakingStatusDetails;
    int64_t matchmakingEstimatedWaitTime = 0;
    std::shared_ptr<SessionReference> matchmakingTargetSessionReference;
    bool matchmakingResubmit = false;
};

struct SessionMatchmakingServer
{
    uint32_t status = MATCHMAKING_UNKNOWN;
    ustring statusDetails;
    int64_t typicalWait = 0;
    std::shared_ptr<SessionReference> targetSessionRef;
};

// One session document: what a game builds and writes, and what the service stores and returns.
struct Session
{
    int32_t userId = 0; // the user this copy is seen by: that user's member is the current user
    SessionReference reference;
    SessionConstants constants;
    SessionProperties properties;
    std::vector<std::shared_ptr<SessionMember>> members; // in join order
    uint32_t nextMemberId = 1;
    ustring multiplayerCorrelationId;
    uint64_t startTime = 0;
    uint64_t dateOfNextTimer = 0;
    ustring eTag;
    uint64_t changeNumber = 0;
    ustring branch;
    ustring searchHandleId;
    ustring serversJson;
    std::vector<ustring> hostCandidates;
    uint32_t initializationStage = 0;
    uint32_t initializingEpisode = 0;
    uint64_t initializingStageStartTime = 0;
    bool initializationSucceeded = false;
    uint32_t subscribedChangeTypes = CHANGE_NONE;
    SessionMatchmakingServer matchmakingServer;
    std::shared_ptr<const Session> base; // the document as read, or null for a new one: a write applies what differs from it
};

// A deep copy of a session document as the given user sees it (isCurrentUser set on that user's
// member, if any), with that copy as its base. Members, references and snapshots are copied, not shared.
std::shared_ptr<Session> CopySession(const Session& session, int32_t viewerUserId);

// Applies to a stored session what a document changed since its base: the members it added, changed
// or removed, the session custom properties it set or deleted, and every other value it set. The
// constants and what the service owns stay as stored.
void ApplyDocument(Session& stored, const Session& document);

// The member of a session with that Xbox user id, or null.
std::shared_ptr<SessionMember> FindMember(const Session& session, const ustring& xboxUserId);

// Adds a member for that user (next member id, join time now, sign-in values, local device token)
// and returns it.
std::shared_ptr<SessionMember> AddMember(Session& session, const ustring& xboxUserId, uint32_t status);

// The MultiplayerSessionChangeTypes flags of what differs between two documents.
uint32_t CompareSessions(const Session& current, const Session& other);

// A match ticket in the matchmaking service.
struct MatchTicket
{
    ustring ticketId;
    ustring serviceConfigurationId;
    ustring hopperName;
    int64_t ticketTimeout = 0;
    uint32_t preserveSession = 0;
    ustring ticketAttributesJson;
    SessionReference ticketSession;
    uint64_t createdTime = 0;
};

// The one service state.
struct ServiceState
{
    std::map<ustring, std::shared_ptr<Session>> sessions; // by ReferenceKey
    std::map<ustring, SessionReference> handles;          // any handle id the service gave out
    std::vector<MatchTicket> tickets;
};

ServiceState& Service();

// The stored session for a reference, or null.
std::shared_ptr<Session> StoredSession(const SessionReference& reference);

// A new handle id that resolves to the session of that reference.
ustring NewSessionHandle(const SessionReference& reference);

// Writes the document under the write mode (see MultiplayerSessionWriteMode): a copy of it creates the
// session, or what it changed is applied to the stored one; the session gets a new ETag and the next
// change number. On success returns S_OK_RESULT, sets status to Created or
// Updated and result to the stored session as that user sees it; otherwise returns a failure
// HRESULT and sets status to Conflict, OutOfSync or HandleNotFound. A non-empty handle id writes to
// the session that handle resolves to.
uint32_t WriteSession(int32_t userId, const Session& document, uint32_t writeMode, const ustring& handleId,
                      uint32_t& status, std::shared_ptr<Session>& result);

// The local users that the multiplayer manager has added, in order (the party).
std::vector<int32_t> ManagerLocalUsers();

// Called by the manager when its local users change, so that party chat can raise its events.
void PartyChanged();
