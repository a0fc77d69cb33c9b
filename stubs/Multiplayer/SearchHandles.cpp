// Stand-in for the native Multiplayer library and the online services behind it: search handles.
// A game describes its session in a MultiplayerSearchHandleRequest (tags, numbers and strings
// metadata, sent as JSON), publishes it with SetSearchHandleAsync, and others find it with
// GetSearchHandlesAsync, which reads the plain form of the service's filter syntax.
#include "Model.h"

#include <algorithm>
#include <cstdlib>
#include <nlohmann/json.hpp>

using nlohmann::json;

typedef std::map<ustring, double> NumbersMap;
typedef std::map<ustring, ustring> StringsMap;

// An iterator over a map handle's map; it shares the map, so it outlives the map's handle.
template <class Map> struct MapIterator
{
    std::shared_ptr<Map> map;
    typename Map::const_iterator position;
};

struct SearchHandleRequest
{
    SessionReference reference;
    std::vector<ustring> tags;
    std::shared_ptr<NumbersMap> numbers = std::make_shared<NumbersMap>();
    std::shared_ptr<StringsMap> strings = std::make_shared<StringsMap>();
};

// A published search handle. Never changed once stored, so details handles share it.
struct SearchHandle
{
    ustring handleId;
    SessionReference reference;
    std::vector<ustring> sessionOwnerXboxUserIds;
    std::vector<ustring> tags;
    std::shared_ptr<NumbersMap> numbers;
    std::shared_ptr<StringsMap> strings;
    uint32_t visibility = VISIBILITY_UNKNOWN;
    uint32_t joinRestriction = RESTRICTION_UNKNOWN;
    bool closed = false;
    uint32_t maxMembersCount = 0;
    uint32_t membersCount = 0;
    uint64_t creationTime = 0;
};

// The service's search handles, in creation order.
static std::vector<std::shared_ptr<SearchHandle>>& SearchHandles()
{
    static std::vector<std::shared_ptr<SearchHandle>> handles;
    return handles;
}

// ---- maps, iterators and key/value pairs (a map is never changed once made) ----

template <class Map> static uint32_t MapLength(void* self)
{
    Map* map = Get<Map>(self);
    return map ? static_cast<uint32_t>(map->size()) : 0;
}

template <class Map> static const typename Map::mapped_type* MapFind(void* self, const char16_t* key)
{
    Map* map = Get<Map>(self);
    if (!map)
    {
        return nullptr;
    }
    auto found = map->find(W(key));
    return found == map->end() ? nullptr : &found->second;
}

// An iterator standing on the map's first entry (or at its end when it is empty).
template <class Map> static void* MapFirst(void* self)
{
    std::shared_ptr<Map> map = Share<Map>(self);
    if (!map)
    {
        return nullptr;
    }
    auto iterator = std::make_shared<MapIterator<Map>>();
    iterator->map = map;
    iterator->position = map->begin();
    return NewHandle(iterator);
}

template <class Map> static bool IteratorHasCurrent(void* self)
{
    MapIterator<Map>* iterator = Get<MapIterator<Map>>(self);
    return iterator && iterator->position != iterator->map->end();
}

template <class Map> static bool IteratorMoveNext(void* self)
{
    MapIterator<Map>* iterator = Get<MapIterator<Map>>(self);
    if (!iterator || iterator->position == iterator->map->end())
    {
        return false;
    }
    ++iterator->position;
    return iterator->position != iterator->map->end();
}

// The entry the iterator stands on, as a pair handle sharing the map.
template <class Map> static void* IteratorCurrent(void* self)
{
    MapIterator<Map>* iterator = Get<MapIterator<Map>>(self);
    if (!iterator || iterator->position == iterator->map->end())
    {
        return nullptr;
    }
    return NewPartHandle(iterator->map, const_cast<typename Map::value_type*>(&*iterator->position));
}

template <class Map> static const char16_t* PairKey(void* self)
{
    auto* pair = Get<typename Map::value_type>(self);
    return pair ? pair->first.c_str() : nullptr;
}

