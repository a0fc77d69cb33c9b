// Stand-in for the native Multiplayer library and the online services behind it: secure device
// addresses, host names, the association templates a game declares, and secure device
// associations (the managed SecureTunnel) with their state events and incoming listeners.
#include "Networking.h"

#include <arpa/inet.h>
#include <netinet/in.h>
#include <sys/socket.h>

#include <cstdlib>
#include <cstring>
#include <fstream>
#include <nlohmann/json.hpp>

// Values of the managed enums (see DESIGN.md).
enum : uint32_t { TUNNEL_INVALID = 0, TUNNEL_CREATING_OUTBOUND, TUNNEL_CREATING_INBOUND, TUNNEL_READY, TUNNEL_DELETING_LOCALLY, TUNNEL_REMOTE_TERMINATED, TUNNEL_DELETED };
enum : uint32_t { HOST_DOMAIN_NAME = 0, HOST_IPV4, HOST_IPV6 };

const char LOOPBACK[] = "127.0.0.1";

struct HostNameValue
{
    ustring raw;
    ustring canonical;
    uint32_t type = HOST_DOMAIN_NAME;
};

struct SocketDescription
{
    ustring name;
    uint32_t protocol = 0;
    uint32_t portLower = 0;
    uint32_t portUpper = 0;
    uint32_t usages = 0;
};

struct AssociationTemplate
{
    ustring name;
    ustring relyingParty;
    uint32_t sessionRequirement = 0;
    uint32_t allowedUsages = 0;
    SocketDescription initiator;
    SocketDescription acceptor;
};

// One end of a secure tunnel.
struct Association
{
    std::shared_ptr<AssociationTemplate> associationTemplate;
    uint32_t state = TUNNEL_INVALID;
    HostNameValue localHost;
    HostNameValue remoteHost;
    ustring localPort;
    ustring remotePort;
    std::string remoteAddress; // the bytes of the remote secure device address
    std::weak_ptr<Association> peer;  // the other end, when it is on this device
};

struct StateListener
{
    int64_t token;
    std::shared_ptr<Association> association;
    ObjectResultCallback callback;
    void* userData;
};

struct IncomingListener
{
    int64_t token;
    std::shared_ptr<AssociationTemplate> associationTemplate;
    void* templateHandle; // handed out with the token, freed when the listener is removed
    ObjectResultCallback callback;
    void* self;
};

struct NetworkingState
{
    bool templatesLoaded = false;
    std::vector<std::shared_ptr<AssociationTemplate>> templates;
    std::vector<StateListener> stateListeners;
    std::vector<IncomingListener> incomingListeners;
    int64_t nextToken = 1; // one sequence for both kinds of listener, so a token names one listener
};

static NetworkingState& Networking()
{
    static NetworkingState state;
    return state;
}

bool SplitHostPort(const std::string& bytes, std::string& host, uint16_t& port)
{
    size_t colon = bytes.rfind(':');
    if (colon == std::string::npos || colon == 0 || colon + 1 == bytes.size() || bytes.size() - colon > 6)
    {
        return false;
    }
    uint32_t value = 0;
    for (size_t i = colon + 1; i < bytes.size(); ++i)
    {
        if (bytes[i] < '0' || bytes[i] > '9')
        {
            return false;
        }
        value = value * 10 + (bytes[i] - '0');
    }
    host = bytes.substr(0, colon);
    if (host.size() > 2 && host.front() == '[' && host.back() == ']')
    {
        host = host.substr(1, host.size() - 2);
    }
    port = static_cast<uint16_t>(value);
    return value >= 1 && value <= 65535 && host.find_first_of("[] ") == std::string::npos;
}

static HostNameValue MakeHostName(const std::string& host)
{
    HostNameValue name;
    name.raw = FromUtf8(host);
    name.canonical = ToLower(name.raw);
    unsigned char binary[sizeof(in6_addr)];
    char text[INET6_ADDRSTRLEN];
    int family = inet_pton(AF_INET, host.c_str(), binary) == 1 ? AF_INET : inet_pton(AF_INET6, host.c_str(), binary) == 1 ? AF_INET6 : 0;
    if (family && inet_ntop(family, binary, text, sizeof(text)))
    {
        name.type = family == AF_INET ? HOST_IPV4 : HOST_IPV6;
        name.canonical = FromUtf8(text);
    }
    return name;
}

// ---- Secure device addresses

EXPORT void* SecureDeviceAddress_FromBase64String(const char16_t* base64)
{
    STUB_LOCK();
    auto address = std::make_shared<SecureDeviceAddress>();
    if (!Base64Decode(ToUtf8(W(base64)), address->bytes))
    {
        return nullptr;
    }
    return NewHandle(address);
}

