// Stand-in for the native Multiplayer library and the online services behind it: the shared
// conventions declared in Common.h.
#include "Common.h"

#include <chrono>
#include <random>

std::recursive_mutex& StubMutex()
{
    static std::recursive_mutex mutex;
    return mutex;
}

std::string ToUtf8(const ustring& text)
{
    std::string out;
    for (size_t i = 0; i < text.size(); ++i)
    {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < text.size() && text[i + 1] >= 0xDC00 && text[i + 1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        }
        else if (c >= 0xD800 && c < 0xE000)
        {
            c = 0xFFFD; // a lone surrogate
        }
        if (c < 0x80)
        {
            out += static_cast<char>(c);
        }
        else if (c < 0x800)
        {
            out += static_cast<char>(0xC0 | (c >> 6));
            out += static_cast<char>(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            out += static_cast<char>(0xE0 | (c >> 12));
            out += static_cast<char>(0x80 | ((c >> 6) & 0x3F));
            out += static_cast<char>(0x80 | (c & 0x3F));
        }
        else
        {
            out += static_cast<char>(0xF0 | (c >> 18));
            out += static_cast<char>(0x80 | ((c >> 12) & 0x3F));
            out += static_cast<char>(0x80 | ((c >> 6) & 0x3F));
            out += static_cast<char>(0x80 | (c & 0x3F));
        }
    }
    return out;
}

ustring FromUtf8(const std::string& text)
{
    ustring out;
    for (size_t i = 0; i < text.size();)
    {
        unsigned char lead = text[i];
        uint32_t c = lead;
        size_t extra = lead >= 0xF0 ? 3 : lead >= 0xE0 ? 2 : lead >= 0xC0 ? 1 : 0;
        if (extra)
        {
            c = lead & (0x3F >> extra);
        }
        ++i;
        for (size_t k = 0; k < extra && i < text.size(); ++k, ++i)
        {
            c = (c << 6) | (static_cast<unsigned char>(text[i]) & 0x3F);
        }
        if (c >= 0x10000)
        {
            c -= 0x10000;
            out += static_cast<char16_t>(0xD800 + (c >> 10));
            out += static_cast<char16_t>(0xDC00 + (c & 0x3FF));
        }
        else
        {
            out += static_cast<char16_t>(c);
        }
    }
    return out;
}

ustring ToLower(const ustring& text)
{
    ustring out = text;
    for (auto& c : out)
    {
        if (c >= u'A' && c <= u'Z')
        {
            c = c - u'A' + u'a';
        }
    }
    return out;
}

bool EqualsIgnoreCase(const ustring& a, const ustring& b)
{
    return ToLower(a) == ToLower(b);
}

ustring ToUString(uint64_t value)
{
    return FromUtf8(std::to_string(value));
}

std::vector<ustring> ToStrings(const char16_t** items, uint32_t count)
{
    std::vector<ustring> out;
    for (uint32_t i = 0; items && i < count; ++i)
    {
        out.push_back(W(items[i]));
    }
    return out;
}

void* NewStringList(const std::vector<ustring>& items)
{
    auto list = std::make_shared<StringList>();
    list->items = items;
    return NewHandle(list);
}

uint32_t StringListLength(void* list)
{
    StringList* self = Get<StringList>(list);
    return self ? static_cast<uint32_t>(self->items.size()) : 0;
}

const char16_t* StringListGetAt(void* list, uint32_t index)
{
    StringList* self = Get<StringList>(list);
    return self && index < self->items.size() ? self->items[index].c_str() : nullptr;
}

void* NewObjectList(const std::vector<Handle>& items)
{
    auto list = std::make_shared<ObjectList>();
    list->items = items;
    return NewHandle(list);
}

uint32_t ObjectListLength(void* list)
{
    ObjectList* self = Get<ObjectList>(list);
    return self ? static_cast<uint32_t>(self->items.size()) : 0;
}

void* ObjectListGetAt(void* list, uint32_t index)
{
    ObjectList* self = Get<ObjectList>(list);
    return self && index < self->items.size() ? new Handle(self->items[index]) : nullptr;
}

uint64_t NowFileTime()
{
    // 100 ns ticks between 1601-01-01 and 1970-01-01.
    const uint64_t epochDifference = 116444736000000000ULL;
    auto sinceEpoch = std::chrono::system_clock::now().time_since_epoch();
    return epochDifference + std::chrono::duration_cast<std::chrono::nanoseconds>(sinceEpoch).count() / 100;
}

ustring XboxUserIdOf(int32_t userId)
{
    return ToUString(1000000000000000ULL + static_cast<uint64_t>(userId));
}

ustring GamertagOf(int32_t userId)
{
    return u"Player " + FromUtf8(std::to_string(userId));
}

bool UserIdOfXboxUserId(const ustring& xboxUserId, int32_t& userId)
{
    try
    {
        size_t used = 0;
        std::string text = ToUtf8(xboxUserId);
        unsigned long long value = std::stoull(text, &used);
        if (used != text.size() || value < 1000000000000000ULL || value - 1000000000000000ULL > 0x7FFFFFFF)
        {
            return false;
        }
        userId = static_cast<int32_t>(value - 1000000000000000ULL);
        return true;
    }
    catch (...)
    {
        return false;
    }
}

const ustring& LocalDeviceToken()
{
    static const ustring token = u"device-0001";
    return token;
}

ustring NewId()
{
    static std::mt19937_64 generator(std::random_device{}());
    static const char digits[] = "0123456789abcdef";
    std::string id;
    for (int i = 0; i < 32; ++i)
    {
        if (i == 8 || i == 12 || i == 16 || i == 20)
        {
            id += '-';
        }
        id += digits[generator() & 15];
    }
    return FromUtf8(id);
}

static const char BASE64_DIGITS[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

std::string Base64Encode(const std::string& bytes)
{
    std::string out;
    for (size_t i = 0; i < bytes.size(); i += 3)
    {
        uint32_t chunk = static_cast<unsigned char>(bytes[i]) << 16;
        if (i + 1 < bytes.size()) chunk |= static_cast<unsigned char>(bytes[i + 1]) << 8;
        if (i + 2 < bytes.size()) chunk |= static_cast<unsigned char>(bytes[i + 2]);
        out += BASE64_DIGITS[(chunk >> 18) & 63];
        out += BASE64_DIGITS[(chunk >> 12) & 63];
        out += i + 1 < bytes.size() ? BASE64_DIGITS[(chunk >> 6) & 63] : '=';
        out += i + 2 < bytes.size() ? BASE64_DIGITS[chunk & 63] : '=';
    }
    return out;
}

bool Base64Decode(const std::string& text, std::string& bytes)
{
    if (text.empty() || text.size() % 4 != 0)
    {
        return false;
    }
    bytes.clear();
    uint32_t chunk = 0;
    int bits = 0;
    size_t padding = 0;
    for (size_t i = 0; i < text.size(); ++i)
    {
        char c = text[i];
        if (c == '=')
        {
            if (i < text.size() - 2)
            {
                return false;
            }
            ++padding;
            continue;
        }
        const char* digit = std::char_traits<char>::find(BASE64_DIGITS, 64, c);
        if (!digit || padding)
        {
            return false;
        }
        chunk = (chunk << 6) | static_cast<uint32_t>(digit - BASE64_DIGITS);
        bits += 6;
        if (bits >= 8)
        {
            bits -= 8;
            bytes += static_cast<char>((chunk >> bits) & 0xFF);
        }
    }
    return true;
}
