// Stand-in for the native Multiplayer library and the online services behind it: the multiplayer
// manager. Its lobby and game are sessions in the one service state, written through WriteSession as
// the local users, so the service calls see them and it sees theirs. Each change queues events that
// DoWork hands over in order; matchmaking keeps a match ticket in the service state while it runs.
#include "Manager.h"

#include <algorithm>
#include <functional>
#include <map>
#include <nlohmann/json.hpp>

using nlohmann::json;

// Values of the managed enums (see DESIGN.md).
enum : uint32_t
{
    MATCH_NONE = 0, MATCH_SUBMITTING_TICKET, MATCH_SEARCHING, MATCH_FOUND, MATCH_JOINING, MATCH_WAITING_FOR_JOIN,
    MATCH_MEASURING, MATCH_UPLOADING_QOS, MATCH_WAITING_FOR_QOS, MATCH_EVALUATING, MATCH_COMPLETED, MATCH_RESUBMITTING,
    MATCH_EXPIRED, MATCH_CANCELED, MATCH_FAILED
};
enum : uint32_t { JOINABILITY_NONE = 0, JOINABILITY_CLOSED = 4 };
enum : uint32_t { FAILURE_UNKNOWN = 0, FAILURE_NONE = 1 };
enum : uint32_t { PRESERVE_ALWAYS = 1, PRESERVE_NEVER = 2 };

