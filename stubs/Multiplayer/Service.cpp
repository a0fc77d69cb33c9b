// Stand-in for the native Multiplayer library and the online services behind it: the multiplayer
// service (MultiplayerServiceManager_*): the one service state, session writes and reads, session
// queries, activities, invitations and transfer handles.
#include "Model.h"

#include <algorithm>
#include <cstring>

// HTTP 409 and 412 as HRESULTs: what a write that conflicts or is out of date fails with.
const uint32_t E_CONFLICT_RESULT = 0x80190199;
const uint32_t E_PRECONDITION_FAILED_RESULT = 0x8019019C;

// ---- Model.h functions ----

ServiceState& Service()
{
    static ServiceState state;
    return state;
}

std::shared_ptr<Session> StoredSession(const SessionReference& reference)
{
    auto found = Service().sessions.find(ReferenceKey(reference));
    return found == Service().sessions.end() ? nullptr : found->second;
}

ustring NewSessionHandle(const SessionReference& reference)
{
    ustring id = NewId();
    Service().handles[id] = reference;
    return id;
}

uint32_t WriteSession(int32_t userId, const Session& document, uint32_t writeMode, const ustring& handleId,
                      uint32_t& status, std::shared_ptr<Session>& result)
{
    status = WRITE_STATUS_UNKNOWN;
    result = nullptr;
    SessionReference reference = document.reference;
    if (!handleId.empty())
    {
        auto handle = Service().handles.find(handleId);
        if (handle == Service().handles.end())
        {
            status = WRITE_STATUS_HANDLE_NOT_FOUND;
            return E_NOT_FOUND_RESULT;
        }
        reference = handle->second;
    }
    if (reference.serviceConfigurationId.empty() || reference.sessionTemplateName.empty() || reference.sessionName.empty() ||
        writeMode > WRITE_SYNCHRONIZED_UPDATE)
    {
        return E_INVALIDARG_RESULT;
    }
    std::shared_ptr<Session> stored = StoredSession(reference);
    if (writeMode == WRITE_CREATE_NEW && stored)
    {
        status = WRITE_STATUS_CONFLICT;
        return E_CONFLICT_RESULT;
    }
    if (writeMode == WRITE_UPDATE_EXISTING && !stored)
    {
        status = WRITE_STATUS_HANDLE_NOT_FOUND;
        return E_NOT_FOUND_RESULT;
    }
    if (writeMode == WRITE_SYNCHRONIZED_UPDATE && (!stored || document.eTag != stored->eTag))
    {
        status = WRITE_STATUS_OUT_OF_SYNC;
        return E_PRECONDITION_FAILED_RESULT;
    }
    std::shared_ptr<Session> written = CopySession(stored ? *stored : document, userId);
    written->reference = reference;
    written->eTag = NewId();
    if (stored)
    {
        // What the service owns (when the session started, its correlation id, its search handle and
        // its matchmaking server part) stays as stored, with the constants.
        ApplyDocument(*written, document);
        written->changeNumber = stored->changeNumber + 1;
    }
    else
    {
        written->startTime = written->startTime ? written->startTime : NowFileTime();
        written->multiplayerCorrelationId = written->multiplayerCorrelationId.empty() ? NewId() : written->multiplayerCorrelationId;
        written->changeNumber = 1;
    }
    Service().sessions[ReferenceKey(reference)] = written;
    status = stored ? WRITE_STATUS_UPDATED : WRITE_STATUS_CREATED;
    result = CopySession(*written, userId);
    return S_OK_RESULT;
}

// ---- this part's own state ----

