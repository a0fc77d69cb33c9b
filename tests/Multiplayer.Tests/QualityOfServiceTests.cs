/*
 * Tests QualityOfService.MeasureQualityOfServiceAsync against loopback addresses. Each address is
 * paired with each requested metric, latency comes back as UInt32 and bit rates as UInt64. A
 * result can be searched by address and metric, by address alone or by metric alone, with null for
 * anything not measured. Bad arguments complete the operation at once with E_INVALIDARG and no
 * result. A zero timeout yields a timed-out measurement with no value.
 */
using System;
using System.Linq;
using System.Text;
using Multiplayer;
using UnityPlugin;
using Xunit;

namespace Multiplayer.Tests
{
    public class QualityOfServiceTests
    {
        /// <summary>
        /// HRESULT compared against an operation's ErrorCode when an argument is rejected.
        /// </summary>
        const uint E_INVALIDARG = 0x80070057;

        static SecureDeviceAddress Address(string text)
        {
            return SecureDeviceAddress.FromBase64String(Convert.ToBase64String(Encoding.UTF8.GetBytes(text)));
        }

        [Fact]
        public void MeasuresEachAddressAndMetricOverLoopback()
        {
            var first = Address("127.0.0.1:31001");
            var second = Address("127.0.0.1:31002");
            var latency = QualityOfServiceMetric.MaxLatencyInMilliseconds;
            var outbound = QualityOfServiceMetric.AverageOutboundBitsPerSecond;

            // Two addresses times two metrics gives the four measurements checked below. The value
            // 5000 is the timeout in milliseconds that bounds the latency check, and 3 is the
            // probe count.
            var op = QualityOfService.MeasureQualityOfServiceAsync(new[] { first, second }, new[] { latency, outbound }, 5000, 3);

            Assert.True(op.Success);
            using (var result = op.Result)
            {
                Assert.Equal(4, result.Measurements.Count());
                Assert.All(result.Measurements, m => Assert.Equal(QualityOfServiceMeasurementStatus.Succeeded, m.Status));

                var trip = result.GetMeasurement(second, latency);
                Assert.Equal(latency, trip.Metric);
                Assert.Equal(PropertyType.UInt32, trip.MetricValue.Type);
                Assert.InRange(trip.MetricValue.GetUInt32(), 1u, 5000u);
                var bits = result.GetMeasurement(first, outbound);
                Assert.Equal(PropertyType.UInt64, bits.MetricValue.Type);
                Assert.True(bits.MetricValue.GetUInt64() > 0);
                // A measurement's own address finds it again.
                Assert.Equal(bits.MetricValue.GetUInt64(), result.GetMeasurement(bits.SecureDeviceAddress, outbound).MetricValue.GetUInt64());

                Assert.Equal(new[] { latency, outbound }, result.GetMeasurementsForDevice(first).Select(m => m.Metric).OrderBy(m => m));
                Assert.Equal(2, result.GetMeasurementsForMetric(outbound).Count());
                // Port 31003 was never requested, and neither was MinInboundBitsPerSecond, so
                // every lookup below returns null rather than an empty sequence.
                Assert.Null(result.GetMeasurement(Address("127.0.0.1:31003"), latency));
                Assert.Null(result.GetMeasurementsForDevice(Address("127.0.0.1:31003")));
                Assert.Null(result.GetMeasurementsForMetric(QualityOfServiceMetric.MinInboundBitsPerSecond));
            }
        }

        [Fact]
        public void MeasuringWithoutAddressMetricOrProbeIsABadArgument()
        {
            var address = new[] { Address("127.0.0.1:31004") };
            var metric = new[] { QualityOfServiceMetric.AverageLatencyInMilliseconds };

            // Each call lacks one input: no addresses, a null metric list, or zero probes.
            foreach (var op in new[]
            {
                QualityOfService.MeasureQualityOfServiceAsync(new SecureDeviceAddress[0], metric, 1000, 1),
                QualityOfService.MeasureQualityOfServiceAsync(address, null, 1000, 1),
                QualityOfService.MeasureQualityOfServiceAsync(address, metric, 1000, 0),
            })
            {
                // Failure is reported synchronously: the operation is already complete when it is
                // returned.
                Assert.True(op.IsComplete);
                Assert.Equal(E_INVALIDARG, op.ErrorCode);
                Assert.Null(op.Result);
            }
            // Text that is not valid base64 yields null instead of an address.
            Assert.Null(SecureDeviceAddress.FromBase64String("not base64!"));
        }

        [Fact]
        public void ProbesPastTheTimeoutTimeOutWithoutAValue()
        {
            // With a timeout of 0 and 2 probes, the single measurement must report TimedOut and
            // carry no MetricValue.
            var op = QualityOfService.MeasureQualityOfServiceAsync(new[] { Address("127.0.0.1:31005") }, new[] { QualityOfServiceMetric.MinLatencyInMilliseconds }, 0, 2);

            Assert.True(op.Success);
            var measurement = op.Result.Measurements.Single();
            Assert.Equal(QualityOfServiceMeasurementStatus.TimedOut, measurement.Status);
            Assert.Null(measurement.MetricValue);
        }
    }
}