namespace
{
// The title's service configuration, under which the manager keeps its sessions.
const ustring MANAGER_SCID = u"00000000-0000-0000-0000-000000000001";
// Every local user is on the one device, reached at this address.
const char DEVICE_ADDRESS[] = "127.0.0.1:3074";

// What a lobby or game session handle stands for: the manager's current lobby or game. It holds the
// snapshot it last read, so strings it returns live as long as the handle.
struct SessionView
{
    bool game = false;
    std::shared_ptr<Session> held;
};

struct Match
{
    uint32_t status = MATCH_NONE;
    ustring ticketId;
    int64_t timeout = 0;
    uint64_t submitted = 0;
    std::shared_ptr<AddressMap> devices; // the devices to measure
};

struct ManagerState
{
    SessionReference lobbyRef; // an empty session name: none
    SessionReference gameRef;
    std::shared_ptr<Session> lobbySeen; // the sessions as last reported
    std::shared_ptr<Session> gameSeen;
    std::vector<int32_t> localUsers;
    std::vector<Handle> events;
    Match match;
    uint32_t joinability = JOINABILITY_NONE;
    bool autoFill = false;
};

ManagerState& State()
{
    static ManagerState state;
    return state;
}

ustring DeviceAddress()
{
    return FromUtf8(Base64Encode(DEVICE_ADDRESS));
}

bool IsLocalUser(int32_t userId)
{
    auto& users = State().localUsers;
    return std::find(users.begin(), users.end(), userId) != users.end();
}

bool IsLocal(const ustring& xboxUserId)
{
    int32_t userId = 0;
    return UserIdOfXboxUserId(xboxUserId, userId) && IsLocalUser(userId);
}

// The local users that are members of a session, in the manager's order.
std::vector<int32_t> LocalUsersIn(const Session* session)
{
    std::vector<int32_t> users;
    for (int32_t userId : State().localUsers)
    {
        if (session && FindMember(*session, XboxUserIdOf(userId)))
        {
            users.push_back(userId);
        }
    }
    return users;
}

ustring ErrorText(uint32_t code)
{
    switch (code)
    {
    case S_OK_RESULT:
        return u"";
    case E_INVALIDARG_RESULT:
        return u"Invalid argument";
    case E_NOT_FOUND_RESULT:
        return u"Not found";
    default:
        return u"The service did not take the write";
    }
}

void Queue(uint32_t type, uint32_t sessionType, uint32_t errorCode, uint64_t context = 0, Handle args = nullptr)
{
    auto event = std::make_shared<ManagerEvent>();
    event->type = type;
    event->sessionType = sessionType;
    event->errorCode = errorCode;
    event->errorMessage = ErrorText(errorCode);
    event->context = context;
    event->args = args;
    State().events.push_back(event);
}

Handle UserArgs(const ustring& xboxUserId)
{
    auto args = std::make_shared<UserEventArgs>();
    args->xboxUserId = xboxUserId;
    return args;
}

Handle FindMatchArgs(uint32_t matchStatus, uint32_t failureCause)
{
    auto args = std::make_shared<FindMatchCompletedArgs>();
    args->matchStatus = matchStatus;
    args->initializationFailureCause = failureCause;
    return args;
}

Handle MakeMember(const SessionMember& source)
{
    ManagerState& state = State();
    auto member = std::make_shared<ManagerMember>();
    member->memberId = source.memberId;
    member->xboxUserId = source.xboxUserId;
    member->gamertag = source.gamertag;
    member->deviceToken = source.deviceToken;
    member->connectionAddress = source.secureDeviceAddressBase64;
    member->propertiesJson = source.memberCustomPropertiesJson;
    member->status = source.status;
    member->local = IsLocal(source.xboxUserId);
    member->inLobby = state.lobbySeen && FindMember(*state.lobbySeen, source.xboxUserId);
    member->inGame = state.gameSeen && FindMember(*state.gameSeen, source.xboxUserId);
    return member;
}

// The first member on the host device, or null.
std::shared_ptr<SessionMember> HostOf(const Session& session)
{
    const ustring& token = session.properties.hostDeviceToken;
    for (auto& member : session.members)
    {
        if (!token.empty() && member->deviceToken == token)
        {
            return member;
        }
    }
    return nullptr;
}

std::shared_ptr<Session> EmptySession(const SessionReference& reference)
{
    auto session = std::make_shared<Session>();
    session->reference = reference;
    session->userId = State().localUsers.empty() ? 0 : State().localUsers.front();
    return session;
}

// The stored session as the manager's first user sees it; an empty one while none is stored.
std::shared_ptr<Session> Current(const SessionReference& reference)
{
    auto stored = StoredSession(reference);
    return stored ? CopySession(*stored, State().localUsers.empty() ? 0 : State().localUsers.front())
                  : EmptySession(reference);
}

// A document to write as that user: the stored session, or a new one.
std::shared_ptr<Session> Document(const SessionReference& reference, int32_t userId)
{
    if (auto stored = StoredSession(reference))
    {
        return CopySession(*stored, userId);
    }
    auto document = EmptySession(reference);
    document->userId = userId;
    document->multiplayerCorrelationId = NewId();
    document->startTime = NowFileTime();
    return document;
}

uint32_t Write(int32_t userId, const Session& document, uint32_t writeMode)
{
    uint32_t status = WRITE_STATUS_UNKNOWN;
    std::shared_ptr<Session> result;
    return WriteSession(userId, document, writeMode, u"", status, result);
}

// Makes that user an active member on this device.
void JoinAsActive(Session& document, int32_t userId)
{
    auto member = FindMember(document, XboxUserIdOf(userId));
    if (!member)
    {
        member = AddMember(document, XboxUserIdOf(userId), MEMBER_ACTIVE);
    }
    member->status = MEMBER_ACTIVE;
    if (member->secureDeviceAddressBase64.empty())
    {
        member->secureDeviceAddressBase64 = DeviceAddress();
    }
}

// Takes those local users out of a stored session.
uint32_t RemoveLocalMembers(const SessionReference& reference, const std::vector<int32_t>& users)
{
    auto stored = reference.sessionName.empty() || users.empty() ? nullptr : StoredSession(reference);
    if (!stored)
    {
        return S_OK_RESULT;
    }
    auto document = CopySession(*stored, users.front());
    auto& members = document->members;
    members.erase(std::remove_if(members.begin(), members.end(),
                                 [&](const std::shared_ptr<SessionMember>& member)
                                 {
                                     int32_t userId = 0;
                                     return UserIdOfXboxUserId(member->xboxUserId, userId) &&
                                            std::find(users.begin(), users.end(), userId) != users.end();
                                 }),
                  members.end());
    return Write(users.front(), *document, WRITE_UPDATE_EXISTING);
}

// Reads the lobby or game again and queues an event for each change since it was last read.
void Sync(bool game)
{
    ManagerState& state = State();
    const SessionReference& reference = game ? state.gameRef : state.lobbyRef;
    if (reference.sessionName.empty())
    {
        return;
    }
    std::shared_ptr<Session>& seen = game ? state.gameSeen : state.lobbySeen;
    auto old = seen ? seen : EmptySession(reference);
    seen = Current(reference);
    uint32_t sessionType = game ? SESSION_TYPE_GAME : SESSION_TYPE_LOBBY;

    auto joined = std::make_shared<MembersEventArgs>();
    auto left = std::make_shared<MembersEventArgs>();
    std::vector<Handle> changed;
    for (auto& member : seen->members)
    {
        auto before = FindMember(*old, member->xboxUserId);
        if (!before)
        {
            joined->members.push_back(MakeMember(*member));
        }
        else if (before->memberCustomPropertiesJson != member->memberCustomPropertiesJson)
        {
            auto args = std::make_shared<MemberPropertyChangedArgs>();
            args->member = MakeMember(*member);
            args->propertiesJson = member->memberCustomPropertiesJson;
            changed.push_back(args);
        }
    }
    for (auto& member : old->members)
    {
        if (!FindMember(*seen, member->xboxUserId))
        {
            left->members.push_back(MakeMember(*member));
        }
    }
    if (!joined->members.empty())
    {
        Queue(EVENT_MEMBER_JOINED, sessionType, S_OK_RESULT, 0, joined);
    }
    if (!left->members.empty())
    {
        Queue(EVENT_MEMBER_LEFT, sessionType, S_OK_RESULT, 0, left);
    }
    for (auto& args : changed)
    {
        Queue(EVENT_MEMBER_PROPERTY_CHANGED, sessionType, S_OK_RESULT, 0, args);
    }
    if (old->properties.sessionCustomPropertiesJson != seen->properties.sessionCustomPropertiesJson)
    {
        auto args = std::make_shared<SessionPropertyChangedArgs>();
        args->propertiesJson = seen->properties.sessionCustomPropertiesJson;
        Queue(EVENT_SESSION_PROPERTY_CHANGED, sessionType, S_OK_RESULT, 0, args);
    }
    if (old->properties.hostDeviceToken != seen->properties.hostDeviceToken)
    {
        auto args = std::make_shared<HostChangedArgs>();
        if (auto host = HostOf(*seen))
        {
            args->host = MakeMember(*host);
        }
        Queue(EVENT_HOST_CHANGED, sessionType, S_OK_RESULT, 0, args);
    }
}

// Sets or, with no value, deletes a property of a JSON object text.
uint32_t ChangeJson(ustring& objectJson, const char16_t* name, const char16_t* valueJson, bool remove)
{
    if (W(name).empty())
    {
        return E_INVALIDARG_RESULT;
    }
    json value = remove ? json() : json::parse(ToUtf8(W(valueJson)), nullptr, false);
    if (value.is_discarded())
    {
        return E_INVALIDARG_RESULT;
    }
    json object = json::parse(ToUtf8(objectJson), nullptr, false);
    if (!object.is_object())
    {
        object = json::object();
    }
    if (remove)
    {
        object.erase(ToUtf8(W(name)));
    }
    else
    {
        object[ToUtf8(W(name))] = value;
    }
    objectJson = FromUtf8(object.dump());
    return S_OK_RESULT;
}

// Changes that local user's member of the lobby and writes it.
uint32_t WriteLocalMember(int32_t userId, const std::function<uint32_t(SessionMember&)>& change)
{
    auto stored = IsLocalUser(userId) ? StoredSession(State().lobbyRef) : nullptr;
    auto document = stored ? CopySession(*stored, userId) : nullptr;
    auto member = document ? FindMember(*document, XboxUserIdOf(userId)) : nullptr;
    if (!member)
    {
        return E_NOT_FOUND_RESULT;
    }
    uint32_t result = change(*member);
    return result != S_OK_RESULT ? result : Write(userId, *document, WRITE_UPDATE_EXISTING);
}

// Changes the lobby or game and writes it as a local user in it. A synchronized write starts from the
// session as last read and fails if it changed since.
uint32_t WriteSessionChange(bool game, bool synchronized, const std::function<uint32_t(Session&)>& change)
{
    ManagerState& state = State();
    const SessionReference& reference = game ? state.gameRef : state.lobbyRef;
    auto stored = reference.sessionName.empty() ? nullptr : StoredSession(reference);
    std::vector<int32_t> writers = LocalUsersIn(stored.get());
    if (writers.empty())
    {
        return E_NOT_FOUND_RESULT;
    }
    auto& seen = game ? state.gameSeen : state.lobbySeen;
    auto document = CopySession(synchronized && seen ? *seen : *stored, writers.front());
    uint32_t result = change(*document);
    if (result != S_OK_RESULT)
    {
        return result;
    }
    return Write(writers.front(), *document, synchronized ? WRITE_SYNCHRONIZED_UPDATE : WRITE_UPDATE_EXISTING);
}

// Joins the local users to a game session, made if it is not stored, reserving the others listed;
// that session is then the manager's game.
uint32_t EnterGame(const SessionReference& reference, const std::vector<ustring>& others,
                   const std::vector<QualityOfServiceMeasurements>& measurements)
{
    ManagerState& state = State();
    if (state.localUsers.empty())
    {
        return E_NOT_FOUND_RESULT;
    }
    auto document = Document(reference, state.localUsers.front());
    for (int32_t userId : state.localUsers)
    {
        JoinAsActive(*document, userId);
        if (!measurements.empty())
        {
            FindMember(*document, XboxUserIdOf(userId))->qualityOfServiceMeasurements = measurements;
        }
    }
    for (auto& xboxUserId : others)
    {
        if (!xboxUserId.empty() && !FindMember(*document, xboxUserId))
        {
            AddMember(*document, xboxUserId, MEMBER_RESERVED);
        }
    }
    uint32_t result = Write(state.localUsers.front(), *document, WRITE_UPDATE_OR_CREATE_NEW);
    if (result == S_OK_RESULT && ReferenceKey(reference) != ReferenceKey(state.gameRef))
    {
        RemoveLocalMembers(state.gameRef, state.localUsers);
        state.gameRef = reference;
        state.gameSeen = EmptySession(reference);
    }
    return result;
}

// Joins the users to the lobby that a handle resolves to, leaving the current lobby.
void JoinLobbyByHandle(const ustring& handleId, const std::vector<int32_t>& joiners, const ustring& invitedXboxUserId)
{
    ManagerState& state = State();
    auto joinedArgs = std::make_shared<JoinLobbyCompletedArgs>();
    joinedArgs->invitedXboxUserId = invitedXboxUserId;
    auto handle = Service().handles.find(handleId);
    auto target = handle != Service().handles.end() ? StoredSession(handle->second) : nullptr;
    uint32_t result = handleId.empty() || joiners.empty() ? E_INVALIDARG_RESULT : !target ? E_NOT_FOUND_RESULT : S_OK_RESULT;
    std::vector<int32_t> newcomers;
    if (result == S_OK_RESULT)
    {
        SessionReference reference = handle->second;
        for (int32_t userId : joiners)
        {
            if (!IsLocalUser(userId) && std::find(newcomers.begin(), newcomers.end(), userId) == newcomers.end())
            {
                newcomers.push_back(userId);
            }
        }
        std::vector<int32_t> users = state.localUsers;
        users.insert(users.end(), newcomers.begin(), newcomers.end());
        auto document = CopySession(*target, users.front());
        for (int32_t userId : users)
        {
            JoinAsActive(*document, userId);
        }
        result = Write(users.front(), *document, WRITE_UPDATE_EXISTING);
        if (result == S_OK_RESULT)
        {
            if (ReferenceKey(reference) != ReferenceKey(state.lobbyRef))
            {
                RemoveLocalMembers(state.lobbyRef, state.localUsers);
                state.lobbyRef = reference;
                state.lobbySeen = EmptySession(reference);
            }
            state.localUsers = users;
            PartyChanged();
        }
        else
        {
            newcomers.clear();
        }
    }
    Queue(EVENT_JOIN_LOBBY_COMPLETED, SESSION_TYPE_LOBBY, result, 0, joinedArgs);
    for (int32_t userId : newcomers)
    {
        Queue(EVENT_USER_ADDED, SESSION_TYPE_LOBBY, S_OK_RESULT, 0, UserArgs(XboxUserIdOf(userId)));
    }
    Sync(false);
}

std::vector<int32_t> UserIdsOf(const char16_t** xboxUserIds, int32_t count)
{
    std::vector<int32_t> users;
    for (auto& xboxUserId : ToStrings(xboxUserIds, count > 0 ? static_cast<uint32_t>(count) : 0))
    {
        int32_t userId = 0;
        if (UserIdOfXboxUserId(xboxUserId, userId))
        {
            users.push_back(userId);
        }
    }
    return users;
}

// The query values of a protocol activation URI
// (ms-xbl-multiplayer://inviteHandleAccept/?invitedXuid=X&handle=H&senderXuid=S).
ustring UriValue(const ustring& uri, const ustring& name)
{
    if (!EqualsIgnoreCase(uri.substr(0, 21), u"ms-xbl-multiplayer://"))
    {
        return u"";
    }
    size_t start = uri.find(u'?');
    while (start != ustring::npos)
    {
        size_t end = uri.find(u'&', start + 1);
        ustring pair = uri.substr(start + 1, end == ustring::npos ? ustring::npos : end - start - 1);
        size_t equals = pair.find(u'=');
        if (equals != ustring::npos && EqualsIgnoreCase(pair.substr(0, equals), name))
        {
            return pair.substr(equals + 1);
        }
        start = end;
    }
    return u"";
}

bool Matching()
{
    uint32_t status = State().match.status;
    return status >= MATCH_SUBMITTING_TICKET && status <= MATCH_MEASURING;
}

std::vector<MatchTicket>::iterator FindTicket(const ustring& ticketId)
{
    auto& tickets = Service().tickets;
    return std::find_if(tickets.begin(), tickets.end(), [&](const MatchTicket& ticket) { return ticket.ticketId == ticketId; });
}

// What the matchmaking service shows on the lobby (the ticket session) while and after it searches.
void SetLobbyMatchmaking(uint32_t status, int64_t typicalWait, const SessionReference* target)
{
    if (auto lobby = State().lobbyRef.sessionName.empty() ? nullptr : StoredSession(State().lobbyRef))
    {
        lobby->matchmakingServer.status = status;
        lobby->matchmakingServer.typicalWait = typicalWait;
        lobby->matchmakingServer.targetSessionRef = target ? std::make_shared<SessionReference>(*target) : nullptr;
    }
}

// Ends the match: its ticket leaves the service and FindMatchCompleted reports how it ended.
void EndMatch(uint32_t status, uint32_t errorCode)
{
    Match& match = State().match;
    auto ticket = FindTicket(match.ticketId);
    if (ticket != Service().tickets.end())
    {
        Service().tickets.erase(ticket);
        SetLobbyMatchmaking(status == MATCH_COMPLETED ? MATCHMAKING_FOUND : status == MATCH_EXPIRED ? MATCHMAKING_EXPIRED : MATCHMAKING_CANCELED,
                            0, status == MATCH_COMPLETED ? &State().gameRef : nullptr);
    }
    match = Match();
    match.status = status;
    Queue(EVENT_FIND_MATCH_COMPLETED, SESSION_TYPE_MATCH, errorCode, 0,
          FindMatchArgs(status, status == MATCH_FAILED ? FAILURE_UNKNOWN : FAILURE_NONE));
}

// One step of a running match for each DoWork: the ticket is submitted, searches, is found (the
// stand-in has no other players: the lobby's members are the match) and asks for measurements.
void StepMatch()
{
    ManagerState& state = State();
    Match& match = state.match;
    bool ticketKept = FindTicket(match.ticketId) != Service().tickets.end();
    switch (match.status)
    {
    case MATCH_SUBMITTING_TICKET:
    case MATCH_SEARCHING:
        if (!ticketKept)
        {
            EndMatch(MATCH_CANCELED, S_OK_RESULT);
        }
        else if (match.timeout > 0 && NowFileTime() - match.submitted >= static_cast<uint64_t>(match.timeout))
        {
            EndMatch(MATCH_EXPIRED, S_OK_RESULT);
        }
        else
        {
            match.status = match.status == MATCH_SUBMITTING_TICKET ? MATCH_SEARCHING : MATCH_FOUND;
        }
        break;
    case MATCH_FOUND:
    {
        std::map<ustring, ustring> devices;
        if (auto lobby = StoredSession(state.lobbyRef))
        {
            for (auto& member : lobby->members)
            {
                devices[member->secureDeviceAddressBase64.empty() ? DeviceAddress() : member->secureDeviceAddressBase64] =
                    member->deviceToken;
            }
        }
        match.devices = std::make_shared<AddressMap>();
        match.devices->entries.assign(devices.begin(), devices.end());
        match.status = MATCH_MEASURING;
        auto args = std::make_shared<PerformQosArgs>();
        args->addressToDeviceTokens = match.devices;
        Queue(EVENT_PERFORM_QOS_MEASUREMENTS, SESSION_TYPE_MATCH, S_OK_RESULT, 0, args);
        break;
    }
    default:
        break;
    }
}

std::shared_ptr<Session> Seen(void* self)
{
    SessionView* view = Get<SessionView>(self);
    if (!view)
    {
        return nullptr;
    }
    ManagerState& state = State();
    view->held = view->game ? (state.gameRef.sessionName.empty() ? nullptr : state.gameSeen) : state.lobbySeen;
    return view->held;
}

bool IsGameView(void* self, bool game)
{
    SessionView* view = Get<SessionView>(self);
    return view && view->game == game;
}

void* NewView(bool game)
{
    auto view = std::make_shared<SessionView>();
    view->game = game;
    return NewHandle(view);
}

// ---- reads and writes shared by the lobby and the game ----

const char16_t* CorrelationIdOf(void* self)
{
    auto session = Seen(self);
    return session ? session->multiplayerCorrelationId.c_str() : nullptr;
}

void* ReferenceOf(void* self)
{
    auto session = Seen(self);
    return session ? NewPartHandle(session, &session->reference) : nullptr;
}

void* ConstantsOf(void* self)
{
    auto session = Seen(self);
    return session ? NewPartHandle(session, &session->constants) : nullptr;
}

const char16_t* PropertiesOf(void* self)
{
    auto session = Seen(self);
    return session ? session->properties.sessionCustomPropertiesJson.c_str() : nullptr;
}

void* HostMemberOf(void* self)
{
    auto session = Seen(self);
    auto host = session ? HostOf(*session) : nullptr;
    return host ? new Handle(MakeMember(*host)) : nullptr;
}

void* MembersOf(void* self, bool localOnly)
{
    auto session = Seen(self);
    std::vector<Handle> members;
    for (auto& member : session ? session->members : std::vector<std::shared_ptr<SessionMember>>())
    {
        if (!localOnly || IsLocal(member->xboxUserId))
        {
            members.push_back(MakeMember(*member));
        }
    }
    return NewObjectList(members);
}

bool IsHostIn(void* self, const char16_t* xboxUserId)
{
    auto session = Seen(self);
    auto member = session ? FindMember(*session, W(xboxUserId)) : nullptr;
    return member && !member->deviceToken.empty() && member->deviceToken == session->properties.hostDeviceToken;
}

void SetPropertiesIn(void* self, bool game, bool synchronized, const char16_t* name, const char16_t* valueJson, uint64_t context)
{
    uint32_t result = IsGameView(self, game)
                          ? WriteSessionChange(game, synchronized,
                                               [&](Session& document)
                                               {
                                                   return ChangeJson(document.properties.sessionCustomPropertiesJson,
                                                                     name, valueJson, false);
                                               })
                          : E_INVALIDARG_RESULT;
    Queue(synchronized ? EVENT_SESSION_SYNCHRONIZED_PROPERTY_WRITE_COMPLETED : EVENT_SESSION_PROPERTY_WRITE_COMPLETED,
          game ? SESSION_TYPE_GAME : SESSION_TYPE_LOBBY, result, context);
    Sync(game);
}

void SetSynchronizedHostIn(void* self, bool game, void* gameHost, uint64_t context)
{
    ManagerMember* host = Get<ManagerMember>(gameHost);
    uint32_t result = IsGameView(self, game) && host
                          ? WriteSessionChange(game, true,
                                               [&](Session& document)
                                               {
                                                   auto member = FindMember(document, host->xboxUserId);
                                                   if (!member)
                                                   {
                                                       return E_NOT_FOUND_RESULT;
                                                   }
                                                   document.properties.hostDeviceToken = member->deviceToken;
                                                   return S_OK_RESULT;
                                               })
                          : E_INVALIDARG_RESULT;
    Queue(EVENT_SYNCHRONIZED_HOST_WRITE_COMPLETED, game ? SESSION_TYPE_GAME : SESSION_TYPE_LOBBY, result, context);
    Sync(game);
}
}

