// Stand-in for the native Multiplayer library and the online services behind it: quality of service.
// The settings and private payload are kept; a measurement times real round trips over loopback,
// the only network path the stand-in has, to a UDP echo inside this process.
#include "Networking.h"

#include <arpa/inet.h>
#include <netinet/in.h>
#include <poll.h>
#include <sys/socket.h>
#include <unistd.h>

#include <algorithm>
#include <chrono>
#include <cstring>

// Values of the managed enums (see DESIGN.md).
enum : uint32_t
{
    METRIC_AVERAGE_LATENCY = 0, METRIC_MIN_LATENCY, METRIC_MAX_LATENCY, METRIC_AVERAGE_OUTBOUND, METRIC_MIN_OUTBOUND,
    METRIC_MAX_OUTBOUND, METRIC_AVERAGE_INBOUND, METRIC_MIN_INBOUND, METRIC_MAX_INBOUND, METRIC_COUNT
};
enum : uint32_t { QOS_SUCCEEDED = 3, QOS_NO_LOCAL_NETWORK = 4, QOS_TIMED_OUT = 8 };
enum : uint32_t
{
    PROPERTY_EMPTY = 0, PROPERTY_UINT8, PROPERTY_INT16, PROPERTY_UINT16, PROPERTY_INT32, PROPERTY_UINT32, PROPERTY_INT64,
    PROPERTY_UINT64, PROPERTY_SINGLE, PROPERTY_DOUBLE, PROPERTY_CHAR16, PROPERTY_BOOLEAN, PROPERTY_STRING,
    PROPERTY_INSPECTABLE, PROPERTY_DATETIME, PROPERTY_TIMESPAN, PROPERTY_GUID
};

struct GuidValue
{
    uint32_t data1;
    uint16_t data2;
    uint16_t data3;
    uint8_t data4[8];
};

// A typed value: integers, bools, chars and times in bits (signed ones as two's complement), floating
// point in number, strings in text.
struct PropertyValue
{
    uint32_t type = PROPERTY_EMPTY;
    uint64_t bits = 0;
    double number = 0;
    ustring text;
    GuidValue guid = {};
};

struct Measurement
{
    uint32_t status = QOS_SUCCEEDED;
    uint32_t metric = 0;
    std::string address; // the bytes of the secure device address measured
    std::shared_ptr<PropertyValue> value;
};

struct QosSettings
{
    uint32_t maxSimultaneousProbeConnections = 0;
    bool rainSystemBandwidthUp = false;
    bool rainSystemBandwidthDown = false;
    std::string privatePayload;
};

static QosSettings& Settings()
{
    static QosSettings settings;
    return settings;
}

EXPORT void QualityOfService_ClearPrivatePayload()
{
    STUB_LOCK();
    Settings().privatePayload.clear();
}

EXPORT void QualityOfService_ConfigureQualityOfService(uint32_t maxSimultaneousProbeConnections, bool rainSystemBandwidthUp, bool rainSystemBandwidthDown)
{
    STUB_LOCK();
    Settings().maxSimultaneousProbeConnections = maxSimultaneousProbeConnections;
    Settings().rainSystemBandwidthUp = rainSystemBandwidthUp;
    Settings().rainSystemBandwidthDown = rainSystemBandwidthDown;
}

EXPORT void QualityOfService_PublishPrivatePayload(void* payload, uint32_t payloadSize)
{
    STUB_LOCK();
    if (payload || payloadSize == 0)
    {
        Settings().privatePayload.assign(static_cast<const char*>(payload), payload ? payloadSize : 0);
    }
}

// ---- Measuring

typedef std::chrono::steady_clock Clock;
const size_t PROBE_BYTES = 1200;

// The times of one series of probes, in nanoseconds: out to the echo, back from it, and the whole trip.
struct ProbeTimes
{
    std::vector<int64_t> outbound;
    std::vector<int64_t> inbound;
    std::vector<int64_t> roundTrip;
};

static int64_t Nanoseconds(Clock::duration duration)
{
    return std::max<int64_t>(1, std::chrono::duration_cast<std::chrono::nanoseconds>(duration).count());
}

static bool WaitReadable(int socket, Clock::time_point deadline)
{
    auto remaining = std::chrono::duration_cast<std::chrono::milliseconds>(deadline - Clock::now()).count();
    pollfd entry = {socket, POLLIN, 0};
    return poll(&entry, 1, static_cast<int>(std::max<int64_t>(0, remaining) + 1)) == 1 && Clock::now() <= deadline;
}

