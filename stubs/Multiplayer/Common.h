// Stand-in for the native Multiplayer library and the online services behind it, which cannot be
// had here. This header holds the conventions every part of the stand-in shares: exports, handles,
// UTF-16 strings, lists, callbacks, result codes, time and the signed-in users.
#pragma once

#include <cstdint>
#include <memory>
#include <mutex>
#include <string>
#include <vector>

#define EXPORT extern "C" __attribute__((visibility("default")))

// Every export takes this lock first: finalizers dispose handles on their own thread.
std::recursive_mutex& StubMutex();
#define STUB_LOCK() std::lock_guard<std::recursive_mutex> stubLock(StubMutex())

typedef int32_t BOOL32;

// Result codes.
const uint32_t S_OK_RESULT = 0;
const uint32_t E_INVALIDARG_RESULT = 0x80070057;
const uint32_t E_NOT_FOUND_RESULT = 0x80190194;

// The shapes in which the managed side is called back.
typedef void (*ObjectResultCallback)(uint32_t result, void* lresult, void* userData);
typedef void (*GenericActionCallback)(uint32_t result, void* userData);
typedef void (*GenericBoolCallback)(uint32_t result, BOOL32 lresult, void* userData);
typedef void (*GenericStringCallback)(uint32_t result, const char16_t* lresult, void* userData);

// Handles: every object pointer handed out is a new Handle that its _Dispose deletes. A handle to a
// part of an object (a session's constants, say) shares ownership of the whole.
typedef std::shared_ptr<void> Handle;

template <class T> void* NewHandle(const std::shared_ptr<T>& object)
{
    return object ? new Handle(object) : nullptr;
}

template <class T, class Owner> void* NewPartHandle(const std::shared_ptr<Owner>& owner, T* part)
{
    return owner ? new Handle(owner, part) : nullptr;
}

template <class T> T* Get(void* handle)
{
    return handle ? static_cast<T*>(static_cast<Handle*>(handle)->get()) : nullptr;
}

template <class T> std::shared_ptr<T> Share(void* handle)
{
    return handle ? std::static_pointer_cast<T>(*static_cast<Handle*>(handle)) : nullptr;
}

inline void FreeHandle(void* handle)
{
    delete static_cast<Handle*>(handle);
}

// Strings cross as UTF-16; JSON is parsed as UTF-8.
typedef std::u16string ustring;

inline ustring W(const char16_t* text)
{
    return text ? ustring(text) : ustring();
}

std::string ToUtf8(const ustring& text);
ustring FromUtf8(const std::string& text);
ustring ToLower(const ustring& text);
bool EqualsIgnoreCase(const ustring& a, const ustring& b);
ustring ToUString(uint64_t value);
std::vector<ustring> ToStrings(const char16_t** items, uint32_t count);

// Lists are handles to a snapshot: one type for strings, one for objects, whichever export made them.
struct StringList
{
    std::vector<ustring> items;
};

struct ObjectList
{
    std::vector<Handle> items;
};

void* NewStringList(const std::vector<ustring>& items);
uint32_t StringListLength(void* list);
const char16_t* StringListGetAt(void* list, uint32_t index);
void* NewObjectList(const std::vector<Handle>& items);
uint32_t ObjectListLength(void* list);
void* ObjectListGetAt(void* list, uint32_t index);

// Time: a DateTime crosses as FILETIME (100 ns since 1601-01-01 UTC).
uint64_t NowFileTime();

// Sign-in stand-in: user id N is Xbox user id 1000000000000000 + N, gamertag "Player N", playing
// title 1, and every local user is on the one device.
ustring XboxUserIdOf(int32_t userId);
ustring GamertagOf(int32_t userId);
bool UserIdOfXboxUserId(const ustring& xboxUserId, int32_t& userId);
const uint32_t TITLE_ID = 1;
const ustring& LocalDeviceToken();

// A new unique id, as a GUID-shaped string.
ustring NewId();

// Base64 of bytes, and back (false for text that is not base64).
std::string Base64Encode(const std::string& bytes);
bool Base64Decode(const std::string& text, std::string& bytes);