EXPORT void SecureDeviceAddress_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// ---- Host names

EXPORT const char16_t* HostName_CanonicalName(void* self)
{
    STUB_LOCK();
    auto name = Get<HostNameValue>(self);
    return name ? name->canonical.c_str() : nullptr;
}

EXPORT const char16_t* HostName_DisplayName(void* self)
{
    STUB_LOCK();
    auto name = Get<HostNameValue>(self);
    return name ? name->raw.c_str() : nullptr;
}

EXPORT const char16_t* HostName_RawName(void* self)
{
    STUB_LOCK();
    auto name = Get<HostNameValue>(self);
    return name ? name->raw.c_str() : nullptr;
}

EXPORT uint32_t HostName_Type(void* self)
{
    STUB_LOCK();
    auto name = Get<HostNameValue>(self);
    return name ? name->type : HOST_DOMAIN_NAME;
}

EXPORT void HostName_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// ---- Association templates: what a game declares in its package manifest, read here from the JSON
// file that MULTIPLAYER_TEMPLATES names (an array of templates; see README).

static uint32_t Flags(const nlohmann::json& names, const std::vector<std::string>& flagNames)
{
    uint32_t flags = 0;
    for (const auto& name : names)
    {
        for (size_t i = 0; i < flagNames.size(); ++i)
        {
            if (name.is_string() && name.get<std::string>() == flagNames[i])
            {
                flags |= 1u << i;
            }
        }
    }
    return flags;
}

static SocketDescription ReadSocketDescription(const nlohmann::json& json)
{
    SocketDescription description;
    description.name = FromUtf8(json.value("name", ""));
    description.protocol = json.value("protocol", "Udp") == "Tcp" ? 1 : 0;
    auto ports = json.value("ports", std::vector<uint32_t>());
    description.portLower = ports.empty() ? 0 : ports.front();
    description.portUpper = ports.empty() ? 0 : ports.back();
    description.usages = Flags(json.value("usages", nlohmann::json::array()), {"Initiate", "Accept"});
    return description;
}

static void LoadTemplates()
{
    NetworkingState& state = Networking();
    const char* path = std::getenv("MULTIPLAYER_TEMPLATES");
    if (state.templatesLoaded || !path)
    {
        return;
    }
    state.templatesLoaded = true;
    std::ifstream file(path);
    nlohmann::json json = nlohmann::json::parse(file, nullptr, false);
    if (!json.is_array())
    {
        return;
    }
    for (const auto& item : json)
    {
        try
        {
            auto associationTemplate = std::make_shared<AssociationTemplate>();
            associationTemplate->name = FromUtf8(item.at("name").get<std::string>());
            if (associationTemplate->name.empty())
            {
                continue;
            }
            associationTemplate->relyingParty = FromUtf8(item.value("relyingParty", ""));
            std::string requirement = item.value("sessionRequirement", "None");
            associationTemplate->sessionRequirement = requirement == "Exists" ? 1 : requirement == "Bound" ? 2 : 0;
            associationTemplate->allowedUsages = Flags(item.value("allowedUsages", nlohmann::json::array()), {"InitiateFromThisDevice", "AcceptFromOtherDevices"});
            associationTemplate->initiator = ReadSocketDescription(item.value("initiator", nlohmann::json::object()));
            associationTemplate->acceptor = ReadSocketDescription(item.value("acceptor", nlohmann::json::object()));
            state.templates.push_back(associationTemplate);
        }
        catch (const nlohmann::json::exception&)
        {
            // A template without a name, or whose fields have the wrong types, is left out.
        }
    }
}

static std::shared_ptr<AssociationTemplate> FindTemplate(const ustring& name)
{
    LoadTemplates();
    for (const auto& associationTemplate : Networking().templates)
    {
        if (associationTemplate->name == name)
        {
            return associationTemplate;
        }
    }
    return nullptr;
}

EXPORT void* SecureDeviceAssociationTemplate_Templates()
{
    STUB_LOCK();
    LoadTemplates();
    return NewObjectList(std::vector<Handle>(Networking().templates.begin(), Networking().templates.end()));
}

EXPORT void* SecureDeviceAssociationTemplate_GetTemplateByName(const char16_t* templateName)
{
    STUB_LOCK();
    return NewHandle(FindTemplate(W(templateName)));
}

