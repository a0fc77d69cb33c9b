// Stand-in for the native Multiplayer library and the services behind it: the entry points that
// src/ declares and no other part covers. They read the stand-in's own objects: chat state
// changes, session change and subscription lost event args.
#include "Model.h"

namespace
{
// A user named by a chat state change. Chat users and the array of receivers are owned by the state
// change and handed out as plain pointers: the managed side never disposes them.
struct ChatUser2
{
    ustring xboxUserId;
};

// One chat state change, of whichever kind: text or transcribed chat received (sender or speaker,
// receivers, message) or a text conversion preference changed (the sender is the chat user).
struct GameChat2StateChange
{
    std::shared_ptr<ChatUser2> sender;
    std::vector<std::shared_ptr<ChatUser2>> receivers;
    std::vector<ChatUser2*> receiverPointers; // what _Receivers returns, one per receiver
    ustring message;
};

struct SessionChangeEventArgs
{
    SessionReference reference;
    ustring branch;
    uint64_t changeNumber = 0;
};

ChatUser2* SenderOf(void* self)
{
    GameChat2StateChange* change = Get<GameChat2StateChange>(self);
    return change ? change->sender.get() : nullptr;
}

void* ReceiversOf(void* self)
{
    GameChat2StateChange* change = Get<GameChat2StateChange>(self);
    if (!change || change->receivers.empty())
    {
        return nullptr;
    }
    change->receiverPointers.clear();
    for (auto& receiver : change->receivers)
    {
        change->receiverPointers.push_back(receiver.get());
    }
    return change->receiverPointers.data();
}

uint32_t ReceiverCountOf(void* self)
{
    GameChat2StateChange* change = Get<GameChat2StateChange>(self);
    return change ? static_cast<uint32_t>(change->receivers.size()) : 0;
}

const char16_t* MessageOf(void* self)
{
    GameChat2StateChange* change = Get<GameChat2StateChange>(self);
    return change ? change->message.c_str() : nullptr;
}
}

EXPORT void* GameChat2TextChatReceivedStateChange_Sender(void* self)
{
    STUB_LOCK();
    return SenderOf(self);
}

EXPORT void* GameChat2TextChatReceivedStateChange_Receivers(void* self)
{
    STUB_LOCK();
    return ReceiversOf(self);
}

EXPORT uint32_t GameChat2TextChatReceivedStateChange_ReceiverCount(void* self)
{
    STUB_LOCK();
    return ReceiverCountOf(self);
}

EXPORT const char16_t* GameChat2TextChatReceivedStateChange_Message(void* self)
{
    STUB_LOCK();
    return MessageOf(self);
}

EXPORT void* GameChat2TextConversionPreferenceChangedStateChange_ChatUser(void* self)
{
    STUB_LOCK();
    return SenderOf(self);
}

EXPORT void* GameChat2TranscribedChatReceivedStateChange_Speaker(void* self)
{
    STUB_LOCK();
    return SenderOf(self);
}

EXPORT void* GameChat2TranscribedChatReceivedStateChange_Receivers(void* self)
{
    STUB_LOCK();
    return ReceiversOf(self);
}

EXPORT uint32_t GameChat2TranscribedChatReceivedStateChange_ReceiverCount(void* self)
{
    STUB_LOCK();
    return ReceiverCountOf(self);
}

EXPORT const char16_t* GameChat2TranscribedChatReceivedStateChange_Message(void* self)
{
    STUB_LOCK();
    return MessageOf(self);
}

EXPORT const char16_t* MultiplayerSessionChangeEventArgs_Branch(void* self)
{
    STUB_LOCK();
    SessionChangeEventArgs* args = Get<SessionChangeEventArgs>(self);
    return args ? args->branch.c_str() : nullptr;
}

EXPORT uint64_t MultiplayerSessionChangeEventArgs_ChangeNumber(void* self)
{
    STUB_LOCK();
    SessionChangeEventArgs* args = Get<SessionChangeEventArgs>(self);
    return args ? args->changeNumber : 0;
}

EXPORT void* MultiplayerSessionChangeEventArgs_SessionReference(void* self)
{
    STUB_LOCK();
    auto args = Share<SessionChangeEventArgs>(self);
    return args ? NewPartHandle(args, &args->reference) : nullptr;
}

EXPORT void MultiplayerSessionChangeEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void MultiplayerSubscriptionLostEventArgs_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}
