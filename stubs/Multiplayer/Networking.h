// Stand-in for the native Multiplayer library and the online services behind it. This header holds
// what the networking and quality of service parts share: the secure device address.
#pragma once

#include "Common.h"

// A secure device address names one device. In the stand-in its bytes are the text "host:port"
// (what the managed side sees as base64); a handle to one holds the decoded bytes.
struct SecureDeviceAddress
{
    std::string bytes;
};

// The host and port an address names; false when it names no host or no port in 1..65535. An IPv6
// host may be written in brackets ("[::1]:3074").
bool SplitHostPort(const std::string& bytes, std::string& host, uint16_t& port);