// Sends numberOfProbes datagrams from a probe socket to an echo socket, both on 127.0.0.1, each
// echoed back before the next goes; a trip not back by the deadline times the series out.
static uint32_t ProbeLoopback(uint32_t numberOfProbes, Clock::time_point deadline, ProbeTimes& times)
{
    int echo = socket(AF_INET, SOCK_DGRAM, 0);
    int probe = socket(AF_INET, SOCK_DGRAM, 0);
    sockaddr_in address = {};
    address.sin_family = AF_INET;
    address.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    socklen_t length = sizeof(address);
    uint32_t status = QOS_SUCCEEDED;
    if (echo < 0 || probe < 0 || bind(echo, reinterpret_cast<sockaddr*>(&address), sizeof(address)) != 0 ||
        bind(probe, reinterpret_cast<sockaddr*>(&address), sizeof(address)) != 0 ||
        getsockname(echo, reinterpret_cast<sockaddr*>(&address), &length) != 0 ||
        connect(probe, reinterpret_cast<sockaddr*>(&address), sizeof(address)) != 0)
    {
        status = QOS_NO_LOCAL_NETWORK;
    }
    char packet[PROBE_BYTES] = {};
    char received[PROBE_BYTES];
    for (uint32_t i = 0; status == QOS_SUCCEEDED && i < numberOfProbes; ++i)
    {
        std::memcpy(packet, &i, sizeof(i));
        sockaddr_in from = {};
        socklen_t fromLength = sizeof(from);
        auto start = Clock::now();
        if (send(probe, packet, sizeof(packet), 0) != static_cast<ssize_t>(sizeof(packet)) || !WaitReadable(echo, deadline) ||
            recvfrom(echo, received, sizeof(received), 0, reinterpret_cast<sockaddr*>(&from), &fromLength) != static_cast<ssize_t>(sizeof(packet)))
        {
            status = QOS_TIMED_OUT;
            break;
        }
        auto arrived = Clock::now();
        if (sendto(echo, received, sizeof(received), 0, reinterpret_cast<sockaddr*>(&from), fromLength) != static_cast<ssize_t>(sizeof(packet)) ||
            !WaitReadable(probe, deadline) || recv(probe, received, sizeof(received), 0) != static_cast<ssize_t>(sizeof(packet)) ||
            std::memcmp(received, packet, sizeof(packet)) != 0)
        {
            status = QOS_TIMED_OUT;
            break;
        }
        auto back = Clock::now();
        times.outbound.push_back(Nanoseconds(arrived - start));
        times.inbound.push_back(Nanoseconds(back - arrived));
        times.roundTrip.push_back(Nanoseconds(back - start));
    }
    if (echo >= 0)
    {
        close(echo);
    }
    if (probe >= 0)
    {
        close(probe);
    }
    return status;
}

// The value of a metric over a series: latency in whole milliseconds (rounded up) as UInt32, bits per
// second as UInt64.
static std::shared_ptr<PropertyValue> MetricValue(uint32_t metric, const ProbeTimes& times)
{
    auto value = std::make_shared<PropertyValue>();
    const std::vector<int64_t>& series = metric <= METRIC_MAX_LATENCY ? times.roundTrip : metric <= METRIC_MAX_OUTBOUND ? times.outbound : times.inbound;
    int64_t total = 0;
    for (int64_t nanoseconds : series)
    {
        total += nanoseconds;
    }
    int64_t average = total / static_cast<int64_t>(series.size());
    int64_t shortest = *std::min_element(series.begin(), series.end());
    int64_t longest = *std::max_element(series.begin(), series.end());
    if (metric <= METRIC_MAX_LATENCY)
    {
        int64_t nanoseconds = metric == METRIC_AVERAGE_LATENCY ? average : metric == METRIC_MIN_LATENCY ? shortest : longest;
        value->type = PROPERTY_UINT32;
        value->bits = static_cast<uint64_t>((nanoseconds + 999999) / 1000000);
    }
    else
    {
        // The fastest trip gives the most bits per second.
        uint32_t kind = (metric - METRIC_AVERAGE_OUTBOUND) % 3;
        int64_t nanoseconds = kind == 0 ? average : kind == 1 ? longest : shortest;
        value->type = PROPERTY_UINT64;
        value->bits = static_cast<uint64_t>(PROBE_BYTES * 8 * 1000000000.0 / nanoseconds);
    }
    return value;
}