std::vector<int32_t> ManagerLocalUsers()
{
    STUB_LOCK();
    return State().localUsers;
}

// ---- the manager ----

// Starts an empty lobby of that template, leaving the lobby, game and match there were (the local users
// with them).
EXPORT void MultiplayerManager_Initialize(const char16_t* lobbySessionTemplateName)
{
    STUB_LOCK();
    ustring templateName = W(lobbySessionTemplateName);
    if (templateName.empty())
    {
        return;
    }
    ManagerState& state = State();
    RemoveLocalMembers(state.lobbyRef, state.localUsers);
    RemoveLocalMembers(state.gameRef, state.localUsers);
    auto ticket = FindTicket(state.match.ticketId);
    if (ticket != Service().tickets.end())
    {
        Service().tickets.erase(ticket);
    }
    bool autoFill = state.autoFill;
    state = ManagerState();
    state.autoFill = autoFill;
    state.lobbyRef = {MANAGER_SCID, templateName, NewId()};
    state.lobbySeen = EmptySession(state.lobbyRef);
    PartyChanged();
}

EXPORT void* MultiplayerManager_DoWork()
{
    STUB_LOCK();
    ManagerState& state = State();
    StepMatch();
    Sync(false);
    Sync(true);
    if (state.events.empty())
    {
        return nullptr;
    }
    void* events = NewObjectList(state.events);
    state.events.clear();
    return events;
}

