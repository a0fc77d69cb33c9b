/*
 * Drives SecureTunnel objects end to end: tunnels are created to UTF-8 "host:port" addresses,
 * their state changes are recorded through OnStateChanged, and a SecureTunnelListener on the same
 * template collects the tunnels that arrive. The tests read Success, State and the listener's list
 * as soon as each call returns, so they depend on creation, destruction and the listener and state
 * callbacks all completing within the call. Record must be attached before the step whose
 * transitions it should capture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Multiplayer;
using Xunit;

namespace Multiplayer.Tests
{
    // The tunnels use the template PeerTraffic of templates.json: initiator port 30000, acceptor
    // ports 30000 to 30010.
    public class SecureTunnelTests
    {
        const string Template = "PeerTraffic";

        static SecureDeviceAddress Address(string text)
        {
            return SecureDeviceAddress.FromBase64String(Convert.ToBase64String(Encoding.UTF8.GetBytes(text)));
        }

        static SecureTunnel Create(string target)
        {
            var op = NetworkingManager.CreateSecureTunnelAsync(Template, Address(target));
            Assert.True(op.Success);
            return op.Result;
        }

        static List<(SecureTunnelState, SecureTunnelState)> Record(SecureTunnel tunnel)
        {
            var changes = new List<(SecureTunnelState, SecureTunnelState)>();
            tunnel.OnStateChanged += (t, oldState, newState) => changes.Add((oldState, newState));
            return changes;
        }

        [Fact]
        public void TunnelGoesFromCreationToDestroy()
        {
            NetworkingManager.Create();
            Assert.Contains(SecureDeviceAssociationTemplate.Templates, t => t.Name == Template);
            using (var template = SecureDeviceAssociationTemplate.GetTemplateByName(Template))
            {
                Assert.Equal(30000u, template.InitiatorSocketDescription.BoundPortRangeLower);
            }

            using (var tunnel = Create("127.0.0.1:40000"))
            {
                Assert.Equal(SecureTunnelState.Ready, tunnel.State);
                Assert.Equal("127.0.0.1", tunnel.LocalHostName.CanonicalName);
                Assert.Equal(HostNameType.Ipv4, tunnel.RemoteHostName.Type);
                // The local port is the template's initiator port, 30000, and the remote port
                // comes from the address text; both are strings.
                Assert.Equal(("30000", "40000"), (tunnel.LocalPort, tunnel.RemotePort));
                IntPtr socketAddress = tunnel.GetRemoteSocketAddressBytes();
                Assert.Equal(2, Marshal.ReadInt16(socketAddress)); // AF_INET
                // The port sits at bytes 2 and 3 in network order: 40000 is 0x9C40, so 156 << 8 |
                // 64 gives 40000 back.
                Assert.Equal(40000, (Marshal.ReadByte(socketAddress, 2) << 8) | Marshal.ReadByte(socketAddress, 3));
                var changes = Record(tunnel);

                Assert.True(tunnel.DestroyAsync().Success);

                Assert.Equal(new[] { (SecureTunnelState.Ready, SecureTunnelState.DeletingLocally), (SecureTunnelState.DeletingLocally, SecureTunnelState.Deleted) }, changes);
                Assert.Equal(SecureTunnelState.Deleted, tunnel.State);
                // A second destroy on a Deleted tunnel fails with an error code instead of
                // changing state again.
                Assert.Equal(0x80190194u, tunnel.DestroyAsync().ErrorCode);
            }
        }

        [Fact]
        public void ListenerGetsTunnelsMadeToThisDeviceOnAnAcceptorPort()
        {
            var incoming = new List<SecureTunnel>();
            var listener = new SecureTunnelListener(Template);
            listener.OnIncomingSecureTunnel += (hresult, l, tunnel) => incoming.Add(tunnel);

            // 30005 lies in the acceptor range and reaches the listener; 30011 is one past the top
            // of the range and must not.
            using (var outbound = Create("127.0.0.1:30005"))
            using (Create("127.0.0.1:30011"))
            {
                var inbound = Assert.Single(incoming);
                Assert.Equal(SecureTunnelState.Ready, inbound.State);
                // The inbound side mirrors the outbound one: its local port is the acceptor port
                // dialled and its remote port the initiator's 30000.
                Assert.Equal(("30005", "30000"), (inbound.LocalPort, inbound.RemotePort));
                var changes = Record(inbound);

                outbound.DestroyAsync();

                // Destroying the other end gives the inbound tunnel a single transition, without
                // the DeletingLocally step of a local destroy.
                Assert.Equal(new[] { (SecureTunnelState.Ready, SecureTunnelState.RemoteEndpointTerminated) }, changes);
                inbound.Dispose();
            }

            listener.Dispose();
            using (Create("127.0.0.1:30006"))
            {
                // After the listener is disposed, a tunnel to an acceptor port adds nothing, so
                // the list still holds only the first tunnel.
                Assert.Single(incoming);
            }
        }

        [Fact]
        public void CreatingFailsForUnknownTemplateOrAddressWithoutPort()
        {
            var unknown = NetworkingManager.CreateSecureTunnelAsync("NoSuchTemplate", Address("127.0.0.1:40001"));
            var noPort = NetworkingManager.CreateSecureTunnelAsync(Template, Address("127.0.0.1"));

            Assert.Equal(0x80190194u, unknown.ErrorCode);
            Assert.Equal(0x80070057u, noPort.ErrorCode);
            Assert.Null(unknown.Result);
            Assert.Null(noPort.Result);
        }

        [Fact]
        public void DisposedTunnelHearsNoMoreStateChanges()
        {
            SecureTunnel inbound = null;
            var listener = new SecureTunnelListener(Template);
            listener.OnIncomingSecureTunnel += (hresult, l, tunnel) => inbound = tunnel;
            using (var outbound = Create("127.0.0.1:30007"))
            {
                // inbound was set by the listener while Create ran, so it is not null here.
                inbound.Dispose();
                // Enough handles to take again the slot the disposed tunnel freed: a state listener
                // left behind would reach this decoy through it.
                var decoy = new SecureTunnel();
                int heard = 0;
                decoy.OnStateChanged += (t, oldState, newState) => heard++;
                var handles = Enumerable.Range(0, 1000).Select(i => GCHandle.Alloc(decoy)).ToList();

                outbound.DestroyAsync();

                // The handles are freed before the assertion, so they are released whether or not
                // it passes.
                handles.ForEach(h => h.Free());
                Assert.Equal(0, heard);
            }
            listener.Dispose();
        }
    }
}