// Bad argument without an address, a metric or a probe, with a null address or an unknown metric.
// Otherwise one measurement per address and metric, every address probed over loopback, the whole
// call bounded by the timeout.
EXPORT bool QualityOfService_MeasureQualityOfServiceAsync(void** addresses, int32_t numAddresses, uint32_t* metrics, int32_t numMetrics,
                                                          uint32_t timeoutInMilliseconds, uint32_t numberOfProbes, ObjectResultCallback callback,
                                                          void* userData)
{
    STUB_LOCK();
    if (!callback)
    {
        return false;
    }
    bool valid = addresses && numAddresses > 0 && metrics && numMetrics > 0 && numberOfProbes > 0;
    for (int32_t i = 0; valid && i < numAddresses; ++i)
    {
        valid = Get<SecureDeviceAddress>(addresses[i]) != nullptr;
    }
    for (int32_t i = 0; valid && i < numMetrics; ++i)
    {
        valid = metrics[i] < METRIC_COUNT;
    }
    if (!valid)
    {
        callback(E_INVALIDARG_RESULT, nullptr, userData);
        return true;
    }
    auto deadline = Clock::now() + std::chrono::milliseconds(timeoutInMilliseconds);
    std::vector<Handle> measurements;
    for (int32_t i = 0; i < numAddresses; ++i)
    {
        ProbeTimes times;
        uint32_t status = ProbeLoopback(numberOfProbes, deadline, times);
        for (int32_t j = 0; j < numMetrics; ++j)
        {
            auto measurement = std::make_shared<Measurement>();
            measurement->status = status;
            measurement->metric = metrics[j];
            measurement->address = Get<SecureDeviceAddress>(addresses[i])->bytes;
            measurement->value = status == QOS_SUCCEEDED ? MetricValue(metrics[j], times) : nullptr;
            measurements.push_back(measurement);
        }
    }
    // The result is the list of its measurements.
    callback(S_OK_RESULT, NewObjectList(measurements), userData);
    return true;
}

// ---- Results: a result handle is a handle to the ObjectList of its measurements.

static Measurement* MeasurementAt(const Handle& item)
{
    return static_cast<Measurement*>(item.get());
}

EXPORT void* MeasureQualityOfServiceResult_Measurements(void* self)
{
    STUB_LOCK();
    return NewHandle(Share<ObjectList>(self));
}

EXPORT uint32_t MeasureQualityOfServiceResult_Measurements_Length(void* self)
{
    STUB_LOCK();
    return ObjectListLength(self);
}

EXPORT void* MeasureQualityOfServiceResult_Measurements_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return ObjectListGetAt(self, idx);
}

EXPORT void MeasureQualityOfServiceResult_Measurements_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT void MeasureQualityOfServiceResult_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

// The measurements of a result that match the address (when given) and the metric (when given).
static std::vector<Handle> Matching(void* self, void* address, const uint32_t* metric)
{
    std::vector<Handle> found;
    ObjectList* result = Get<ObjectList>(self);
    SecureDeviceAddress* device = Get<SecureDeviceAddress>(address);
    for (size_t i = 0; result && i < result->items.size(); ++i)
    {
        Measurement* measurement = MeasurementAt(result->items[i]);
        if ((!address || (device && measurement->address == device->bytes)) && (!metric || measurement->metric == *metric))
        {
            found.push_back(result->items[i]);
        }
    }
    return found;
}

EXPORT void* MeasureQualityOfServiceResult_GetMeasurement(void* self, void* address, uint32_t metric)
{
    STUB_LOCK();
    std::vector<Handle> found = address ? Matching(self, address, &metric) : std::vector<Handle>();
    return found.empty() ? nullptr : new Handle(found.front());
}

EXPORT void* MeasureQualityOfServiceResult_GetMeasurementsForDevice(void* self, void* address)
{
    STUB_LOCK();
    std::vector<Handle> found = address ? Matching(self, address, nullptr) : std::vector<Handle>();
    return found.empty() ? nullptr : NewObjectList(found);
}

EXPORT void* MeasureQualityOfServiceResult_GetMeasurementsForMetric(void* self, uint32_t metric)
{
    STUB_LOCK();
    std::vector<Handle> found = Matching(self, nullptr, &metric);
    return found.empty() ? nullptr : NewObjectList(found);
}

EXPORT uint32_t QualityOfServiceMeasurementList_Length(void* self)
{
    STUB_LOCK();
    return ObjectListLength(self);
}

EXPORT void* QualityOfServiceMeasurementList_GetAt(void* self, uint32_t idx)
{
    STUB_LOCK();
    return ObjectListGetAt(self, idx);
}

EXPORT void QualityOfServiceMeasurementList_Dispose(void* self)
{
    STUB_LOCK();
    FreeHandle(self);
}

EXPORT uint32_t QualityOfServiceMeasurement_Metric(void* self)
{
    STUB_LOCK();
    Measurement* measurement = Get<Measurement>(self);
    return measurement ? measurement->metric : 0;
}