EXPORT void* MultiplayerManager_LobbySession()
{
    STUB_LOCK();
    return State().lobbyRef.sessionName.empty() ? nullptr : NewView(false);
}

EXPORT void* MultiplayerManager_GameSession()
{
    STUB_LOCK();
    return State().gameRef.sessionName.empty() ? nullptr : NewView(true);
}

EXPORT void MultiplayerManager_JoinLobby(const char16_t* handleId, int32_t userId)
{
    STUB_LOCK();
    JoinLobbyByHandle(W(handleId), userId >= 0 ? std::vector<int32_t>{userId} : std::vector<int32_t>(),
                      userId >= 0 ? XboxUserIdOf(userId) : u"");
}

EXPORT void MultiplayerManager_JoinLobbyFromProtocolActivationUri(const char16_t* uri, int32_t userId)
{
    STUB_LOCK();
    ustring invited = UriValue(W(uri), u"invitedXuid");
    JoinLobbyByHandle(UriValue(W(uri), u"handle"), userId >= 0 ? std::vector<int32_t>{userId} : std::vector<int32_t>(),
                      invited.empty() && userId >= 0 ? XboxUserIdOf(userId) : invited);
}

EXPORT void MultiplayerManager_JoinLobbyForUsers(const char16_t* handleId, const char16_t** userXuids, int32_t numUserXuids)
{
    STUB_LOCK();
    auto users = UserIdsOf(userXuids, numUserXuids);
    JoinLobbyByHandle(W(handleId), users, users.empty() ? u"" : XboxUserIdOf(users.front()));
}