// The exports of one numbers map and one strings map, under a prefix (Request or Details).
#define METADATA_EXPORTS(PREFIX)                                                                                   \
    EXPORT uint32_t PREFIX##_NumbersMetadata_Length(void* self) { STUB_LOCK(); return MapLength<NumbersMap>(self); } \
    EXPORT double PREFIX##_NumbersMetadata_Lookup(void* self, const char16_t* key)                                  \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        const double* value = MapFind<NumbersMap>(self, key);                                                      \
        return value ? *value : 0;                                                                                 \
    }                                                                                                              \
    EXPORT bool PREFIX##_NumbersMetadata_HasKey(void* self, const char16_t* key)                                   \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        return MapFind<NumbersMap>(self, key) != nullptr;                                                          \
    }                                                                                                              \
    EXPORT void PREFIX##_NumbersMetadata_Dispose(void* self) { STUB_LOCK(); FreeHandle(self); }                   \
    EXPORT void* PREFIX##_NumbersMetadata_First(void* self) { STUB_LOCK(); return MapFirst<NumbersMap>(self); }    \
    EXPORT void PREFIX##_NumbersMetadata_Iterator_Dispose(void* self) { STUB_LOCK(); FreeHandle(self); }          \
    EXPORT void* PREFIX##_NumbersMetadata_Iterator_Current(void* self)                                             \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        return IteratorCurrent<NumbersMap>(self);                                                                  \
    }                                                                                                              \
    EXPORT bool PREFIX##_NumbersMetadata_Iterator_HasCurrent(void* self)                                           \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        return IteratorHasCurrent<NumbersMap>(self);                                                               \
    }                                                                                                              \
    EXPORT bool PREFIX##_NumbersMetadata_Iterator_MoveNext(void* self)                                             \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        return IteratorMoveNext<NumbersMap>(self);                                                                 \
    }                                                                                                              \
    EXPORT void PREFIX##_NumbersMetadata_KeyValuePair_Dispose(void* self) { STUB_LOCK(); FreeHandle(self); }      \
    EXPORT const char16_t* PREFIX##_NumbersMetadata_KeyValuePair_Key(void* self)                                   \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        return PairKey<NumbersMap>(self);                                                                          \
    }                                                                                                              \
    EXPORT double PREFIX##_NumbersMetadata_KeyValuePair_Value(void* self)                                          \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        auto* pair = Get<NumbersMap::value_type>(self);                                                            \
        return pair ? pair->second : 0;                                                                            \
    }                                                                                                              \
    EXPORT uint32_t PREFIX##_StringsMetadata_Length(void* self) { STUB_LOCK(); return MapLength<StringsMap>(self); } \
    EXPORT const char16_t* PREFIX##_StringsMetadata_Lookup(void* self, const char16_t* key)                         \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        const ustring* value = MapFind<StringsMap>(self, key);                                                     \
        return value ? value->c_str() : nullptr;                                                                   \
    }                                                                                                              \
    EXPORT bool PREFIX##_StringsMetadata_HasKey(void* self, const char16_t* key)                                   \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        return MapFind<StringsMap>(self, key) != nullptr;                                                          \
    }                                                                                                              \
    EXPORT void PREFIX##_StringsMetadata_Dispose(void* self) { STUB_LOCK(); FreeHandle(self); }                   \
    EXPORT void* PREFIX##_StringsMetadata_First(void* self) { STUB_LOCK(); return MapFirst<StringsMap>(self); }    \
    EXPORT void PREFIX##_StringsMetadata_Iterator_Dispose(void* self) { STUB_LOCK(); FreeHandle(self); }          \
    EXPORT void* PREFIX##_StringsMetadata_Iterator_Current(void* self)                                             \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        return IteratorCurrent<StringsMap>(self);                                                                  \
    }                                                                                                              \
    EXPORT bool PREFIX##_StringsMetadata_Iterator_HasCurrent(void* self)                                           \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        return IteratorHasCurrent<StringsMap>(self);                                                               \
    }                                                                                                              \
    EXPORT bool PREFIX##_StringsMetadata_Iterator_MoveNext(void* self)                                             \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        return IteratorMoveNext<StringsMap>(self);                                                                 \
    }                                                                                                              \
    EXPORT void PREFIX##_StringsMetadata_KeyValuePair_Dispose(void* self) { STUB_LOCK(); FreeHandle(self); }      \
    EXPORT const char16_t* PREFIX##_StringsMetadata_KeyValuePair_Key(void* self)                                   \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        return PairKey<StringsMap>(self);                                                                          \
    }                                                                                                              \
    EXPORT const char16_t* PREFIX##_StringsMetadata_KeyValuePair_Value(void* self)                                 \
    {                                                                                                              \
        STUB_LOCK();                                                                                               \
        auto* pair = Get<StringsMap::value_type>(self);                                                            \
        return pair ? pair->second.c_str() : nullptr;                                                              \
    }

