// Stand-in for the native Multiplayer library and the online services behind it: the matchmaking
// service. Match tickets live in the one service state (Service().tickets). There are no other
// players, so a ticket searches until it is deleted and its estimated wait is its whole timeout.
#include "Model.h"

#include <algorithm>
#include <set>

struct CreateMatchTicketResponse
{
    ustring matchTicketId;
    int64_t estimatedWaitTime = 0;
};

struct MatchTicketDetailsResponse
{
    uint32_t matchStatus = TICKET_UNKNOWN;
    int64_t estimatedWaitTime = 0;
    uint32_t preserveSession = 0;
    std::shared_ptr<SessionReference> ticketSession;
    std::shared_ptr<SessionReference> targetSession;
    ustring ticketAttributes;
};

struct HopperStatisticsResponse
{
    ustring hopperName;
    uint32_t playersWaitingToMatch = 0;
    int64_t estimatedWaitTime = 0;
};

static bool Answer(ObjectResultCallback callback, uint32_t result, void* lresult, void* userData)
{
    if (callback)
    {
        callback(result, lresult, userData);
    }
    else
    {
        FreeHandle(lresult);
    }
    return true;
}

static bool InHopper(const MatchTicket& ticket, const ustring& serviceConfigurationId, const ustring& hopperName)
{
    return EqualsIgnoreCase(ticket.serviceConfigurationId, serviceConfigurationId) && ticket.hopperName == hopperName;
}

static std::vector<MatchTicket>::iterator FindTicket(const ustring& serviceConfigurationId, const ustring& hopperName,
                                                     const ustring& ticketId)
{
    auto& tickets = Service().tickets;
    return std::find_if(tickets.begin(), tickets.end(), [&](const MatchTicket& ticket) {
        return ticket.ticketId == ticketId && InHopper(ticket, serviceConfigurationId, hopperName);
    });
}

EXPORT bool MatchmakingServiceManager_CreateMatchTicketAsync(int32_t userId, void* ticketSessionReference,
                                                             const char16_t* matchmakingServiceConfigurationId,
                                                             const char16_t* hopperName, int64_t ticketTimeout,
                                                             uint32_t preserveSession, const char16_t* ticketAttributesJson,
                                                             ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    (void)userId;
    SessionReference* reference = Get<SessionReference>(ticketSessionReference);
    MatchTicket ticket;
    ticket.serviceConfigurationId = W(matchmakingServiceConfigurationId);
    ticket.hopperName = W(hopperName);
    if (!reference || ticket.serviceConfigurationId.empty() || ticket.hopperName.empty())
    {
        return Answer(callback, E_INVALIDARG_RESULT, nullptr, userData);
    }
    std::shared_ptr<Session> session = StoredSession(*reference);
    if (!session)
    {
        return Answer(callback, E_NOT_FOUND_RESULT, nullptr, userData);
    }
    ticket.ticketId = NewId();
    ticket.ticketTimeout = ticketTimeout;
    ticket.preserveSession = preserveSession;
    ticket.ticketAttributesJson = W(ticketAttributesJson);
    ticket.ticketSession = session->reference;
    ticket.createdTime = NowFileTime();
    Service().tickets.push_back(ticket);

    session->matchmakingServer.status = MATCHMAKING_SEARCHING;
    session->matchmakingServer.typicalWait = ticketTimeout;
    session->matchmakingServer.targetSessionRef = nullptr;

    auto response = std::make_shared<CreateMatchTicketResponse>();
    response->matchTicketId = ticket.ticketId;
    response->estimatedWaitTime = ticketTimeout;
    return Answer(callback, S_OK_RESULT, NewHandle(response), userData);
}

EXPORT bool MatchmakingServiceManager_GetMatchTicketDetailsAsync(int32_t userId, const char16_t* serviceConfigurationId,
                                                                 const char16_t* hopperName, const char16_t* ticketId,
                                                                 ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    (void)userId;
    if (W(serviceConfigurationId).empty() || W(hopperName).empty() || W(ticketId).empty())
    {
        return Answer(callback, E_INVALIDARG_RESULT, nullptr, userData);
    }
    auto ticket = FindTicket(W(serviceConfigurationId), W(hopperName), W(ticketId));
    if (ticket == Service().tickets.end())
    {
        return Answer(callback, E_NOT_FOUND_RESULT, nullptr, userData);
    }
    auto response = std::make_shared<MatchTicketDetailsResponse>();
    response->matchStatus = TICKET_SEARCHING;
    response->estimatedWaitTime = ticket->ticketTimeout;
    response->preserveSession = ticket->preserveSession;
    response->ticketSession = std::make_shared<SessionReference>(ticket->ticketSession);
    response->ticketAttributes = ticket->ticketAttributesJson;
    return Answer(callback, S_OK_RESULT, NewHandle(response), userData);
}