namespace
{
struct SessionStates
{
    SessionReference reference;
    uint64_t startTime = 0;
    uint32_t visibility = VISIBILITY_UNKNOWN;
    uint32_t joinRestriction = RESTRICTION_UNKNOWN;
    std::vector<ustring> keywords;
    uint32_t acceptedMemberCount = 0;
    uint32_t status = SESSION_STATUS_UNKNOWN;
    ustring xboxUserId;
    bool isMyTurn = false;
};

struct WriteSessionResult
{
    uint32_t status = WRITE_STATUS_UNKNOWN;
    bool succeeded = false;
    std::shared_ptr<Session> session;
};

// A snapshot of an activity with the values of its session when it was read.
struct ActivityDetails
{
    SessionReference reference;
    ustring handleId;
    ustring ownerXboxUserId;
    uint32_t visibility = VISIBILITY_UNKNOWN;
    uint32_t joinRestriction = RESTRICTION_UNKNOWN;
    bool closed = false;
    uint32_t maxMembersCount = 0;
    uint32_t membersCount = 0;
    uint32_t titleId = TITLE_ID;
};

struct Activity
{
    SessionReference reference;
    ustring handleId;
};
}

// Activities by lower-case service configuration id, then by owner Xbox user id.
static std::map<ustring, std::map<ustring, Activity>>& Activities()
{
    static std::map<ustring, std::map<ustring, Activity>> activities;
    return activities;
}

// ---- helpers ----

static void* NewSessionResult(uint32_t result, const std::shared_ptr<Session>& session)
{
    return result == S_OK_RESULT ? NewHandle(session) : nullptr;
}

static uint32_t StatusOfMember(const std::shared_ptr<SessionMember>& member)
{
    if (!member)
    {
        return SESSION_STATUS_UNKNOWN;
    }
    switch (member->status)
    {
    case MEMBER_RESERVED:
        return SESSION_STATUS_RESERVED;
    case MEMBER_INACTIVE:
        return SESSION_STATUS_INACTIVE;
    default:
        return SESSION_STATUS_ACTIVE;
    }
}

// Whether a session holds a user: as a member, reserved ones only with reservations, inactive ones
// only with inactive sessions.
static bool Holds(const Session& session, const ustring& xboxUserId, bool includeReservations, bool includeInactive)
{
    auto member = FindMember(session, xboxUserId);
    return member && (member->status != MEMBER_RESERVED || includeReservations) &&
           (member->status != MEMBER_INACTIVE || includeInactive);
}

// The stored sessions that pass every filter, as states seen by the first user filtered on (or the
// calling user). The contract version is not kept by the stand-in, so it does not filter; a
// maxItems of 0 sets no limit.
static void* FindSessions(int32_t userId, const ustring& serviceConfigurationId, const ustring& templateName,
                          const std::vector<ustring>& xboxUserIds, const ustring& keyword, uint32_t visibility,
                          bool includePrivate, bool includeReservations, bool includeInactive, uint32_t maxItems)
{
    ustring viewer = xboxUserIds.empty() ? XboxUserIdOf(userId) : xboxUserIds[0];
    std::vector<Handle> states;
    for (auto& entry : Service().sessions)
    {
        const Session& session = *entry.second;
        if (maxItems && states.size() >= maxItems)
        {
            break;
        }
        if (!EqualsIgnoreCase(session.reference.serviceConfigurationId, serviceConfigurationId) ||
            (!templateName.empty() && !EqualsIgnoreCase(session.reference.sessionTemplateName, templateName)) ||
            (visibility != VISIBILITY_UNKNOWN && visibility != VISIBILITY_ANY && session.constants.visibility != visibility) ||
            (session.constants.visibility == VISIBILITY_PRIVATE && !includePrivate))
        {
            continue;
        }
        auto& keywords = session.properties.keywords;
        if (!keyword.empty() && std::none_of(keywords.begin(), keywords.end(),
                                             [&](const ustring& k) { return EqualsIgnoreCase(k, keyword); }))
        {
            continue;
        }
        if (std::any_of(xboxUserIds.begin(), xboxUserIds.end(),
                        [&](const ustring& id) { return !Holds(session, id, includeReservations, includeInactive); }))
        {
            continue;
        }
        // Without a user to filter on, a session is inactive when none of its members is active.
        if (xboxUserIds.empty() && !includeInactive &&
            std::none_of(session.members.begin(), session.members.end(),
                         [](const std::shared_ptr<SessionMember>& m) { return m->status == MEMBER_ACTIVE || m->status == MEMBER_READY; }))
        {
            continue;
        }
        auto state = std::make_shared<SessionStates>();
        state->reference = session.reference;
        state->startTime = session.startTime;
        state->visibility = session.constants.visibility;
        state->joinRestriction = session.properties.joinRestriction;
        state->keywords = keywords;
        state->acceptedMemberCount = static_cast<uint32_t>(std::count_if(
            session.members.begin(), session.members.end(),
            [](const std::shared_ptr<SessionMember>& m) { return m->status != MEMBER_RESERVED; }));
        state->status = StatusOfMember(FindMember(session, viewer));
        state->xboxUserId = viewer;
        auto& turns = session.properties.turnCollection;
        state->isMyTurn = !turns.empty() && turns[0]->xboxUserId == viewer;
        states.push_back(state);
    }
    return NewObjectList(states);
}