// ---- MultiplayerSearchHandleRequest ----

static bool ParseJson(const char16_t* text, json& value)
{
    value = json::parse(ToUtf8(W(text)), nullptr, false);
    return !value.is_discarded();
}

EXPORT void* MultiplayerSearchHandleRequest_Create(void* multiplayerSessionReference)
{
    STUB_LOCK();
    SessionReference* reference = Get<SessionReference>(multiplayerSessionReference);
    if (!reference)
    {
        return nullptr;
    }
    auto request = std::make_shared<SearchHandleRequest>();
    request->reference = *reference;
    return NewHandle(request);
}

// Takes a JSON array of strings.
EXPORT bool MultiplayerSearchHandleRequest_SetTags(void* self, const char16_t* serialisedTags)
{
    STUB_LOCK();
    SearchHandleRequest* request = Get<SearchHandleRequest>(self);
    json value;
    if (!request || !ParseJson(serialisedTags, value) || !value.is_array())
    {
        return false;
    }
    std::vector<ustring> tags;
    for (auto& tag : value)
    {
        if (!tag.is_string())
        {
            return false;
        }
        tags.push_back(FromUtf8(tag.get<std::string>()));
    }
    request->tags = tags;
    return true;
}

// Takes a JSON object of numbers.
EXPORT bool MultiplayerSearchHandleRequest_SetNumbersMetadata(void* self, const char16_t* serialisedNumbersMetadata)
{
    STUB_LOCK();
    SearchHandleRequest* request = Get<SearchHandleRequest>(self);
    json value;
    if (!request || !ParseJson(serialisedNumbersMetadata, value) || !value.is_object())
    {
        return false;
    }
    auto numbers = std::make_shared<NumbersMap>();
    for (auto& item : value.items())
    {
        if (!item.value().is_number())
        {
            return false;
        }
        (*numbers)[FromUtf8(item.key())] = item.value().get<double>();
    }
    request->numbers = numbers;
    return true;
}

// Takes a JSON object of strings.
EXPORT bool MultiplayerSearchHandleRequest_SetStringsMetadata(void* self, const char16_t* serialisedStringsMetadata)
{
    STUB_LOCK();
    SearchHandleRequest* request = Get<SearchHandleRequest>(self);
    json value;
    if (!request || !ParseJson(serialisedStringsMetadata, value) || !value.is_object())
    {
        return false;
    }
    auto strings = std::make_shared<StringsMap>();
    for (auto& item : value.items())
    {
        if (!item.value().is_string())
        {
            return false;
        }
        (*strings)[FromUtf8(item.key())] = FromUtf8(item.value().get<std::string>());
    }
    request->strings = strings;
    return true;
}

EXPORT void* MultiplayerSearchHandleRequest_SessionReference(void* self)
{
    STUB_LOCK();
    SearchHandleRequest* request = Get<SearchHandleRequest>(self);
    return request ? NewPartHandle(Share<SearchHandleRequest>(self), &request->reference) : nullptr;
}

