// Stand-in for the native Multiplayer library and the online services behind it: what the
// multiplayer manager's two files share (its members, events and event args).
#pragma once

#include "Model.h"

// Values of the managed enums (see DESIGN.md).
enum : uint32_t { SESSION_TYPE_UNKNOWN = 0, SESSION_TYPE_LOBBY, SESSION_TYPE_GAME, SESSION_TYPE_MATCH };
enum : uint32_t
{
    EVENT_USER_ADDED = 0, EVENT_USER_REMOVED, EVENT_MEMBER_JOINED, EVENT_MEMBER_LEFT, EVENT_MEMBER_PROPERTY_CHANGED,
    EVENT_LOCAL_MEMBER_PROPERTY_WRITE_COMPLETED, EVENT_LOCAL_MEMBER_CONNECTION_ADDRESS_WRITE_COMPLETED,
    EVENT_SESSION_PROPERTY_CHANGED, EVENT_SESSION_PROPERTY_WRITE_COMPLETED, EVENT_SESSION_SYNCHRONIZED_PROPERTY_WRITE_COMPLETED,
    EVENT_HOST_CHANGED, EVENT_SYNCHRONIZED_HOST_WRITE_COMPLETED, EVENT_JOINABILITY_STATE_CHANGED, EVENT_PERFORM_QOS_MEASUREMENTS,
    EVENT_FIND_MATCH_COMPLETED, EVENT_JOIN_GAME_COMPLETED, EVENT_LEAVE_GAME_COMPLETED, EVENT_JOIN_LOBBY_COMPLETED,
    EVENT_CLIENT_DISCONNECTED, EVENT_INVITE_SENT, EVENT_TOURNAMENT_REGISTRATION_STATE_CHANGED,
    EVENT_TOURNAMENT_GAME_SESSION_READY, EVENT_ARBITRATION_COMPLETE
};

// A member of the lobby or the game as the manager reports it: a snapshot.
struct ManagerMember
{
    uint32_t memberId = 0;
    ustring teamId;
    ustring xboxUserId;
    ustring gamertag;
    ustring deviceToken;
    ustring connectionAddress;
    ustring propertiesJson;
    bool local = false;
    bool inLobby = false;
    bool inGame = false;
    uint32_t status = MEMBER_RESERVED;
};

// One event that DoWork hands over; args is the struct of its type below, or null.
struct ManagerEvent
{
    uint32_t type = 0;
    uint32_t sessionType = SESSION_TYPE_UNKNOWN;
    uint32_t errorCode = S_OK_RESULT;
    ustring errorMessage;
    uint64_t context = 0;
    Handle args;
};

struct UserEventArgs // UserAdded, UserRemoved
{
    ustring xboxUserId;
};

struct MembersEventArgs // MemberJoined, MemberLeft
{
    std::vector<Handle> members; // ManagerMember
};

struct MemberPropertyChangedArgs
{
    Handle member; // ManagerMember
    ustring propertiesJson;
};

struct SessionPropertyChangedArgs
{
    ustring propertiesJson;
};

struct HostChangedArgs
{
    Handle host; // ManagerMember, or null when there is no host
};

struct JoinLobbyCompletedArgs
{
    ustring invitedXboxUserId;
};

struct FindMatchCompletedArgs
{
    uint32_t matchStatus = 0;
    uint32_t initializationFailureCause = 0;
};

// Secure device address (base64) to device token, ordered by address.
struct AddressMap
{
    std::vector<std::pair<ustring, ustring>> entries;
};

struct AddressMapIterator
{
    std::shared_ptr<AddressMap> map;
    size_t index = 0;
};

struct AddressPair
{
    ustring key;
    ustring value;
};

struct PerformQosArgs
{
    std::shared_ptr<AddressMap> addressToDeviceTokens;
};

// Nothing in the stand-in starts a tournament, so these are never made.
struct TournamentRegistrationArgs
{
    uint32_t state = 0;
    uint32_t reason = 0;
};

struct TournamentGameSessionReadyArgs
{
    uint64_t startTime = 0;
};