EXPORT void MultiplayerManager_JoinLobbyFromProtocolActivationUriForUsers(const char16_t* uri, const char16_t** userXuids,
                                                                          int32_t numUserXuids)
{
    STUB_LOCK();
    JoinLobbyByHandle(UriValue(W(uri), u"handle"), UserIdsOf(userXuids, numUserXuids), UriValue(W(uri), u"invitedXuid"));
}

// Makes a game session of that template with the lobby's members: the local ones join, the others
// are reserved.
EXPORT void MultiplayerManager_JoinGameFromLobby(const char16_t* sessionTemplateName)
{
    STUB_LOCK();
    ManagerState& state = State();
    uint32_t result = E_INVALIDARG_RESULT;
    if (!W(sessionTemplateName).empty())
    {
        auto lobby = StoredSession(state.lobbyRef);
        std::vector<ustring> others;
        for (auto& member : lobby ? lobby->members : std::vector<std::shared_ptr<SessionMember>>())
        {
            others.push_back(member->xboxUserId);
        }
        result = LocalUsersIn(lobby.get()).empty()
                     ? E_NOT_FOUND_RESULT
                     : EnterGame({state.lobbyRef.serviceConfigurationId, W(sessionTemplateName), NewId()}, others, {});
    }
    Sync(true);
    Queue(EVENT_JOIN_GAME_COMPLETED, SESSION_TYPE_GAME, result);
}