EXPORT void* MultiplayerSearchHandleRequest_Tags(void* self)
{
    STUB_LOCK();
    SearchHandleRequest* request = Get<SearchHandleRequest>(self);
    return request ? NewStringList(request->tags) : nullptr;
}

EXPORT uint32_t MultiplayerSearchHandleRequest_Tags_Length(void* self)
{
    STUB_LOCK();
    return StringListLength(self);
}

EXPORT const char16_t* MultiplayerSearchHandleRequest_Tags_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return StringListGetAt(self, idx);
}

EXPORT void MultiplayerSearchHandleRequest_Tags_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* MultiplayerSearchHandleRequest_NumbersMetadata(void* self)
{
    STUB_LOCK();
    SearchHandleRequest* request = Get<SearchHandleRequest>(self);
    return request ? NewHandle(request->numbers) : nullptr;
}

EXPORT void* MultiplayerSearchHandleRequest_StringsMetadata(void* self)
{
    STUB_LOCK();
    SearchHandleRequest* request = Get<SearchHandleRequest>(self);
    return request ? NewHandle(request->strings) : nullptr;
}

METADATA_EXPORTS(MultiplayerSearchHandleRequest)

EXPORT void MultiplayerSearchHandleRequest_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// ---- MultiplayerSearchHandleDetails and its list ----

#define DETAILS_GETTER(NAME, TYPE, VALUE, NONE)  \
    EXPORT TYPE NAME(void* self)                 \
    {                                            \
        STUB_LOCK();                             \
        SearchHandle* handle = Get<SearchHandle>(self); \
        return handle ? (VALUE) : (NONE);        \
    }

DETAILS_GETTER(MultiplayerSearchHandleDetails_SessionReference, void*, NewPartHandle(Share<SearchHandle>(self), &handle->reference), nullptr)
DETAILS_GETTER(MultiplayerSearchHandleDetails_HandleId, const char16_t*, handle->handleId.c_str(), nullptr)
DETAILS_GETTER(MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds, void*, NewStringList(handle->sessionOwnerXboxUserIds), nullptr)
DETAILS_GETTER(MultiplayerSearchHandleDetails_Tags, void*, NewStringList(handle->tags), nullptr)
DETAILS_GETTER(MultiplayerSearchHandleDetails_NumbersMetadata, void*, NewHandle(handle->numbers), nullptr)
DETAILS_GETTER(MultiplayerSearchHandleDetails_StringsMetadata, void*, NewHandle(handle->strings), nullptr)
DETAILS_GETTER(MultiplayerSearchHandleDetails_Visibility, uint32_t, handle->visibility, VISIBILITY_UNKNOWN)
DETAILS_GETTER(MultiplayerSearchHandleDetails_JoinRestriction, uint32_t, handle->joinRestriction, RESTRICTION_UNKNOWN)
DETAILS_GETTER(MultiplayerSearchHandleDetails_Closed, int32_t, handle->closed ? 1 : 0, 0)
DETAILS_GETTER(MultiplayerSearchHandleDetails_MaxMembersCount, uint32_t, handle->maxMembersCount, 0)
DETAILS_GETTER(MultiplayerSearchHandleDetails_MembersCount, uint32_t, handle->membersCount, 0)
DETAILS_GETTER(MultiplayerSearchHandleDetails_HandleCreationTime, uint64_t, handle->creationTime, 0)

EXPORT uint32_t MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds_Length(void* self)
{
    STUB_LOCK();
    return StringListLength(self);
}

EXPORT const char16_t* MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return StringListGetAt(self, idx);
}

EXPORT void MultiplayerSearchHandleDetails_SessionOwnerXboxUserIds_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT uint32_t MultiplayerSearchHandleDetails_Tags_Length(void* self)
{
    STUB_LOCK();
    return StringListLength(self);
}

EXPORT const char16_t* MultiplayerSearchHandleDetails_Tags_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return StringListGetAt(self, idx);
}

EXPORT void MultiplayerSearchHandleDetails_Tags_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