static Handle NewActivityDetails(const ustring& owner, const Activity& activity, const Session& session)
{
    auto details = std::make_shared<ActivityDetails>();
    details->reference = session.reference;
    details->handleId = activity.handleId;
    details->ownerXboxUserId = owner;
    details->visibility = session.constants.visibility;
    details->joinRestriction = session.properties.joinRestriction;
    details->closed = session.properties.closed;
    details->maxMembersCount = session.constants.maxMembersInSession;
    details->membersCount = static_cast<uint32_t>(session.members.size());
    if (auto member = FindMember(session, owner))
    {
        details->titleId = member->activeTitleId;
    }
    return details;
}

// The activities of a service configuration for which the filter holds, in owner order.
template <class Filter> static void* FindActivities(const ustring& serviceConfigurationId, Filter filter)
{
    std::vector<Handle> found;
    for (auto& entry : Activities()[ToLower(serviceConfigurationId)])
    {
        std::shared_ptr<Session> session = StoredSession(entry.second.reference);
        if (session && filter(entry.first))
        {
            found.push_back(NewActivityDetails(entry.first, entry.second, *session));
        }
    }
    return NewObjectList(found);
}

// ---- writing and reading sessions ----

EXPORT bool MultiplayerServiceManager_WriteSessionAsync(int32_t userId, void* multiplayerSession, uint32_t multiplayerSessionWriteMode,
                                                        const char16_t* handleId, ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    Session* document = Get<Session>(multiplayerSession);
    if (!document)
    {
        callback(E_INVALIDARG_RESULT, nullptr, userData);
        return true;
    }
    uint32_t status = 0;
    std::shared_ptr<Session> written;
    uint32_t result = WriteSession(userId, *document, multiplayerSessionWriteMode, W(handleId), status, written);
    callback(result, NewSessionResult(result, written), userData);
    return true;
}

EXPORT bool MultiplayerServiceManager_TryWriteSessionAsync(int32_t userId, void* multiplayerSession, uint32_t multiplayerSessionWriteMode,
                                                           const char16_t* handleId, ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    Session* document = Get<Session>(multiplayerSession);
    if (!document)
    {
        callback(E_INVALIDARG_RESULT, nullptr, userData);
        return true;
    }
    auto writeResult = std::make_shared<WriteSessionResult>();
    uint32_t result = WriteSession(userId, *document, multiplayerSessionWriteMode, W(handleId), writeResult->status, writeResult->session);
    writeResult->succeeded = result == S_OK_RESULT;
    callback(S_OK_RESULT, NewHandle(writeResult), userData);
    return true;
}

EXPORT bool MultiplayerServiceManager_GetCurrentSessionAsync(int32_t userId, void* sessionReference, ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    SessionReference* reference = Get<SessionReference>(sessionReference);
    std::shared_ptr<Session> stored = reference ? StoredSession(*reference) : nullptr;
    uint32_t result = !reference ? E_INVALIDARG_RESULT : stored ? S_OK_RESULT : E_NOT_FOUND_RESULT;
    callback(result, stored ? NewHandle(CopySession(*stored, userId)) : nullptr, userData);
    return true;
}