EXPORT void MultiplayerManager_JoinGame(const char16_t* sessionName, const char16_t* sessionTemplateName,
                                        const char16_t** xboxUserIds, uint32_t numXboxUserIds)
{
    STUB_LOCK();
    uint32_t result = E_INVALIDARG_RESULT;
    if (!W(sessionName).empty() && !W(sessionTemplateName).empty())
    {
        result = EnterGame({MANAGER_SCID, W(sessionTemplateName), W(sessionName)}, ToStrings(xboxUserIds, numXboxUserIds), {});
    }
    Sync(true);
    Queue(EVENT_JOIN_GAME_COMPLETED, SESSION_TYPE_GAME, result);
}

EXPORT void MultiplayerManager_LeaveGame()
{
    STUB_LOCK();
    ManagerState& state = State();
    uint32_t result = E_NOT_FOUND_RESULT;
    if (!state.gameRef.sessionName.empty())
    {
        result = RemoveLocalMembers(state.gameRef, state.localUsers);
        state.gameRef = SessionReference();
        state.gameSeen = nullptr;
    }
    Queue(EVENT_LEAVE_GAME_COMPLETED, SESSION_TYPE_GAME, result);
}

// Invites the party (the local users) to the game: each gets an invitation handle for it.
EXPORT void MultiplayerManager_InvitePartyToGame()
{
    STUB_LOCK();
    ManagerState& state = State();
    auto game = state.gameRef.sessionName.empty() ? nullptr : StoredSession(state.gameRef);
    uint32_t result = LocalUsersIn(game.get()).empty() ? E_NOT_FOUND_RESULT : S_OK_RESULT;
    for (size_t i = 0; result == S_OK_RESULT && i < state.localUsers.size(); ++i)
    {
        NewSessionHandle(state.gameRef);
    }
    Queue(EVENT_INVITE_SENT, SESSION_TYPE_GAME, result);
}

EXPORT void MultiplayerManager_SetJoinInProgress(uint32_t joinability)
{
    STUB_LOCK();
    ManagerState& state = State();
    if (joinability > JOINABILITY_CLOSED || joinability == state.joinability || state.lobbyRef.sessionName.empty())
    {
        return;
    }
    state.joinability = joinability;
    Queue(EVENT_JOINABILITY_STATE_CHANGED, SESSION_TYPE_LOBBY, S_OK_RESULT);
}

EXPORT uint32_t MultiplayerManager_Joinability()
{
    STUB_LOCK();
    return State().joinability;
}

EXPORT bool MultiplayerManager_AutoFillMembersDuringMatchmaking()
{
    STUB_LOCK();
    return State().autoFill;
}

EXPORT void MultiplayerManager_SetAutoFillMembersDuringMatchmaking(bool val)
{
    STUB_LOCK();
    State().autoFill = val;
}

// Puts a match ticket for the lobby into the hopper; DoWork then moves the match on.
EXPORT void MultiplayerManager_FindMatch(const char16_t* hopperName, const char16_t* attributes, int64_t timeout)
{
    STUB_LOCK();
    ManagerState& state = State();
    if (Matching())
    {
        return;
    }
    auto lobby = state.lobbyRef.sessionName.empty() ? nullptr : StoredSession(state.lobbyRef);
    uint32_t result = W(hopperName).empty() || timeout < 0 ? E_INVALIDARG_RESULT
                      : LocalUsersIn(lobby.get()).empty()   ? E_NOT_FOUND_RESULT
                                                            : S_OK_RESULT;
    if (result != S_OK_RESULT)
    {
        EndMatch(MATCH_FAILED, result);
        return;
    }
    MatchTicket ticket;
    ticket.ticketId = NewId();
    ticket.serviceConfigurationId = state.lobbyRef.serviceConfigurationId;
    ticket.hopperName = W(hopperName);
    ticket.ticketTimeout = timeout;
    ticket.preserveSession = state.autoFill ? PRESERVE_ALWAYS : PRESERVE_NEVER;
    ticket.ticketAttributesJson = W(attributes);
    ticket.ticketSession = state.lobbyRef;
    ticket.createdTime = NowFileTime();
    Service().tickets.push_back(ticket);
    SetLobbyMatchmaking(MATCHMAKING_SEARCHING, timeout, nullptr);
    state.match = Match();
    state.match.status = MATCH_SUBMITTING_TICKET;
    state.match.ticketId = ticket.ticketId;
    state.match.timeout = timeout;
    state.match.submitted = ticket.createdTime;
}