EXPORT void* SecureDeviceAssociationTemplate_AcceptorSocketDescription(void* self)
{
    STUB_LOCK();
    auto associationTemplate = Share<AssociationTemplate>(self);
    return associationTemplate ? NewPartHandle(associationTemplate, &associationTemplate->acceptor) : nullptr;
}

EXPORT void* SecureDeviceAssociationTemplate_InitiatorSocketDescription(void* self)
{
    STUB_LOCK();
    auto associationTemplate = Share<AssociationTemplate>(self);
    return associationTemplate ? NewPartHandle(associationTemplate, &associationTemplate->initiator) : nullptr;
}

EXPORT uint32_t SecureDeviceAssociationTemplate_AllowedUsages(void* self)
{
    STUB_LOCK();
    auto associationTemplate = Get<AssociationTemplate>(self);
    return associationTemplate ? associationTemplate->allowedUsages : 0;
}

EXPORT uint32_t SecureDeviceAssociationTemplate_MultiplayerSessionRequirement(void* self)
{
    STUB_LOCK();
    auto associationTemplate = Get<AssociationTemplate>(self);
    return associationTemplate ? associationTemplate->sessionRequirement : 0;
}

EXPORT const char16_t* SecureDeviceAssociationTemplate_Name(void* self)
{
    STUB_LOCK();
    auto associationTemplate = Get<AssociationTemplate>(self);
    return associationTemplate ? associationTemplate->name.c_str() : nullptr;
}

EXPORT const char16_t* SecureDeviceAssociationTemplate_RelyingParty(void* self)
{
    STUB_LOCK();
    auto associationTemplate = Get<AssociationTemplate>(self);
    return associationTemplate ? associationTemplate->relyingParty.c_str() : nullptr;
}

EXPORT void SecureDeviceAssociationTemplate_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT uint32_t SecureDeviceAssociationTemplateList_Length(void* self)
{
    STUB_LOCK();
    return ObjectListLength(self);
}

EXPORT void* SecureDeviceAssociationTemplateList_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return ObjectListGetAt(self, idx);
}

EXPORT void SecureDeviceAssociationTemplateList_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT uint32_t SecureDeviceSocketDescription_AllowedUsages(void* self)
{
    STUB_LOCK();
    auto description = Get<SocketDescription>(self);
    return description ? description->usages : 0;
}

EXPORT uint32_t SecureDeviceSocketDescription_BoundPortRangeLower(void* self)
{
    STUB_LOCK();
    auto description = Get<SocketDescription>(self);
    return description ? description->portLower : 0;
}

EXPORT uint32_t SecureDeviceSocketDescription_BoundPortRangeUpper(void* self)
{
    STUB_LOCK();
    auto description = Get<SocketDescription>(self);
    return description ? description->portUpper : 0;
}

EXPORT uint32_t SecureDeviceSocketDescription_IpProtocol(void* self)
{
    STUB_LOCK();
    auto description = Get<SocketDescription>(self);
    return description ? description->protocol : 0;
}

EXPORT const char16_t* SecureDeviceSocketDescription_Name(void* self)
{
    STUB_LOCK();
    auto description = Get<SocketDescription>(self);
    return description ? description->name.c_str() : nullptr;
}

EXPORT void SecureDeviceSocketDescription_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// ---- Associations

// Whether the listener of that token is still registered: a callback may remove listeners.
template <class Listener> static bool Registered(const std::vector<Listener>& listeners, int64_t token)
{
    for (const auto& listener : listeners)
    {
        if (listener.token == token)
        {
            return true;
        }
    }
    return false;
}

// Moves an association to a new state and tells its state listeners, each with a new handle to it
// (the managed thunk disposes that handle).
static void SetState(const std::shared_ptr<Association>& association, uint32_t state)
{
    uint32_t oldState = association->state;
    association->state = state;
    std::vector<StateListener> listeners = Networking().stateListeners;
    for (const auto& listener : listeners)
    {
        if (listener.association == association && Registered(Networking().stateListeners, listener.token))
        {
            listener.callback(oldState, NewHandle(association), listener.userData);
        }
    }
}

static std::shared_ptr<Association> NewAssociation(const std::shared_ptr<AssociationTemplate>& associationTemplate, uint32_t localPort,
                                                   const std::string& remoteHost, uint32_t remotePort, const std::string& remoteAddress)
{
    auto association = std::make_shared<Association>();
    association->associationTemplate = associationTemplate;
    association->localHost = MakeHostName(LOOPBACK);
    association->localPort = ToUString(localPort);
    association->remoteHost = MakeHostName(remoteHost);
    association->remotePort = ToUString(remotePort);
    association->remoteAddress = remoteAddress;
    return association;
}