EXPORT bool MultiplayerServiceManager_GetCurrentSessionByHandleAsync(int32_t userId, const char16_t* handleId, ObjectResultCallback callback,
                                                                     void* userData)
{
    STUB_LOCK();
    ustring id = W(handleId);
    auto handle = Service().handles.find(id);
    std::shared_ptr<Session> stored = handle == Service().handles.end() ? nullptr : StoredSession(handle->second);
    uint32_t result = id.empty() ? E_INVALIDARG_RESULT : stored ? S_OK_RESULT : E_NOT_FOUND_RESULT;
    callback(result, stored ? NewHandle(CopySession(*stored, userId)) : nullptr, userData);
    return true;
}

EXPORT void* WriteSessionResult_Session(void* self)
{
    STUB_LOCK();
    WriteSessionResult* result = Get<WriteSessionResult>(self);
    return result ? NewHandle(result->session) : nullptr;
}

EXPORT uint32_t WriteSessionResult_Status(void* self)
{
    STUB_LOCK();
    WriteSessionResult* result = Get<WriteSessionResult>(self);
    return result ? result->status : WRITE_STATUS_UNKNOWN;
}

EXPORT int32_t WriteSessionResult_Succeeded(void* self)
{
    STUB_LOCK();
    WriteSessionResult* result = Get<WriteSessionResult>(self);
    return result && result->succeeded ? 1 : 0;
}

EXPORT void WriteSessionResult_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// ---- finding sessions ----

EXPORT bool MultiplayerServiceManager_GetSessionsAsync(int32_t userId, const char16_t* serviceConfigurationId, const char16_t* sessionTemplateNameFilter,
                                                       const char16_t* xboxUserIdFilter, const char16_t* keywordFilter, uint32_t visibilityFilter,
                                                       uint32_t contractVersionFilter, bool includePrivateSessions, bool includeReservations,
                                                       bool includeInactiveSessions, uint32_t maxItems, ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    (void)contractVersionFilter;
    if (W(serviceConfigurationId).empty())
    {
        callback(E_INVALIDARG_RESULT, nullptr, userData);
        return true;
    }
    std::vector<ustring> users;
    if (!W(xboxUserIdFilter).empty())
    {
        users.push_back(W(xboxUserIdFilter));
    }
    callback(S_OK_RESULT,
             FindSessions(userId, W(serviceConfigurationId), W(sessionTemplateNameFilter), users, W(keywordFilter), visibilityFilter,
                          includePrivateSessions, includeReservations, includeInactiveSessions, maxItems),
             userData);
    return true;
}

EXPORT bool MultiplayerServiceManager_GetSessionsForUsersFilterAsync(
    int32_t userId, const char16_t* serviceConfigurationId, const char16_t* sessionTemplateNameFilter, const char16_t** xboxUserIdsFilter,
    uint32_t numXboxUserIdsFilter, const char16_t* keywordFilter, uint32_t visibilityFilter, uint32_t contractVersionFilter,
    bool includePrivateSessions, bool includeReservations, bool includeInactiveSessions, uint32_t maxItems, ObjectResultCallback callback,
    void* userData)
{
    STUB_LOCK();
    (void)contractVersionFilter;
    if (W(serviceConfigurationId).empty())
    {
        callback(E_INVALIDARG_RESULT, nullptr, userData);
        return true;
    }
    std::vector<ustring> users = ToStrings(xboxUserIdsFilter, numXboxUserIdsFilter);
    users.erase(std::remove(users.begin(), users.end(), ustring()), users.end());
    callback(S_OK_RESULT,
             FindSessions(userId, W(serviceConfigurationId), W(sessionTemplateNameFilter), users, W(keywordFilter), visibilityFilter,
                          includePrivateSessions, includeReservations, includeInactiveSessions, maxItems),
             userData);
    return true;
}

EXPORT uint32_t MultiplayerSessionStatesList_Length(void* self)
{
    STUB_LOCK();
    return ObjectListLength(self);
}