METADATA_EXPORTS(MultiplayerSearchHandleDetails)

EXPORT void MultiplayerSearchHandleDetails_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT uint32_t MultiplayerSearchHandleDetailsList_Length(void* self)
{
    STUB_LOCK();
    return ObjectListLength(self);
}

EXPORT void* MultiplayerSearchHandleDetailsList_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return ObjectListGetAt(self, idx);
}

EXPORT void MultiplayerSearchHandleDetailsList_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// ---- the search filter ----

// One clause: numbers/KEY OP NUMBER, strings/KEY eq 'TEXT' or tags/any(t:t eq 'TAG').
struct FilterClause
{
    enum Kind { NUMBER, STRING, TAG } kind = NUMBER;
    ustring key;
    ustring op;
    double number = 0;
    ustring text;
};

// Reads a filter left to right; any text it cannot read makes it fail.
class FilterReader
{
public:
    explicit FilterReader(const ustring& text) : m_Text(text) {}

    bool Read(std::vector<FilterClause>& clauses)
    {
        SkipSpaces();
        if (m_Position >= m_Text.size())
        {
            return true;
        }
        while (true)
        {
            FilterClause clause;
            if (!ReadClause(clause))
            {
                return false;
            }
            clauses.push_back(clause);
            SkipSpaces();
            if (m_Position >= m_Text.size())
            {
                return true;
            }
            if (ToLower(ReadWord()) != u"and")
            {
                return false;
            }
        }
    }

private:
    bool ReadClause(FilterClause& clause)
    {
        ustring word = ToLower(ReadWord());
        if (word.compare(0, 8, u"numbers/") == 0 && word.size() > 8)
        {
            clause.kind = FilterClause::NUMBER;
            clause.key = word.substr(8);
            clause.op = ToLower(ReadWord());
            static const ustring ops[] = { u"eq", u"ne", u"gt", u"ge", u"lt", u"le" };
            std::string number = ToUtf8(ReadWord());
            char* end = nullptr;
            clause.number = std::strtod(number.c_str(), &end);
            return std::find(std::begin(ops), std::end(ops), clause.op) != std::end(ops) && !number.empty() &&
                   *end == '\0';
        }
        if (word.compare(0, 8, u"strings/") == 0 && word.size() > 8)
        {
            clause.kind = FilterClause::STRING;
            clause.key = word.substr(8);
            return ToLower(ReadWord()) == u"eq" && ReadQuoted(clause.text);
        }
        if (word == u"tags/any")
        {
            clause.kind = FilterClause::TAG;
            if (!ReadChar(u'('))
            {
                return false;
            }
            ustring variable = ReadWord();
            size_t colon = variable.find(u':');
            return colon != ustring::npos && colon > 0 && variable.substr(0, colon) == variable.substr(colon + 1) &&
                   ToLower(ReadWord()) == u"eq" && ReadQuoted(clause.text) && ReadChar(u')');
        }
        return false;
    }

    void SkipSpaces()
    {
        while (m_Position < m_Text.size() && m_Text[m_Position] == u' ')
        {
            ++m_Position;
        }
    }

    // Letters, digits and the like, up to a space, a parenthesis or a quote.
    ustring ReadWord()
    {
        SkipSpaces();
        size_t start = m_Position;
        while (m_Position < m_Text.size() && m_Text[m_Position] != u' ' && m_Text[m_Position] != u'(' &&
               m_Text[m_Position] != u')' && m_Text[m_Position] != u'\'')
        {
            ++m_Position;
        }
        return m_Text.substr(start, m_Position - start);
    }

    bool ReadChar(char16_t c)
    {
        SkipSpaces();
        if (m_Position < m_Text.size() && m_Text[m_Position] == c)
        {
            ++m_Position;
            return true;
        }
        return false;
    }