// Every create makes a new association in the stand-in, so creating and recreating are one.
static bool CreateAssociation(const char16_t* templateName, void* secureDeviceAddress, ObjectResultCallback callback, void* userData)
{
    if (!callback)
    {
        return false;
    }
    auto address = Get<SecureDeviceAddress>(secureDeviceAddress);
    std::string host;
    uint16_t port = 0;
    if (!address || !SplitHostPort(address->bytes, host, port))
    {
        callback(E_INVALIDARG_RESULT, nullptr, userData);
        return true;
    }
    auto associationTemplate = FindTemplate(W(templateName));
    if (!associationTemplate)
    {
        callback(E_NOT_FOUND_RESULT, nullptr, userData);
        return true;
    }
    uint32_t localPort = associationTemplate->initiator.portLower;
    auto outbound = NewAssociation(associationTemplate, localPort, host, port, address->bytes);
    outbound->state = TUNNEL_CREATING_OUTBOUND;
    SetState(outbound, TUNNEL_READY);

    // A tunnel to this device on a port the template accepts on is the incoming end for its listeners.
    std::vector<IncomingListener> listeners;
    for (const auto& listener : Networking().incomingListeners)
    {
        if (listener.associationTemplate == associationTemplate)
        {
            listeners.push_back(listener);
        }
    }
    bool toThisDevice = outbound->remoteHost.canonical == FromUtf8(LOOPBACK);
    if (toThisDevice && port >= associationTemplate->acceptor.portLower && port <= associationTemplate->acceptor.portUpper && !listeners.empty())
    {
        std::string initiatorAddress = std::string(LOOPBACK) + ":" + std::to_string(localPort);
        auto inbound = NewAssociation(associationTemplate, port, LOOPBACK, localPort, initiatorAddress);
        inbound->state = TUNNEL_CREATING_INBOUND;
        SetState(inbound, TUNNEL_READY);
        inbound->peer = outbound;
        outbound->peer = inbound;
        for (const auto& listener : listeners)
        {
            if (Registered(Networking().incomingListeners, listener.token))
            {
                listener.callback(S_OK_RESULT, NewHandle(inbound), listener.self);
            }
        }
    }
    callback(S_OK_RESULT, NewHandle(outbound), userData);
    return true;
}

EXPORT int32_t InitializePlugin(uint32_t creationFlags)
{
    STUB_LOCK();
    LoadTemplates();
    return 0;
}

EXPORT bool NetworkingManager_CreateAssociationAsync(const char16_t* templateName, void* secureDeviceAddress, ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    return CreateAssociation(templateName, secureDeviceAddress, callback, userData);
}

EXPORT bool NetworkingManager_RecreateAssociationAsync(const char16_t* templateName, void* secureDeviceAddress, ObjectResultCallback callback, void* userData)
{
    STUB_LOCK();
    return CreateAssociation(templateName, secureDeviceAddress, callback, userData);
}

// The result of a create is the association handle itself, which SecureDeviceAssociation_Dispose
// frees. SecureTunnel disposes one pointer through both, so this one frees nothing.
EXPORT void CreateAssociationAsyncResult_Dispose(void* self)
{
    STUB_LOCK();
}

EXPORT bool NetworkingManager_DestroyAssociation(void* secureDeviceAssociation, GenericActionCallback callback, void* userData)
{
    STUB_LOCK();
    if (!callback)
    {
        return false;
    }
    auto association = Share<Association>(secureDeviceAssociation);
    if (!association)
    {
        callback(E_INVALIDARG_RESULT, userData);
        return true;
    }
    if (association->state == TUNNEL_DELETING_LOCALLY || association->state == TUNNEL_DELETED)
    {
        callback(E_NOT_FOUND_RESULT, userData);
        return true;
    }
    SetState(association, TUNNEL_DELETING_LOCALLY);
    SetState(association, TUNNEL_DELETED);
    auto peer = association->peer.lock();
    if (peer && peer->state == TUNNEL_READY)
    {
        SetState(peer, TUNNEL_REMOTE_TERMINATED);
    }
    callback(S_OK_RESULT, userData);
    return true;
}

EXPORT void NetworkingManager_CreateAssociationStateChangedEvent(ObjectResultCallback callback, void* userData, void* secureDeviceAssociation, int64_t* token)
{
    STUB_LOCK();
    auto association = Share<Association>(secureDeviceAssociation);
    *token = 0;
    if (association && callback)
    {
        *token = Networking().nextToken++;
        Networking().stateListeners.push_back({*token, association, callback, userData});
    }
}