EXPORT void* MultiplayerSessionStatesList_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return ObjectListGetAt(self, idx);
}

EXPORT void MultiplayerSessionStatesList_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT uint32_t MultiplayerSessionStates_AcceptedMemberCount(void* self)
{
    STUB_LOCK();
    SessionStates* state = Get<SessionStates>(self);
    return state ? state->acceptedMemberCount : 0;
}

EXPORT int32_t MultiplayerSessionStates_IsMyTurn(void* self)
{
    STUB_LOCK();
    SessionStates* state = Get<SessionStates>(self);
    return state && state->isMyTurn ? 1 : 0;
}

EXPORT uint32_t MultiplayerSessionStates_JoinRestriction(void* self)
{
    STUB_LOCK();
    SessionStates* state = Get<SessionStates>(self);
    return state ? state->joinRestriction : RESTRICTION_UNKNOWN;
}

EXPORT void* MultiplayerSessionStates_Keywords(void* self)
{
    STUB_LOCK();
    SessionStates* state = Get<SessionStates>(self);
    return state ? NewStringList(state->keywords) : nullptr;
}

EXPORT uint32_t MultiplayerSessionStates_Keywords_Length(void* self)
{
    STUB_LOCK();
    return StringListLength(self);
}

EXPORT const char16_t* MultiplayerSessionStates_Keywords_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return StringListGetAt(self, idx);
}

EXPORT void MultiplayerSessionStates_Keywords_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* MultiplayerSessionStates_SessionReference(void* self)
{
    STUB_LOCK();
    auto state = Share<SessionStates>(self);
    return state ? NewPartHandle(state, &state->reference) : nullptr;
}

EXPORT uint64_t MultiplayerSessionStates_StartTime(void* self)
{
    STUB_LOCK();
    SessionStates* state = Get<SessionStates>(self);
    return state ? state->startTime : 0;
}

EXPORT uint32_t MultiplayerSessionStates_Status(void* self)
{
    STUB_LOCK();
    SessionStates* state = Get<SessionStates>(self);
    return state ? state->status : SESSION_STATUS_UNKNOWN;
}

EXPORT uint32_t MultiplayerSessionStates_Visibility(void* self)
{
    STUB_LOCK();
    SessionStates* state = Get<SessionStates>(self);
    return state ? state->visibility : VISIBILITY_UNKNOWN;
}

EXPORT const char16_t* MultiplayerSessionStates_XboxUserId(void* self)
{
    STUB_LOCK();
    SessionStates* state = Get<SessionStates>(self);
    return state ? state->xboxUserId.c_str() : nullptr;
}

EXPORT void MultiplayerSessionStates_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// ---- activities ----

EXPORT bool MultiplayerServiceManager_SetActivityAsync(int32_t userId, void* sessionReference, GenericActionCallback callback, void* userData)
{
    STUB_LOCK();
    SessionReference* reference = Get<SessionReference>(sessionReference);
    if (!reference)
    {
        callback(E_INVALIDARG_RESULT, userData);
        return true;
    }
    std::shared_ptr<Session> stored = StoredSession(*reference);
    ustring owner = XboxUserIdOf(userId);
    if (!stored || !FindMember(*stored, owner))
    {
        callback(E_NOT_FOUND_RESULT, userData);
        return true;
    }
    Activity& activity = Activities()[ToLower(reference->serviceConfigurationId)][owner];
    Service().handles.erase(activity.handleId);
    activity.reference = stored->reference;
    activity.handleId = NewSessionHandle(stored->reference);
    callback(S_OK_RESULT, userData);
    return true;
}

EXPORT bool MultiplayerServiceManager_ClearActivityAsync(int32_t userId, const char16_t* serviceConfigurationId, GenericActionCallback callback,
                                                         void* userData)
{
    STUB_LOCK();
    if (W(serviceConfigurationId).empty())
    {
        callback(E_INVALIDARG_RESULT, userData);
        return true;
    }
    auto& activities = Activities()[ToLower(W(serviceConfigurationId))];
    auto activity = activities.find(XboxUserIdOf(userId));
    if (activity == activities.end())
    {
        callback(E_NOT_FOUND_RESULT, userData);
        return true;
    }
    Service().handles.erase(activity->second.handleId);
    activities.erase(activity);
    callback(S_OK_RESULT, userData);
    return true;
}