// The players waiting are the members of the ticket sessions, each counted once; the estimated
// wait is the mean of the tickets' waits.
EXPORT bool MatchmakingServiceManager_GetHopperStatisticsAsync(int32_t userId, const char16_t* serviceConfigurationId,
                                                               const char16_t* hopperName, ObjectResultCallback callback,
                                                               void* userData)
{
    STUB_LOCK();
    (void)userId;
    ustring scid = W(serviceConfigurationId);
    ustring hopper = W(hopperName);
    if (scid.empty() || hopper.empty())
    {
        return Answer(callback, E_INVALIDARG_RESULT, nullptr, userData);
    }
    std::set<ustring> players;
    int64_t totalWait = 0;
    int64_t count = 0;
    for (auto& ticket : Service().tickets)
    {
        if (!InHopper(ticket, scid, hopper))
        {
            continue;
        }
        totalWait += ticket.ticketTimeout;
        ++count;
        if (std::shared_ptr<Session> session = StoredSession(ticket.ticketSession))
        {
            for (auto& member : session->members)
            {
                players.insert(member->xboxUserId);
            }
        }
    }
    auto response = std::make_shared<HopperStatisticsResponse>();
    response->hopperName = hopper;
    response->playersWaitingToMatch = static_cast<uint32_t>(players.size());
    response->estimatedWaitTime = count ? totalWait / count : 0;
    return Answer(callback, S_OK_RESULT, NewHandle(response), userData);
}

EXPORT bool MatchmakingServiceManager_DeleteMatchTicketAsync(int32_t userId, const char16_t* serviceConfigurationId,
                                                             const char16_t* hopperName, const char16_t* ticketId,
                                                             GenericActionCallback callback, void* userData)
{
    STUB_LOCK();
    (void)userId;
    uint32_t result = S_OK_RESULT;
    if (W(serviceConfigurationId).empty() || W(hopperName).empty() || W(ticketId).empty())
    {
        result = E_INVALIDARG_RESULT;
    }
    else
    {
        auto ticket = FindTicket(W(serviceConfigurationId), W(hopperName), W(ticketId));
        if (ticket == Service().tickets.end())
        {
            result = E_NOT_FOUND_RESULT;
        }
        else
        {
            SessionReference ticketSession = ticket->ticketSession;
            Service().tickets.erase(ticket);
            auto& tickets = Service().tickets;
            bool stillSearching = std::any_of(tickets.begin(), tickets.end(), [&](const MatchTicket& other) {
                return ReferenceKey(other.ticketSession) == ReferenceKey(ticketSession);
            });
            std::shared_ptr<Session> session = StoredSession(ticketSession);
            if (session && !stillSearching)
            {
                session->matchmakingServer.status = MATCHMAKING_CANCELED;
                session->matchmakingServer.typicalWait = 0;
            }
        }
    }
    if (callback)
    {
        callback(result, userData);
    }
    return true;
}

// ---- the responses ----

#define RESPONSE_GETTER(TYPE, NAME, RESULT, VALUE, NONE) \
    EXPORT RESULT TYPE##_##NAME(void* self)              \
    {                                                    \
        STUB_LOCK();                                     \
        TYPE* response = Get<TYPE>(self);                \
        return response ? (VALUE) : (NONE);              \
    }

RESPONSE_GETTER(CreateMatchTicketResponse, EstimatedWaitTime, int64_t, response->estimatedWaitTime, 0)
RESPONSE_GETTER(CreateMatchTicketResponse, MatchTicketId, const char16_t*, response->matchTicketId.c_str(), nullptr)

RESPONSE_GETTER(MatchTicketDetailsResponse, EstimatedWaitTime, int64_t, response->estimatedWaitTime, 0)
RESPONSE_GETTER(MatchTicketDetailsResponse, MatchStatus, uint32_t, response->matchStatus, TICKET_UNKNOWN)
RESPONSE_GETTER(MatchTicketDetailsResponse, PreserveSession, uint32_t, response->preserveSession, 0)
RESPONSE_GETTER(MatchTicketDetailsResponse, TargetSession, void*, NewHandle(response->targetSession), nullptr)
RESPONSE_GETTER(MatchTicketDetailsResponse, TicketAttributes, const char16_t*, response->ticketAttributes.c_str(), nullptr)
RESPONSE_GETTER(MatchTicketDetailsResponse, TicketSession, void*, NewHandle(response->ticketSession), nullptr)

RESPONSE_GETTER(HopperStatisticsResponse, EstimatedWaitTime, int64_t, response->estimatedWaitTime, 0)
RESPONSE_GETTER(HopperStatisticsResponse, HopperName, const char16_t*, response->hopperName.c_str(), nullptr)
RESPONSE_GETTER(HopperStatisticsResponse, PlayersWaitingToMatch, uint32_t, response->playersWaitingToMatch, 0)

EXPORT void CreateMatchTicketResponse_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void MatchTicketDetailsResponse_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void HopperStatisticsResponse_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}
