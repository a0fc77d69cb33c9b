/*
 * Exercises MultiplayerManager as a queue of events: each test starts the manager on a lobby,
 * makes calls on it, drains DoWork, and checks the event types in order, their error codes and
 * contexts, and what the service then holds for the session. Start initializes a fresh lobby and
 * discards the events of adding its users, so each test sees only the events of its own steps.
 * Read and Waiting query the service directly, as the given user, to confirm that the manager's
 * calls reached the stored session and the hopper counts. RemoteUser always works on sessions
 * through the service calls, never through the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Multiplayer;
using UnityPlugin;
using Xunit;
using T = Multiplayer.MultiplayerEventType;

namespace Multiplayer.Tests
{
    public class MultiplayerManagerTests
    {
        /// <summary>
        /// The same error bits as in MatchmakingTests, held as an int because ErrorCode is compared
        /// as an int here; unchecked lets the cast keep the bits as a negative value.
        /// </summary>
        private const int E_NOT_FOUND = unchecked((int)0x80190194);
        /// <summary>
        /// User and OtherUser are added to the manager as local users; RemoteUser plays the part of
        /// another client.
        /// </summary>
        private const int User = 7101;
        private const int OtherUser = 7102;
        private const int RemoteUser = 7103;
        /// <summary>
        /// The connection address every local member is expected to carry: base64 of a fixed ASCII
        /// text.
        /// </summary>
        private static readonly string DeviceAddress = Convert.ToBase64String(Encoding.ASCII.GetBytes("127.0.0.1:3074"));

        private static string Xuid(int userId)
        {
            // The Xbox user id the tests expect for a user: 7101 gives 1000000000007101.
            return (1000000000000000UL + (ulong)userId).ToString();
        }

        // A new manager with an empty lobby that the users are added to; their events are taken.
        private static MultiplayerLobbySession Start(params int[] users)
        {
            MultiplayerManager.Initialize("LobbySession");
            var lobby = MultiplayerManager.LobbySession;
            foreach (var user in users)
            {
                lobby.AddLocalUser(user);
            }
            // Draining here discards the UserAdded and MemberJoined events of the additions above.
            Events();
            return lobby;
        }

        private static List<MultiplayerEvent> Events()
        {
            var events = MultiplayerManager.DoWork();
            // DoWork gives null when no event is waiting; turning that into an empty list keeps
            // AssertTypes and Assert.Empty usable.
            return events == null ? new List<MultiplayerEvent>() : events.ToList();
        }

        private static void AssertTypes(List<MultiplayerEvent> events, params MultiplayerEventType[] types)
        {
            // Types are compared in order, so the order in which events are queued is part of what
            // every test checks.
            Assert.Equal(types, events.Select(e => e.EventType));
        }

        private static MultiplayerSession Read(int userId, ServicesMultiplayerSessionReference reference)
        {
            return MultiplayerServiceManager.GetCurrentSessionAsync(userId, reference).Result;
        }

        private static uint Waiting(string scid, string hopper)
        {
            // Asked as User, which works for any scid and hopper these tests use.
            return MatchmakingServiceManager.GetHopperStatisticsAsync(User, scid, hopper).Result.PlayersWaitingToMatch;
        }

        [Fact]
        public void LocalUsersJoinAndLeaveTheLobbyWithTheirEvents()
        {
            MultiplayerManager.Initialize("LobbySession");
            var lobby = MultiplayerManager.LobbySession;
            lobby.AddLocalUser(User);
            var events = Events();
            // Adding a user queues UserAdded before MemberJoined, and UserAdded carries no
            // member-joined args.
            AssertTypes(events, T.UserAdded, T.MemberJoined);
            Assert.All(events, e => Assert.Equal(MultiplayerSessionType.LobbySession, e.SessionType));
            Assert.Equal(Xuid(User), events[0].UserAddedEventArgs.XboxUserId);
            Assert.Null(events[0].MemberJoinedEventArgs);
            var member = Assert.Single(events[1].MemberJoinedEventArgs.Members);
            Assert.Equal(Xuid(User), member.XboxUserId);
            Assert.Equal("Player 7101", member.DebugGamertag);
            Assert.True(member.IsLocal && member.IsInLobby && !member.IsInGame);
            Assert.Equal(MultiplayerSessionMemberStatus.Active, member.Status);
            // A local member starts Active, in the lobby but not in a game, with the tests' device
            // address.
            Assert.Equal(DeviceAddress, member.ConnectionAddress);

            // The lobby is a session of the service.
            var stored = Read(User, lobby.SessionReference);
            Assert.Equal(Xuid(User), Assert.Single(stored.Members).XboxUserId);
            // The manager's correlation id is the one stored on the service's session.
            Assert.Equal(stored.MultiplayerCorrelationId, lobby.CorrelationId);

            lobby.RemoveLocalUser(User);
            events = Events();
            // Removal queues its events the other way round: MemberLeft first, then UserRemoved.
            AssertTypes(events, T.MemberLeft, T.UserRemoved);
            Assert.Equal(Xuid(User), Assert.Single(events[0].MemberLeftEventArgs.Members).XboxUserId);
            Assert.Equal(Xuid(User), events[1].UserRemovedEventArgs.XboxUserId);
            Assert.Empty(Read(User, lobby.SessionReference).Members);
            // With the queue drained and no users left, DoWork returns null rather than an empty
            // list.
            Assert.Null(MultiplayerManager.DoWork());
        }

        [Fact]
        public void MemberAndSessionPropertiesAreWrittenWithTheirEvents()
        {
            var lobby = Start(User);
            lobby.SetLocalMemberProperties(User, "skill", "5", 11);
            var events = Events();
            // A member property write queues its completion, carrying the given context, and then
            // the change with the member's whole property JSON.
            AssertTypes(events, T.LocalMemberPropertyWriteCompleted, T.MemberPropertyChanged);
            Assert.Equal(11UL, events[0].Context);
            // The value text 5 is stored as JSON, so it reads back as the number 5.
            Assert.Equal("{\"skill\":5}", events[1].MemberPropertyChangedEventArgs.Properties);
            Assert.Equal(Xuid(User), events[1].MemberPropertyChangedEventArgs.Member.XboxUserId);

            lobby.DeleteLocalMemberProperties(User, "skill", 12);
            // After its only property is deleted, the member's properties read as an empty object.
            Assert.Equal("{}", Events()[1].MemberPropertyChangedEventArgs.Properties);

            lobby.SetLocalMemberConnectionAddress(User, "bmV3", 13);
            // A connection address write queues only its completion, with no change event.
            Assert.Equal(T.LocalMemberConnectionAddressWriteCompleted, Assert.Single(Events()).EventType);
            Assert.Equal("bmV3", MultiplayerManager.LobbySession.LocalMembers[0].ConnectionAddress);

            lobby.SetProperties("mode", "\"coop\"", 14);
            events = Events();
            AssertTypes(events, T.SessionPropertyWriteCompleted, T.SessionPropertyChanged);
            Assert.Equal("{\"mode\":\"coop\"}", events[1].SessionPropertyChangedEventArgs.Properties);

            lobby.SetSynchronizedProperties("map", "\"harbor\"", 15);
            events = Events();
            AssertTypes(events, T.SessionSynchronizedPropertyWriteCompleted, T.SessionPropertyChanged);
            // 0 because no other client changed the session after the manager last read it.
            Assert.Equal(0, events[0].ErrorCode);
            Assert.Equal(15UL, events[0].Context);
            // Both writes are kept, and the JSON stored on the service matches the manager's text
            // exactly, key order included.
            Assert.Equal("{\"map\":\"harbor\",\"mode\":\"coop\"}", MultiplayerManager.LobbySession.Properties);
            Assert.Equal("{\"map\":\"harbor\",\"mode\":\"coop\"}", Read(User, lobby.SessionReference).SessionProperties.SessionCustomPropertiesJson);
        }

        [Fact]
        public void SynchronizedHostIsWrittenAndReported()
        {
            var lobby = Start(User, OtherUser);
            // There is no host until one is set.
            Assert.Null(lobby.Host);
            // The first local member is User, the first user added by Start.
            lobby.SetSynchronizedHost(lobby.LocalMembers[0], 21);
            var events = Events();
            AssertTypes(events, T.SynchronizedHostWriteCompleted, T.HostChanged);
            Assert.Equal(0, events[0].ErrorCode);
            Assert.Equal(21UL, events[0].Context);
            Assert.Equal(Xuid(User), events[1].HostChangedEventArgs.HostMember.XboxUserId);
            Assert.True(MultiplayerManager.LobbySession.IsHost(Xuid(User)));
            Assert.Equal(Xuid(User), lobby.Host.XboxUserId);

            // The host leaves and the other member on its device becomes the host.
            lobby.RemoveLocalUser(User);
            // The host change is read only after the removal's events have been drained.
            Events();
            Assert.Equal(Xuid(OtherUser), lobby.Host.XboxUserId);
        }

        [Fact]
        public void SynchronizedWriteFailsAfterAChangeByAnotherClientThatTheManagerThenReports()
        {
            var lobby = Start(User);
            // The remote user reads the lobby, joins it and writes it back, so the manager's copy
            // of the session is now out of date.
            var remote = Read(RemoteUser, lobby.SessionReference);
            remote.Join(null);
            Assert.True(MultiplayerServiceManager.WriteSessionAsync(RemoteUser, remote, MultiplayerSessionWriteMode.UpdateExisting, null).Success);

            lobby.SetSynchronizedProperties("map", "\"harbor\"", 1);
            var events = Events();
            AssertTypes(events, T.SessionSynchronizedPropertyWriteCompleted, T.MemberJoined);
            // Nonzero because the write was based on the lobby as the manager last read it, before
            // the remote join.
            Assert.NotEqual(0, events[0].ErrorCode);
            var remoteMember = Assert.Single(events[1].MemberJoinedEventArgs.Members);
            Assert.Equal(Xuid(RemoteUser), remoteMember.XboxUserId);
            // The remote user's join arrives right after the failed write and is marked as not
            // local.
            Assert.False(remoteMember.IsLocal);

            lobby.SetSynchronizedProperties("map", "\"harbor\"", 2);
            // Retried after the manager has taken in the remote change, the same write succeeds.
            Assert.Equal(0, Events()[0].ErrorCode);
        }

        [Fact]
        public void JoinabilityAndInvites()
        {
            var lobby = Start(User);
            // Setting joinability queues JoinabilityStateChanged ahead of the three invites.
            MultiplayerManager.SetJoinInProgress(Joinability.InviteOnly);
            lobby.InviteUsers(User, new[] { Xuid(OtherUser) }, null, null);
            lobby.InviteFriends(OtherUser, null, null);
            MultiplayerManager.InvitePartyToGame();
            var events = Events();
            // One InviteSent per invite call, in call order: to a list of user ids, to friends,
            // and to the party.
            AssertTypes(events, T.JoinabilityStateChanged, T.InviteSent, T.InviteSent, T.InviteSent);
            // The friend picker is for a lobby member and the party's invite for a game.
            Assert.Equal(new[] { 0, 0, E_NOT_FOUND, E_NOT_FOUND }, events.Select(e => e.ErrorCode));
            Assert.Equal(Joinability.InviteOnly, MultiplayerManager.Joinability);
        }

        [Fact]
        public void JoinLobbyByHandleAndByProtocolUri()
        {
            Start();
            // A lobby owned by RemoteUser under a fixed scid, written straight to the service; the
            // invites for User and OtherUser return their handles in that order.
            var reference = ServicesMultiplayerSessionReference.Create(Guid.NewGuid().ToString(), "00000000-0000-0000-0000-0000000007a1", "LobbySession");
            var session = MultiplayerSession.Create(RemoteUser, reference);
            session.Join(null);
            Assert.True(MultiplayerServiceManager.WriteSessionAsync(RemoteUser, session, MultiplayerSessionWriteMode.CreateNew, null).Success);
            var handles = MultiplayerServiceManager.SendInvitesAsync(RemoteUser, reference, new[] { Xuid(User), Xuid(OtherUser) }, 1, null, null).Result;

            MultiplayerManager.JoinLobby(handles[0], User);
            var events = Events();
            AssertTypes(events, T.JoinLobbyCompleted, T.UserAdded, T.MemberJoined);
            Assert.Equal(0, events[0].ErrorCode);
            Assert.Equal(Xuid(User), events[0].JoinLobbyCompletedEventArgs.InvitedXboxUserId);
            // Two members at this point: RemoteUser, who wrote the session, and User, who just
            // joined.
            Assert.Equal(2u, events[2].MemberJoinedEventArgs.Members.Length);
            // The manager's lobby is now the invited session instead of the empty one Start made.
            Assert.Equal(reference.SessionName, MultiplayerManager.LobbySession.SessionReference.SessionName);

            // The URI carries the invited id, the second handle and the sender's id.
            var uri = $"ms-xbl-multiplayer://inviteHandleAccept/?invitedXuid={Xuid(OtherUser)}&handle={handles[1]}&senderXuid={Xuid(RemoteUser)}";
            MultiplayerManager.JoinLobbyFromProtocolActivationUri(uri, OtherUser);
            events = Events();
            AssertTypes(events, T.JoinLobbyCompleted, T.UserAdded, T.MemberJoined);
            Assert.Equal(Xuid(OtherUser), events[0].JoinLobbyCompletedEventArgs.InvitedXboxUserId);
            // Only OtherUser is new to this lobby, so the join lists just that member, while the
            // service's session now holds all three users.
            Assert.Equal(Xuid(OtherUser), Assert.Single(events[2].MemberJoinedEventArgs.Members).XboxUserId);
            Assert.Equal(3u, Read(RemoteUser, reference).Members.Length);
        }

        [Fact]
        public void JoinLobbyWithAnUnknownHandleFailsAsNotFound()
        {
            var lobby = Start(User);
            // A random Guid as the handle names no invite.
            MultiplayerManager.JoinLobby(Guid.NewGuid().ToString(), OtherUser);
            var completed = Assert.Single(Events());
            Assert.Equal(T.JoinLobbyCompleted, completed.EventType);
            Assert.Equal(E_NOT_FOUND, completed.ErrorCode);
            Assert.Equal(Xuid(OtherUser), completed.JoinLobbyCompletedEventArgs.InvitedXboxUserId);
            // The failed join leaves the current lobby and its one local member in place.
            Assert.Equal(lobby.SessionReference.SessionName, MultiplayerManager.LobbySession.SessionReference.SessionName);
            Assert.Equal(Xuid(User), Assert.Single(MultiplayerManager.LobbySession.LocalMembers).XboxUserId);
        }

        [Fact]
        public void GameFromTheLobbyAndByNameThenLeave()
        {
            Start(User);
            MultiplayerManager.JoinGameFromLobby("GameSession");
            var events = Events();
            // Joining from the lobby queues the member's join before the completion, both tagged
            // as the game session.
            AssertTypes(events, T.MemberJoined, T.JoinGameCompleted);
            Assert.All(events, e => Assert.Equal(MultiplayerSessionType.GameSession, e.SessionType));
            Assert.Equal(0, events[1].ErrorCode);
            var game = MultiplayerManager.GameSession;
            Assert.Equal("GameSession", game.SessionReference.SessionTemplateName);
            var member = Assert.Single(game.Members);
            // The member counts as being both in the game and in the lobby.
            Assert.True(member.IsInGame && member.IsInLobby);

            // Joining another game leaves the first; the users listed are reserved.
            var first = game.SessionReference;
            var name = Guid.NewGuid().ToString();
            // Takes a session name, a template and the Xbox user ids to reserve.
            MultiplayerManager.JoinGame(name, "GameSession", new[] { Xuid(OtherUser) });
            events = Events();
            Assert.Equal(T.JoinGameCompleted, events.Last().EventType);
            Assert.Equal(0, events.Last().ErrorCode);
            game = MultiplayerManager.GameSession;
            Assert.Equal(name, game.SessionReference.SessionName);
            Assert.Equal(MultiplayerSessionMemberStatus.Reserved, game.Members.Single(m => m.XboxUserId == Xuid(OtherUser)).Status);
            // User no longer appears in the first game after the switch.
            Assert.Empty(Read(User, first).Members);

            MultiplayerManager.LeaveGame();
            Assert.Equal(T.LeaveGameCompleted, Assert.Single(Events()).EventType);
            Assert.Null(MultiplayerManager.GameSession);
            // Leaving takes User out of the stored game; only OtherUser's reservation is left.
            Assert.Equal(Xuid(OtherUser), Assert.Single(Read(User, game.SessionReference).Members).XboxUserId);
        }

        [Fact]
        public void FindMatchMeasuresTheDevicesAndMakesTheGame()
        {
            var lobby = Start(User);
            var scid = lobby.SessionReference.ServiceConfigurationId;
            var hopper = "hopper-" + Guid.NewGuid();
            MultiplayerManager.FindMatch(hopper, "{}", TimeSpan.FromMinutes(1));
            Assert.Equal(MatchStatus.SubmittingMatchTicket, MultiplayerManager.MatchStatus);
            Assert.Equal(TimeSpan.FromMinutes(1), MultiplayerManager.EstimatedMatchWaitTime);
            // The ticket is already counted in the hopper while the status still reads
            // SubmittingMatchTicket.
            Assert.Equal(1u, Waiting(scid, hopper));
            // Each DoWork moves the match one status further without queuing an event, until a
            // measurement is needed.
            Assert.Empty(Events());
            Assert.Equal(MatchStatus.Searching, MultiplayerManager.MatchStatus);
            Assert.Empty(Events());
            Assert.Equal(MatchStatus.Found, MultiplayerManager.MatchStatus);

            var qos = Assert.Single(Events());
            Assert.Equal(T.PerformQosMeasurements, qos.EventType);
            Assert.Equal(MatchStatus.Measuring, MultiplayerManager.MatchStatus);
            // The request maps each device address to a token; with one local member there is one
            // entry, keyed by the tests' device address.
            var device = Assert.Single(qos.PerformQosMeasurementsEventArgs.AddressToDeviceTokens.GetDictionary());
            Assert.Equal(DeviceAddress, device.Key);

            // Measurements that leave out a device do not complete the match.
            MultiplayerManager.SetQualityOfServiceMeasurements(new[] { MultiplayerQualityOfServiceMeasurements.Create("other-device", TimeSpan.FromMilliseconds(20), 1000, 1000, "{}") });
            Assert.Equal(MatchStatus.Measuring, MultiplayerManager.MatchStatus);
            // Measurements keyed by the token from the request for the one device are enough to
            // complete the match.
            MultiplayerManager.SetQualityOfServiceMeasurements(new[] { MultiplayerQualityOfServiceMeasurements.Create(device.Value, TimeSpan.FromMilliseconds(20), 1000, 1000, "{}") });
            var events = Events();
            // Completion first brings the member's join to the new game, then FindMatchCompleted.
            AssertTypes(events, T.MemberJoined, T.FindMatchCompleted);
            Assert.Equal(MatchStatus.Completed, events[1].FindMatchCompletedEventArgs.MatchStatus);
            Assert.Equal(MatchStatus.Completed, MultiplayerManager.MatchStatus);
            Assert.Equal(Xuid(User), Assert.Single(MultiplayerManager.GameSession.Members).XboxUserId);
            // The completed match's ticket no longer counts in the hopper.
            Assert.Equal(0u, Waiting(scid, hopper));
        }

        [Fact]
        public void CancelMatchRemovesTheTicket()
        {
            var lobby = Start(User);
            var scid = lobby.SessionReference.ServiceConfigurationId;
            var hopper = "hopper-" + Guid.NewGuid();
            MultiplayerManager.FindMatch(hopper, "{}", TimeSpan.FromMinutes(1));
            // One DoWork moves the match on to Searching before it is canceled.
            Events();
            MultiplayerManager.CancelMatch();
            var completed = Assert.Single(Events());
            Assert.Equal(T.FindMatchCompleted, completed.EventType);
            Assert.Equal(MatchStatus.Canceled, completed.FindMatchCompletedEventArgs.MatchStatus);
            Assert.Equal(MatchStatus.Canceled, MultiplayerManager.MatchStatus);
            // Canceling takes the ticket's player out of the hopper count.
            Assert.Equal(0u, Waiting(scid, hopper));
        }

        [Fact]
        public void FindMatchWithAnEmptyLobbyFails()
        {
            // With no users the lobby has no members, and FindMatch completes at once as Failed
            // with E_NOT_FOUND, with no ticket reaching the hopper.
            var lobby = Start();
            var hopper = "hopper-" + Guid.NewGuid();
            MultiplayerManager.FindMatch(hopper, "{}", TimeSpan.FromMinutes(1));
            var completed = Assert.Single(Events());
            Assert.Equal(T.FindMatchCompleted, completed.EventType);
            Assert.Equal(E_NOT_FOUND, completed.ErrorCode);
            Assert.Equal(MatchStatus.Failed, completed.FindMatchCompletedEventArgs.MatchStatus);
            Assert.Equal(MatchStatus.Failed, MultiplayerManager.MatchStatus);
            Assert.Equal(0u, Waiting(lobby.SessionReference.ServiceConfigurationId, hopper));
        }
    }
}