EXPORT bool MultiplayerServiceManager_GetActivitiesForUsersAsync(int32_t userId, const char16_t* serviceConfigurationId, const char16_t** xboxUserIds,
                                                                 uint32_t numXboxUserIds, ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    (void)userId;
    if (W(serviceConfigurationId).empty() || !xboxUserIds)
    {
        callback(E_INVALIDARG_RESULT, nullptr, userData);
        return true;
    }
    std::vector<ustring> users = ToStrings(xboxUserIds, numXboxUserIds);
    void* list = FindActivities(W(serviceConfigurationId),
                                [&](const ustring& owner) { return std::find(users.begin(), users.end(), owner) != users.end(); });
    callback(S_OK_RESULT, list, userData);
    return true;
}

// The stand-in has no social graph: everyone but the owner is in every social group.
EXPORT bool MultiplayerServiceManager_GetActivitiesForSocialGroupAsync(int32_t userId, const char16_t* serviceConfigurationId,
                                                                       const char16_t* socialGroupOwnerXboxUserId, uint32_t socialGroup,
                                                                       ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    (void)userId;
    (void)socialGroup;
    ustring groupOwner = W(socialGroupOwnerXboxUserId);
    if (W(serviceConfigurationId).empty() || groupOwner.empty())
    {
        callback(E_INVALIDARG_RESULT, nullptr, userData);
        return true;
    }
    callback(S_OK_RESULT, FindActivities(W(serviceConfigurationId), [&](const ustring& owner) { return owner != groupOwner; }), userData);
    return true;
}

EXPORT uint32_t MultiplayerActivityDetailsList_Length(void* self)
{
    STUB_LOCK();
    return ObjectListLength(self);
}

EXPORT void* MultiplayerActivityDetailsList_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return ObjectListGetAt(self, idx);
}

EXPORT void MultiplayerActivityDetailsList_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT int32_t MultiplayerActivityDetails_Closed(void* self)
{
    STUB_LOCK();
    ActivityDetails* details = Get<ActivityDetails>(self);
    return details && details->closed ? 1 : 0;
}

EXPORT const char16_t* MultiplayerActivityDetails_HandleId(void* self)
{
    STUB_LOCK();
    ActivityDetails* details = Get<ActivityDetails>(self);
    return details ? details->handleId.c_str() : nullptr;
}

EXPORT uint32_t MultiplayerActivityDetails_JoinRestriction(void* self)
{
    STUB_LOCK();
    ActivityDetails* details = Get<ActivityDetails>(self);
    return details ? details->joinRestriction : RESTRICTION_UNKNOWN;
}

EXPORT uint32_t MultiplayerActivityDetails_MaxMembersCount(void* self)
{
    STUB_LOCK();
    ActivityDetails* details = Get<ActivityDetails>(self);
    return details ? details->maxMembersCount : 0;
}

EXPORT uint32_t MultiplayerActivityDetails_MembersCount(void* self)
{
    STUB_LOCK();
    ActivityDetails* details = Get<ActivityDetails>(self);
    return details ? details->membersCount : 0;
}

EXPORT const char16_t* MultiplayerActivityDetails_OwnerXboxUserId(void* self)
{
    STUB_LOCK();
    ActivityDetails* details = Get<ActivityDetails>(self);
    return details ? details->ownerXboxUserId.c_str() : nullptr;
}

EXPORT void* MultiplayerActivityDetails_SessionReference(void* self)
{
    STUB_LOCK();
    auto details = Share<ActivityDetails>(self);
    return details ? NewPartHandle(details, &details->reference) : nullptr;
}

