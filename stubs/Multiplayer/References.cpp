// Stand-in for the native Multiplayer library and the online services behind it: session
// references. Both the Services and the Windows kind of reference are a SessionReference (Model.h).
#include "Model.h"

ustring ReferenceKey(const SessionReference& reference)
{
    return ToLower(reference.serviceConfigurationId) + u"/" + ToLower(reference.sessionTemplateName) + u"/" +
           ToLower(reference.sessionName);
}

// A new reference handle, or null when a part is missing.
static void* NewReference(const char16_t* sessionName, const char16_t* serviceConfigId, const char16_t* sessionTemplateName)
{
    auto reference = std::make_shared<SessionReference>();
    reference->serviceConfigurationId = W(serviceConfigId);
    reference->sessionTemplateName = W(sessionTemplateName);
    reference->sessionName = W(sessionName);
    if (reference->serviceConfigurationId.empty() || reference->sessionTemplateName.empty() || reference->sessionName.empty())
    {
        return nullptr;
    }
    return NewHandle(reference);
}

static const char16_t* ServiceConfigurationIdOf(void* self)
{
    SessionReference* reference = Get<SessionReference>(self);
    return reference ? reference->serviceConfigurationId.c_str() : nullptr;
}

static const char16_t* SessionNameOf(void* self)
{
    SessionReference* reference = Get<SessionReference>(self);
    return reference ? reference->sessionName.c_str() : nullptr;
}

static const char16_t* SessionTemplateNameOf(void* self)
{
    SessionReference* reference = Get<SessionReference>(self);
    return reference ? reference->sessionTemplateName.c_str() : nullptr;
}

EXPORT void* ServicesMultiplayerSessionReference_Create(const char16_t* sessionName, const char16_t* serviceConfigId, const char16_t* sessionTemplateName)
{
    STUB_LOCK();
    return NewReference(sessionName, serviceConfigId, sessionTemplateName);
}

// Takes /serviceconfigs/{scid}/sessionTemplates/{template}/sessions/{name}; any other form gives null.
EXPORT void* ServicesMultiplayerSessionReference_ParseFromUriPath(const char16_t* uriPath)
{
    STUB_LOCK();
    ustring path = W(uriPath);
    if (path.empty() || path[0] != u'/')
    {
        return nullptr;
    }
    std::vector<ustring> segments;
    size_t start = 1;
    while (true)
    {
        size_t slash = path.find(u'/', start);
        segments.push_back(path.substr(start, slash == ustring::npos ? ustring::npos : slash - start));
        if (slash == ustring::npos)
        {
            break;
        }
        start = slash + 1;
    }
    if (segments.size() != 6 || !EqualsIgnoreCase(segments[0], u"serviceconfigs") ||
        !EqualsIgnoreCase(segments[2], u"sessionTemplates") || !EqualsIgnoreCase(segments[4], u"sessions"))
    {
        return nullptr;
    }
    return NewReference(segments[5].c_str(), segments[1].c_str(), segments[3].c_str());
}

EXPORT const char16_t* ServicesMultiplayerSessionReference_ServiceConfigurationId(void* self)
{
    STUB_LOCK();
    return ServiceConfigurationIdOf(self);
}

EXPORT const char16_t* ServicesMultiplayerSessionReference_SessionName(void* self)
{
    STUB_LOCK();
    return SessionNameOf(self);
}

EXPORT const char16_t* ServicesMultiplayerSessionReference_SessionTemplateName(void* self)
{
    STUB_LOCK();
    return SessionTemplateNameOf(self);
}

EXPORT void ServicesMultiplayerSessionReference_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void* WindowsMultiplayerSessionReference_Create(const char16_t* sessionName, const char16_t* serviceConfigId, const char16_t* sessionTemplateName)
{
    STUB_LOCK();
    return NewReference(sessionName, serviceConfigId, sessionTemplateName);
}

EXPORT const char16_t* WindowsMultiplayerSessionReference_ServiceConfigurationId(void* self)
{
    STUB_LOCK();
    return ServiceConfigurationIdOf(self);
}

EXPORT const char16_t* WindowsMultiplayerSessionReference_SessionName(void* self)
{
    STUB_LOCK();
    return SessionNameOf(self);
}

EXPORT const char16_t* WindowsMultiplayerSessionReference_SessionTemplateName(void* self)
{
    STUB_LOCK();
    return SessionTemplateNameOf(self);
}

EXPORT void WindowsMultiplayerSessionReference_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}