    // 'TEXT', where '' stands for one quote.
    bool ReadQuoted(ustring& text)
    {
        if (!ReadChar(u'\''))
        {
            return false;
        }
        text.clear();
        while (m_Position < m_Text.size())
        {
            char16_t c = m_Text[m_Position++];
            if (c != u'\'')
            {
                text += c;
            }
            else if (m_Position < m_Text.size() && m_Text[m_Position] == u'\'')
            {
                text += c;
                ++m_Position;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    const ustring& m_Text;
    size_t m_Position = 0;
};

static bool Passes(const SearchHandle& handle, const FilterClause& clause)
{
    if (clause.kind == FilterClause::TAG)
    {
        return std::any_of(handle.tags.begin(), handle.tags.end(),
                           [&](const ustring& tag) { return EqualsIgnoreCase(tag, clause.text); });
    }
    if (clause.kind == FilterClause::STRING)
    {
        auto found = handle.strings->find(clause.key);
        return found != handle.strings->end() && EqualsIgnoreCase(found->second, clause.text);
    }
    auto found = handle.numbers->find(clause.key);
    if (found == handle.numbers->end())
    {
        return false;
    }
    double value = found->second;
    const ustring& op = clause.op;
    return op == u"eq" ? value == clause.number : op == u"ne" ? value != clause.number :
           op == u"gt" ? value > clause.number : op == u"ge" ? value >= clause.number :
           op == u"lt" ? value < clause.number : value <= clause.number;
}

// ---- the service calls ----

static void CallBack(GenericActionCallback callback, uint32_t result, void* userData)
{
    if (callback)
    {
        callback(result, userData);
    }
}

static void CallBack(ObjectResultCallback callback, uint32_t result, void* lresult, void* userData)
{
    if (callback)
    {
        callback(result, lresult, userData);
    }
    else
    {
        FreeHandle(lresult);
    }
}

// Forgets a search handle id: in the list, in the service's handles and as its session's.
static void RemoveSearchHandle(ustring handleId)
{
    auto& handles = SearchHandles();
    auto found = std::find_if(handles.begin(), handles.end(), [&](const std::shared_ptr<SearchHandle>& handle) {
        return handle->handleId == handleId;
    });
    if (found == handles.end())
    {
        return;
    }
    std::shared_ptr<Session> session = StoredSession((*found)->reference);
    if (session && session->searchHandleId == handleId)
    {
        session->searchHandleId.clear();
    }
    Service().handles.erase(handleId);
    handles.erase(found);
}

// Publishes the request's session, which must be stored, replacing any search handle it had.
EXPORT bool MultiplayerServiceManager_SetSearchHandleAsync(int32_t userId, void* searchHandleRequest,
                                                           GenericActionCallback callback, void* userData)
{
    STUB_LOCK();
    SearchHandleRequest* request = Get<SearchHandleRequest>(searchHandleRequest);
    if (!request)
    {
        CallBack(callback, E_INVALIDARG_RESULT, userData);
        return true;
    }
    std::shared_ptr<Session> session = StoredSession(request->reference);
    if (!session)
    {
        CallBack(callback, E_NOT_FOUND_RESULT, userData);
        return true;
    }
    RemoveSearchHandle(session->searchHandleId);
    auto handle = std::make_shared<SearchHandle>();
    handle->handleId = NewSessionHandle(session->reference);
    handle->reference = session->reference;
    handle->sessionOwnerXboxUserIds.push_back(XboxUserIdOf(userId));
    handle->tags = request->tags;
    handle->numbers = request->numbers;
    handle->strings = request->strings;
    handle->visibility = session->constants.visibility;
    handle->joinRestriction = session->properties.joinRestriction;
    handle->closed = session->properties.closed;
    handle->maxMembersCount = session->constants.maxMembersInSession;
    handle->membersCount = static_cast<uint32_t>(session->members.size());
    handle->creationTime = NowFileTime();
    session->searchHandleId = handle->handleId;
    SearchHandles().push_back(handle);
    CallBack(callback, S_OK_RESULT, userData);
    return true;
}

EXPORT bool MultiplayerServiceManager_ClearSearchHandleAsync(int32_t userId, const char16_t* handleId,
                                                             GenericActionCallback callback, void* userData)
{
    STUB_LOCK();
    (void)userId;
    ustring id = W(handleId);
    auto& handles = SearchHandles();
    bool known = std::any_of(handles.begin(), handles.end(),
                             [&](const std::shared_ptr<SearchHandle>& handle) { return handle->handleId == id; });
    if (id.empty() || !known)
    {
        CallBack(callback, id.empty() ? E_INVALIDARG_RESULT : E_NOT_FOUND_RESULT, userData);
        return true;
    }
    RemoveSearchHandle(id);
    CallBack(callback, S_OK_RESULT, userData);
    return true;
}

// The handles of that configuration and template that pass the filter (and, when othersOnly, are
// owned by someone other than the caller), ordered by a numbers-metadata key or else by creation.
static void FindSearchHandles(int32_t userId, const char16_t* serviceConfigurationId, const char16_t* sessionTemplateName,
                              const char16_t* orderBy, bool orderAscending, const char16_t* searchFilter, bool othersOnly,
                              ObjectResultCallback callback, void* userData)
{
    std::vector<FilterClause> clauses;
    ustring filter = W(searchFilter);
    ustring scid = W(serviceConfigurationId);
    ustring templateName = W(sessionTemplateName);
    if (scid.empty() || templateName.empty() || !FilterReader(filter).Read(clauses))
    {
        CallBack(callback, E_INVALIDARG_RESULT, nullptr, userData);
        return;
    }
    ustring caller = XboxUserIdOf(userId);
    std::vector<std::shared_ptr<SearchHandle>> found;
    for (auto& handle : SearchHandles())
    {
        auto& owners = handle->sessionOwnerXboxUserIds;
        if (EqualsIgnoreCase(handle->reference.serviceConfigurationId, scid) &&
            EqualsIgnoreCase(handle->reference.sessionTemplateName, templateName) &&
            std::all_of(clauses.begin(), clauses.end(), [&](const FilterClause& clause) { return Passes(*handle, clause); }) &&
            (!othersOnly || std::find(owners.begin(), owners.end(), caller) == owners.end()))
        {
            found.push_back(handle);
        }
    }
    ustring key = ToLower(W(orderBy));
    if (!key.empty())
    {
        // Handles without the key come last either way.
        std::stable_sort(found.begin(), found.end(), [&](const std::shared_ptr<SearchHandle>& a, const std::shared_ptr<SearchHandle>& b) {
            auto left = a->numbers->find(key);
            auto right = b->numbers->find(key);
            if (left == a->numbers->end() || right == b->numbers->end())
            {
                return left != a->numbers->end() && right == b->numbers->end();
            }
            return orderAscending ? left->second < right->second : left->second > right->second;
        });
    }
    CallBack(callback, S_OK_RESULT, NewObjectList(std::vector<Handle>(found.begin(), found.end())), userData);
}

EXPORT bool MultiplayerServiceManager_GetSearchHandlesAsync(int32_t userId, const char16_t* serviceConfigurationId,
                                                            const char16_t* sessionTemplateName, const char16_t* orderBy,
                                                            bool orderAscending, const char16_t* searchFilter,
                                                            ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    FindSearchHandles(userId, serviceConfigurationId, sessionTemplateName, orderBy, orderAscending, searchFilter, false,
                      callback, userData);
    return true;
}

// Without a social graph, everyone but the caller counts as in the caller's social group.
EXPORT bool MultiplayerServiceManager_GetSearchHandlesSocialGroupAsync(int32_t userId, const char16_t* serviceConfigurationId,
                                                                       const char16_t* sessionTemplateName, const char16_t* orderBy,
                                                                       bool orderAscending, const char16_t* searchFilter,
                                                                       uint32_t socialGroup, ObjectResultCallback callback,
                                                                       void* userData)
{
    STUB_LOCK();
    (void)socialGroup;
    FindSearchHandles(userId, serviceConfigurationId, sessionTemplateName, orderBy, orderAscending, searchFilter, true,
                      callback, userData);
    return true;
}