EXPORT uint32_t MultiplayerActivityDetails_TitleId(void* self)
{
    STUB_LOCK();
    ActivityDetails* details = Get<ActivityDetails>(self);
    return details ? details->titleId : 0;
}

EXPORT uint32_t MultiplayerActivityDetails_Visibility(void* self)
{
    STUB_LOCK();
    ActivityDetails* details = Get<ActivityDetails>(self);
    return details ? details->visibility : VISIBILITY_UNKNOWN;
}

EXPORT void MultiplayerActivityDetails_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// ---- invitations ----

EXPORT bool MultiplayerServiceManager_SendInvitesAsync(int32_t userId, void* sessionReference, const char16_t** xboxUserIds, uint32_t numXboxUserIds,
                                                       uint32_t titleId, const char16_t* contextStringId, const char16_t* activationContext,
                                                       ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    (void)userId;
    (void)titleId;
    (void)contextStringId;
    (void)activationContext;
    SessionReference* reference = Get<SessionReference>(sessionReference);
    std::vector<ustring> invited = ToStrings(xboxUserIds, numXboxUserIds);
    if (!reference || invited.empty() || std::count(invited.begin(), invited.end(), ustring()))
    {
        callback(E_INVALIDARG_RESULT, nullptr, userData);
        return true;
    }
    std::shared_ptr<Session> stored = StoredSession(*reference);
    if (!stored)
    {
        callback(E_NOT_FOUND_RESULT, nullptr, userData);
        return true;
    }
    std::vector<ustring> handles;
    for (size_t i = 0; i < invited.size(); ++i)
    {
        handles.push_back(NewSessionHandle(stored->reference));
    }
    callback(S_OK_RESULT, NewStringList(handles), userData);
    return true;
}

// Stands for the system's invite screen, which the stand-in cannot show.
EXPORT bool MultiplayerServiceManager_ShowSendGameInvitesAsync(int32_t userId, void* sessionReference, const char16_t* inviteDisplayTextId,
                                                               const char16_t* customActivationContext, GenericActionCallback callback,
                                                               void* userData)
{
    STUB_LOCK();
    (void)userId;
    (void)inviteDisplayTextId;
    (void)customActivationContext;
    SessionReference* reference = Get<SessionReference>(sessionReference);
    callback(!reference ? E_INVALIDARG_RESULT : StoredSession(*reference) ? S_OK_RESULT : E_NOT_FOUND_RESULT, userData);
    return true;
}

EXPORT const char16_t* InvitationHandleIdList_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return StringListGetAt(self, idx);
}

EXPORT uint32_t InvitationHandleIdList_Length(void* self)
{
    STUB_LOCK();
    return StringListLength(self);
}

EXPORT void InvitationHandleIdList_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// ---- transfer handles ----

// The handle id is handed over as a copy that the caller releases with _SetTransferHandleResult_ReleaseRef.
EXPORT BOOL32 MultiplayerServiceManager_SetTransferHandleAsync(int32_t userId, void* targetSessionReference, void* originSessionReference,
                                                               GenericStringCallback callback, void* userData)
{
    STUB_LOCK();
    (void)userId;
    SessionReference* target = Get<SessionReference>(targetSessionReference);
    SessionReference* origin = Get<SessionReference>(originSessionReference);
    if (!target || !origin)
    {
        callback(E_INVALIDARG_RESULT, nullptr, userData);
        return 1;
    }
    std::shared_ptr<Session> stored = StoredSession(*target);
    if (!stored || !StoredSession(*origin))
    {
        callback(E_NOT_FOUND_RESULT, nullptr, userData);
        return 1;
    }
    ustring id = NewSessionHandle(stored->reference);
    char16_t* copy = new char16_t[id.size() + 1];
    std::memcpy(copy, id.c_str(), (id.size() + 1) * sizeof(char16_t));
    callback(S_OK_RESULT, copy, userData);
    return 1;
}

EXPORT void MultiplayerServiceManager_SetTransferHandleResult_ReleaseRef(const char16_t* setTransferHandleResult)
{
    STUB_LOCK();
    delete[] setTransferHandleResult;
}