EXPORT void MultiplayerManager_CancelMatch()
{
    STUB_LOCK();
    if (Matching())
    {
        EndMatch(MATCH_CANCELED, S_OK_RESULT);
    }
}

EXPORT uint32_t MultiplayerManager_MatchStatus()
{
    STUB_LOCK();
    return State().match.status;
}

// The ticket's estimated wait: with no other players a ticket waits out its timeout.
EXPORT int64_t MultiplayerManager_EstimatedMatchWaitTime()
{
    STUB_LOCK();
    return Matching() ? State().match.timeout : 0;
}

// Measurements for every device asked about complete the match: a game session of the lobby's
// members, with the local members' measurements.
EXPORT void MultiplayerManager_SetQualityOfServiceMeasurements(void** measurements, int32_t numMeasurements)
{
    STUB_LOCK();
    ManagerState& state = State();
    if (state.match.status != MATCH_MEASURING || !measurements || numMeasurements <= 0)
    {
        return;
    }
    std::vector<QualityOfServiceMeasurements> given;
    for (int32_t i = 0; i < numMeasurements; ++i)
    {
        if (QualityOfServiceMeasurements* measurement = Get<QualityOfServiceMeasurements>(measurements[i]))
        {
            given.push_back(*measurement);
        }
    }
    for (auto& device : state.match.devices->entries)
    {
        if (std::none_of(given.begin(), given.end(),
                         [&](const QualityOfServiceMeasurements& measurement) { return measurement.memberDeviceToken == device.second; }))
        {
            return;
        }
    }
    auto lobby = StoredSession(state.lobbyRef);
    std::vector<ustring> others;
    for (auto& member : lobby ? lobby->members : std::vector<std::shared_ptr<SessionMember>>())
    {
        others.push_back(member->xboxUserId);
    }
    uint32_t result = EnterGame({state.lobbyRef.serviceConfigurationId, state.lobbyRef.sessionTemplateName, NewId()}, others, given);
    Sync(true);
    EndMatch(result == S_OK_RESULT ? MATCH_COMPLETED : MATCH_FAILED, result);
}

// ---- the lobby ----

EXPORT const char16_t* MultiplayerLobbySession_CorrelationId(void* self)
{
    STUB_LOCK();
    return CorrelationIdOf(self);
}

EXPORT void* MultiplayerLobbySession_SessionReference(void* self)
{
    STUB_LOCK();
    return ReferenceOf(self);
}

EXPORT void* MultiplayerLobbySession_Host(void* self)
{
    STUB_LOCK();
    return HostMemberOf(self);
}

EXPORT const char16_t* MultiplayerLobbySession_Properties(void* self)
{
    STUB_LOCK();
    return PropertiesOf(self);
}

EXPORT void* MultiplayerLobbySession_SessionConstants(void* self)
{
    STUB_LOCK();
    return ConstantsOf(self);
}

EXPORT void MultiplayerLobbySession_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* MultiplayerLobbySession_LocalMembers(void* self)
{
    STUB_LOCK();
    return MembersOf(self, true);
}

EXPORT void* MultiplayerLobbySession_Members(void* self)
{
    STUB_LOCK();
    return MembersOf(self, false);
}

EXPORT void MultiplayerLobbySession_AddLocalUser(void* self, int32_t userId)
{
    STUB_LOCK();
    ManagerState& state = State();
    if (!IsGameView(self, false) || state.lobbyRef.sessionName.empty() || userId < 0 || IsLocalUser(userId))
    {
        return;
    }
    auto document = Document(state.lobbyRef, userId);
    JoinAsActive(*document, userId);
    uint32_t result = Write(userId, *document, WRITE_UPDATE_OR_CREATE_NEW);
    if (result == S_OK_RESULT)
    {
        state.localUsers.push_back(userId);
        PartyChanged();
    }
    Queue(EVENT_USER_ADDED, SESSION_TYPE_LOBBY, result, 0, UserArgs(XboxUserIdOf(userId)));
    Sync(false);
}

EXPORT void MultiplayerLobbySession_RemoveLocalUser(void* self, int32_t userId)
{
    STUB_LOCK();
    ManagerState& state = State();
    if (!IsGameView(self, false) || !IsLocalUser(userId))
    {
        return;
    }
    uint32_t result = RemoveLocalMembers(state.lobbyRef, {userId});
    RemoveLocalMembers(state.gameRef, {userId});
    Sync(false);
    Sync(true);
    state.localUsers.erase(std::find(state.localUsers.begin(), state.localUsers.end(), userId));
    PartyChanged();
    Queue(EVENT_USER_REMOVED, SESSION_TYPE_LOBBY, result, 0, UserArgs(XboxUserIdOf(userId)));
}

EXPORT void MultiplayerLobbySession_SetLocalMemberProperties(void* self, int32_t userId, const char16_t* name,
                                                             const char16_t* valueJson, uint64_t context)
{
    STUB_LOCK();
    uint32_t result = !IsGameView(self, false) ? E_INVALIDARG_RESULT
                      : WriteLocalMember(userId, [&](SessionMember& member)
                                         { return ChangeJson(member.memberCustomPropertiesJson, name, valueJson, false); });
    Queue(EVENT_LOCAL_MEMBER_PROPERTY_WRITE_COMPLETED, SESSION_TYPE_LOBBY, result, context);
    Sync(false);
}