EXPORT uint32_t QualityOfServiceMeasurement_Status(void* self)
{
    STUB_LOCK();
    Measurement* measurement = Get<Measurement>(self);
    return measurement ? measurement->status : 0;
}

EXPORT void* QualityOfServiceMeasurement_MetricValue(void* self)
{
    STUB_LOCK();
    Measurement* measurement = Get<Measurement>(self);
    return measurement ? NewHandle(measurement->value) : nullptr;
}

EXPORT void* QualityOfServiceMeasurement_SecureDeviceAddress(void* self)
{
    STUB_LOCK();
    Measurement* measurement = Get<Measurement>(self);
    return measurement ? NewHandle(std::make_shared<SecureDeviceAddress>(SecureDeviceAddress{measurement->address})) : nullptr;
}

// ---- Property values

template <class T> static T Numeric(void* self)
{
    PropertyValue* value = Get<PropertyValue>(self);
    switch (value ? value->type : PROPERTY_EMPTY)
    {
    case PROPERTY_UINT8: case PROPERTY_UINT16: case PROPERTY_UINT32: case PROPERTY_UINT64:
        return static_cast<T>(value->bits);
    case PROPERTY_INT16: case PROPERTY_INT32: case PROPERTY_INT64:
        return static_cast<T>(static_cast<int64_t>(value->bits));
    case PROPERTY_SINGLE: case PROPERTY_DOUBLE:
        return static_cast<T>(value->number);
    default:
        return T();
    }
}

EXPORT int32_t IPropertyValue_IsNumericScalar(void* self)
{
    STUB_LOCK();
    PropertyValue* value = Get<PropertyValue>(self);
    return value && value->type >= PROPERTY_UINT8 && value->type <= PROPERTY_DOUBLE ? 1 : 0;
}

EXPORT uint32_t IPropertyValue_Type(void* self)
{
    STUB_LOCK();
    PropertyValue* value = Get<PropertyValue>(self);
    return value ? value->type : PROPERTY_EMPTY;
}

EXPORT bool IPropertyValue_GetBoolean(void* self)
{
    STUB_LOCK();
    PropertyValue* value = Get<PropertyValue>(self);
    return value && value->type == PROPERTY_BOOLEAN && value->bits != 0;
}

EXPORT char16_t IPropertyValue_GetChar16(void* self)
{
    STUB_LOCK();
    PropertyValue* value = Get<PropertyValue>(self);
    return value && value->type == PROPERTY_CHAR16 ? static_cast<char16_t>(value->bits) : 0;
}

EXPORT GuidValue IPropertyValue_GetGuid(void* self)
{
    STUB_LOCK();
    PropertyValue* value = Get<PropertyValue>(self);
    return value && value->type == PROPERTY_GUID ? value->guid : GuidValue{};
}

EXPORT const char16_t* IPropertyValue_GetString(void* self)
{
    STUB_LOCK();
    PropertyValue* value = Get<PropertyValue>(self);
    return value && value->type == PROPERTY_STRING ? value->text.c_str() : nullptr;
}

EXPORT int64_t IPropertyValue_GetTimeSpan(void* self)
{
    STUB_LOCK();
    PropertyValue* value = Get<PropertyValue>(self);
    return value && value->type == PROPERTY_TIMESPAN ? static_cast<int64_t>(value->bits) : 0;
}

EXPORT double IPropertyValue_GetDouble(void* self)
{
    STUB_LOCK();
    return Numeric<double>(self);
}

EXPORT float IPropertyValue_GetSingle(void* self)
{
    STUB_LOCK();
    return Numeric<float>(self);
}

EXPORT int16_t IPropertyValue_GetInt16(void* self)
{
    STUB_LOCK();
    return Numeric<int16_t>(self);
}

EXPORT int32_t IPropertyValue_GetInt32(void* self)
{
    STUB_LOCK();
    return Numeric<int32_t>(self);
}

EXPORT int64_t IPropertyValue_GetInt64(void* self)
{
    STUB_LOCK();
    return Numeric<int64_t>(self);
}

EXPORT uint8_t IPropertyValue_GetUInt8(void* self)
{
    STUB_LOCK();
    return Numeric<uint8_t>(self);
}

EXPORT uint16_t IPropertyValue_GetUInt16(void* self)
{
    STUB_LOCK();
    return Numeric<uint16_t>(self);
}

EXPORT uint32_t IPropertyValue_GetUInt32(void* self)
{
    STUB_LOCK();
    return Numeric<uint32_t>(self);
}

EXPORT uint64_t IPropertyValue_GetUInt64(void* self)
{
    STUB_LOCK();
    return Numeric<uint64_t>(self);
}
