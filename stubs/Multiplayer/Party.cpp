// Stand-in for the native Multiplayer library and the services behind it: party chat. The party
// stands for the console's party, a host that is not rebuilt here: it is the local users that the
// multiplayer manager has added, and party chat is active while it holds two or more.
#include "Model.h"

namespace
{
// Every member of the party is a local user.
struct PartyMember
{
    ustring xboxUserId;
};

struct PartyView
{
    std::vector<Handle> members; // PartyMember
};

template <class Callback> struct Registration
{
    Callback callback = nullptr;
    void* userData = nullptr;
};

struct PartyState
{
    bool suppressed = false;
    std::vector<int32_t> party; // as last seen by PartyChanged
    Registration<GenericBoolCallback> activeChanged;
    Registration<GenericBoolCallback> suppressedChanged;
    Registration<ObjectResultCallback> viewChanged;
};

PartyState& Party()
{
    static PartyState state;
    return state;
}

bool IsActive(const std::vector<int32_t>& party)
{
    return party.size() >= 2;
}

void* NewView(const std::vector<int32_t>& party)
{
    auto view = std::make_shared<PartyView>();
    for (int32_t userId : party)
    {
        auto member = std::make_shared<PartyMember>();
        member->xboxUserId = XboxUserIdOf(userId);
        view->members.push_back(member);
    }
    return NewHandle(view);
}
}

void PartyChanged()
{
    STUB_LOCK();
    PartyState& state = Party();
    std::vector<int32_t> party = ManagerLocalUsers();
    if (party == state.party)
    {
        return;
    }
    bool wasActive = IsActive(state.party);
    state.party = party;
    if (state.viewChanged.callback)
    {
        state.viewChanged.callback(S_OK_RESULT, NewView(party), state.viewChanged.userData);
    }
    if (IsActive(party) != wasActive && state.activeChanged.callback)
    {
        state.activeChanged.callback(S_OK_RESULT, IsActive(party) ? 1 : 0, state.activeChanged.userData);
    }
}

EXPORT bool PartyChat_IsPartyChatActive()
{
    STUB_LOCK();
    return IsActive(ManagerLocalUsers());
}

EXPORT void PartyChat_SetIsPartyChatSuppressed(bool val)
{
    STUB_LOCK();
    PartyState& state = Party();
    if (state.suppressed == val)
    {
        return;
    }
    state.suppressed = val;
    if (state.suppressedChanged.callback)
    {
        state.suppressedChanged.callback(S_OK_RESULT, val ? 1 : 0, state.suppressedChanged.userData);
    }
}

EXPORT bool PartyChat_GetIsPartyChatSuppressed()
{
    STUB_LOCK();
    return Party().suppressed;
}

EXPORT bool PartyChat_GetPartyChatViewAsync(ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    if (!callback)
    {
        return false;
    }
    callback(S_OK_RESULT, NewView(ManagerLocalUsers()), userData);
    return true;
}

EXPORT void PartyChat_RegisterForIsPartyChatActiveChanged(GenericBoolCallback callback, void* userData)
{
    STUB_LOCK();
    Party().activeChanged = {callback, userData};
}

EXPORT void PartyChat_RegisterForIsPartyChatSuppressedChanged(GenericBoolCallback callback, void* userData)
{
    STUB_LOCK();
    Party().suppressedChanged = {callback, userData};
}

EXPORT void PartyChat_RegisterForPartyChatViewChanged(ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    Party().viewChanged = {callback, userData};
}

EXPORT void PartyChat_UnRegisterForIsPartyChatActiveChanged(GenericBoolCallback callback)
{
    STUB_LOCK();
    if (Party().activeChanged.callback == callback)
    {
        Party().activeChanged = {};
    }
}

EXPORT void PartyChat_UnRegisterForIsPartyChatSuppressedChanged(GenericBoolCallback callback)
{
    STUB_LOCK();
    if (Party().suppressedChanged.callback == callback)
    {
        Party().suppressedChanged = {};
    }
}

EXPORT void PartyChat_UnRegisterForPartyChatViewChanged(ObjectResultCallback callback)
{
    STUB_LOCK();
    if (Party().viewChanged.callback == callback)
    {
        Party().viewChanged = {};
    }
}

EXPORT void* PartyChatView_Members(void* self)
{
    STUB_LOCK();
    PartyView* view = Get<PartyView>(self);
    return view ? NewObjectList(view->members) : nullptr;
}

EXPORT uint32_t PartyChatView_Members_Length(void* self)
{
    STUB_LOCK();
    return ObjectListLength(self);
}

EXPORT void* PartyChatView_Members_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return ObjectListGetAt(self, idx);
}

EXPORT void PartyChatView_Members_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void PartyChatView_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT int32_t PartyChatMember_IsLocal(void* self)
{
    STUB_LOCK();
    PartyMember* member = Get<PartyMember>(self);
    return member ? 1 : 0;
}

EXPORT const char16_t* PartyChatMember_XboxUserId(void* self)
{
    STUB_LOCK();
    PartyMember* member = Get<PartyMember>(self);
    return member ? member->xboxUserId.c_str() : nullptr;
}

EXPORT void PartyChatMember_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}