EXPORT void NetworkingManager_CreateAssociationStateChangedEvent_Dispose(int64_t token, void* secureDeviceAssociation)
{
    STUB_LOCK();
    auto& listeners = Networking().stateListeners;
    for (auto it = listeners.begin(); it != listeners.end(); ++it)
    {
        if (it->token == token)
        {
            listeners.erase(it);
            return;
        }
    }
}

EXPORT void NetworkingManager_CreateAssociationIncomingEvent(const char16_t* templateName, ObjectResultCallback callback, void* self, int64_t* token,
                                                             void** secureDeviceAssociationTemplate)
{
    STUB_LOCK();
    auto associationTemplate = FindTemplate(W(templateName));
    *token = 0;
    *secureDeviceAssociationTemplate = nullptr;
    if (associationTemplate && callback)
    {
        *token = Networking().nextToken++;
        *secureDeviceAssociationTemplate = NewHandle(associationTemplate);
        Networking().incomingListeners.push_back({*token, associationTemplate, *secureDeviceAssociationTemplate, callback, self});
    }
}

// Removes the listener of that token and frees the template handle it was handed out with; a token
// or handle that is not such a pair changes nothing.
EXPORT void NetworkingManager_CreateAssociationIncomingEvent_Dispose(int64_t token, void* secureDeviceAssociationTemplate)
{
    STUB_LOCK();
    auto& listeners = Networking().incomingListeners;
    for (auto it = listeners.begin(); it != listeners.end(); ++it)
    {
        if (it->token == token && it->templateHandle == secureDeviceAssociationTemplate)
        {
            listeners.erase(it);
            FreeHandle(secureDeviceAssociationTemplate);
            return;
        }
    }
}

EXPORT void SecureDeviceAssociation_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT uint32_t SecureDeviceAssociation_State(void* self)
{
    STUB_LOCK();
    auto association = Get<Association>(self);
    return association ? association->state : TUNNEL_INVALID;
}

EXPORT void* SecureDeviceAssociation_LocalHostName(void* self)
{
    STUB_LOCK();
    auto association = Share<Association>(self);
    return association ? NewPartHandle(association, &association->localHost) : nullptr;
}

EXPORT void* SecureDeviceAssociation_RemoteHostName(void* self)
{
    STUB_LOCK();
    auto association = Share<Association>(self);
    return association ? NewPartHandle(association, &association->remoteHost) : nullptr;
}

EXPORT const char16_t* SecureDeviceAssociation_LocalPort(void* self)
{
    STUB_LOCK();
    auto association = Get<Association>(self);
    return association ? association->localPort.c_str() : nullptr;
}

EXPORT const char16_t* SecureDeviceAssociation_RemotePort(void* self)
{
    STUB_LOCK();
    auto association = Get<Association>(self);
    return association ? association->remotePort.c_str() : nullptr;
}

EXPORT void* SecureDeviceAssociation_RemoteSecureDeviceAddress(void* self)
{
    STUB_LOCK();
    auto association = Get<Association>(self);
    return association ? NewHandle(std::make_shared<SecureDeviceAddress>(SecureDeviceAddress{association->remoteAddress})) : nullptr;
}

// The remote socket address as a sockaddr_storage (sockaddr_in or sockaddr_in6); null for a remote
// host that is a name rather than an IP address.
EXPORT void* SecureDeviceAssociation_GetRemoteSocketAddressBytes(void* self)
{
    STUB_LOCK();
    auto association = Get<Association>(self);
    if (!association || association->remoteHost.type == HOST_DOMAIN_NAME)
    {
        return nullptr;
    }
    auto storage = new sockaddr_storage();
    std::string host = ToUtf8(association->remoteHost.canonical);
    uint16_t port = htons(static_cast<uint16_t>(std::stoul(ToUtf8(association->remotePort))));
    if (association->remoteHost.type == HOST_IPV4)
    {
        auto address = reinterpret_cast<sockaddr_in*>(storage);
        address->sin_family = AF_INET;
        address->sin_port = port;
        inet_pton(AF_INET, host.c_str(), &address->sin_addr);
    }
    else
    {
        auto address = reinterpret_cast<sockaddr_in6*>(storage);
        address->sin6_family = AF_INET6;
        address->sin6_port = port;
        inet_pton(AF_INET6, host.c_str(), &address->sin6_addr);
    }
    return storage;
}

EXPORT void SecureDeviceAssociation_DisposeRemoteSocketAddressBytes(void* remoteSocketAddress)
{
    STUB_LOCK();
    delete static_cast<sockaddr_storage*>(remoteSocketAddress);
}