EXPORT void MultiplayerLobbySession_DeleteLocalMemberProperties(void* self, int32_t userId, const char16_t* name, uint64_t context)
{
    STUB_LOCK();
    uint32_t result = !IsGameView(self, false) ? E_INVALIDARG_RESULT
                      : WriteLocalMember(userId, [&](SessionMember& member)
                                         { return ChangeJson(member.memberCustomPropertiesJson, name, nullptr, true); });
    Queue(EVENT_LOCAL_MEMBER_PROPERTY_WRITE_COMPLETED, SESSION_TYPE_LOBBY, result, context);
    Sync(false);
}

EXPORT void MultiplayerLobbySession_SetLocalMemberConnectionAddress(void* self, int32_t userId, const char16_t* connectionAddress,
                                                                    uint64_t context)
{
    STUB_LOCK();
    uint32_t result = !IsGameView(self, false) || W(connectionAddress).empty()
                          ? E_INVALIDARG_RESULT
                          : WriteLocalMember(userId,
                                             [&](SessionMember& member)
                                             {
                                                 member.secureDeviceAddressBase64 = W(connectionAddress);
                                                 return S_OK_RESULT;
                                             });
    Queue(EVENT_LOCAL_MEMBER_CONNECTION_ADDRESS_WRITE_COMPLETED, SESSION_TYPE_LOBBY, result, context);
    Sync(false);
}

EXPORT bool MultiplayerLobbySession_IsHost(void* self, const char16_t* xboxUserId)
{
    STUB_LOCK();
    return IsHostIn(self, xboxUserId);
}

EXPORT void MultiplayerLobbySession_SetProperties(void* self, const char16_t* name, const char16_t* valueJson, uint64_t context)
{
    STUB_LOCK();
    SetPropertiesIn(self, false, false, name, valueJson, context);
}

EXPORT void MultiplayerLobbySession_SetSynchronizedProperties(void* self, const char16_t* name, const char16_t* valueJson,
                                                              uint64_t context)
{
    STUB_LOCK();
    SetPropertiesIn(self, false, true, name, valueJson, context);
}

EXPORT void MultiplayerLobbySession_SetSynchronizedHost(void* self, void* gameHost, uint64_t context)
{
    STUB_LOCK();
    SetSynchronizedHostIn(self, false, gameHost, context);
}

// Gives each invited user an invitation handle for the lobby.
EXPORT void MultiplayerLobbySession_InviteUsers(void* self, int32_t userId, const char16_t** xboxUserIds, int32_t numXboxUserIds,
                                                const char16_t* contextStringId, const char16_t* customActivationContext)
{
    STUB_LOCK();
    ManagerState& state = State();
    auto invited = ToStrings(xboxUserIds, numXboxUserIds > 0 ? static_cast<uint32_t>(numXboxUserIds) : 0);
    auto lobby = IsLocalUser(userId) ? StoredSession(state.lobbyRef) : nullptr;
    uint32_t result = !IsGameView(self, false) || invited.empty() ? E_INVALIDARG_RESULT
                      : !lobby || !FindMember(*lobby, XboxUserIdOf(userId)) ? E_NOT_FOUND_RESULT
                                                                             : S_OK_RESULT;
    for (size_t i = 0; result == S_OK_RESULT && i < invited.size(); ++i)
    {
        NewSessionHandle(state.lobbyRef);
    }
    Queue(EVENT_INVITE_SENT, SESSION_TYPE_LOBBY, result);
}

// Stands for the system's friend picker: the user's friends are invited to the lobby.
EXPORT void MultiplayerLobbySession_InviteFriends(void* self, int32_t userId, const char16_t* contextStringId,
                                                  const char16_t* customActivationContext)
{
    STUB_LOCK();
    auto lobby = IsLocalUser(userId) ? StoredSession(State().lobbyRef) : nullptr;
    uint32_t result = !IsGameView(self, false) ? E_INVALIDARG_RESULT
                      : !lobby || !FindMember(*lobby, XboxUserIdOf(userId)) ? E_NOT_FOUND_RESULT
                                                                             : S_OK_RESULT;
    Queue(EVENT_INVITE_SENT, SESSION_TYPE_LOBBY, result);
}

// ---- the game ----

EXPORT const char16_t* MultiplayerGameSession_CorrelationId(void* self)
{
    STUB_LOCK();
    return CorrelationIdOf(self);
}

EXPORT void* MultiplayerGameSession_SessionReference(void* self)
{
    STUB_LOCK();
    return ReferenceOf(self);
}

EXPORT void* MultiplayerGameSession_Host(void* self)
{
    STUB_LOCK();
    return HostMemberOf(self);
}

EXPORT const char16_t* MultiplayerGameSession_Properties(void* self)
{
    STUB_LOCK();
    return PropertiesOf(self);
}

EXPORT void* MultiplayerGameSession_SessionConstants(void* self)
{
    STUB_LOCK();
    return ConstantsOf(self);
}

EXPORT void MultiplayerGameSession_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* MultiplayerGameSession_Members(void* self)
{
    STUB_LOCK();
    return MembersOf(self, false);
}

EXPORT bool MultiplayerGameSession_IsHost(void* self, const char16_t* xboxUserId)
{
    STUB_LOCK();
    return IsHostIn(self, xboxUserId);
}

EXPORT void MultiplayerGameSession_SetProperties(void* self, const char16_t* name, const char16_t* valueJson, uint64_t context)
{
    STUB_LOCK();
    SetPropertiesIn(self, true, false, name, valueJson, context);
}

EXPORT void MultiplayerGameSession_SetSynchronizedProperties(void* self, const char16_t* name, const char16_t* valueJson,
                                                             uint64_t context)
{
    STUB_LOCK();
    SetPropertiesIn(self, true, true, name, valueJson, context);
}

EXPORT void MultiplayerGameSession_SetSynchronizedHost(void* self, void* gameHost, uint64_t context)
{
    STUB_LOCK();
    SetSynchronizedHostIn(self, true, gameHost, context);
}
