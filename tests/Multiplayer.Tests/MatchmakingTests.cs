/*
 * Drives the matchmaking calls against stored ticket sessions. StoreTicketSession writes a session
 * that the first user joins and the other users reserve, and CreateTicket files a ticket for that
 * session; the tests then read the ticket back, read hopper statistics and delete the ticket.
 * Every test makes fresh session and hopper names from Guids, so tickets from other tests never
 * land in the same hopper. Server reads the ticket session back to check the matchmaking state
 * that the ticket calls leave on it.
 */
using System;
using Multiplayer;
using Xunit;

namespace Multiplayer.Tests
{
    public class MatchmakingTests
    {
        /// <summary>
        /// Compared with ErrorCode for tickets and sessions that do not exist; it is kept unsigned
        /// here, while MultiplayerManagerTests holds the same bits as an int.
        /// </summary>
        private const uint E_NOT_FOUND = 0x80190194;
        private const string Scid = "scid-matchmaking";

        // A stored ticket session joined by the given users (the first writes it).
        private static ServicesMultiplayerSessionReference StoreTicketSession(params int[] userIds)
        {
            var reference = ServicesMultiplayerSessionReference.Create(Guid.NewGuid().ToString(), Scid, "ticket");
            var session = MultiplayerSession.Create(userIds[0], reference);
            session.Join(null);
            for (int i = 1; i < userIds.Length; i++)
            {
                // Each further user is reserved under an Xbox user id of 1000000000000000 plus the
                // id, so user 2 becomes 1000000000000002.
                session.AddMemberReservation((1000000000000000UL + (ulong)userIds[i]).ToString(), null);
            }
            Assert.True(MultiplayerServiceManager.WriteSessionAsync(userIds[0], session, MultiplayerSessionWriteMode.CreateNew, null).Success);
            return reference;
        }

        private static MultiplayerSessionMatchmakingServer Server(ServicesMultiplayerSessionReference reference)
        {
            // Reads as user 1, the user that files every ticket in these tests.
            return MultiplayerServiceManager.GetCurrentSessionAsync(1, reference).Result.MatchmakingServer;
        }

        private static string CreateTicket(ServicesMultiplayerSessionReference reference, string hopper, long timeout)
        {
            // Every ticket is filed by user 1 with PreserveSessionMode.Always and a fixed
            // attribute JSON, which the details test reads back unchanged.
            var op = MatchmakingServiceManager.CreateMatchTicketAsync(1, reference, Scid, hopper, timeout, PreserveSessionMode.Always, "{\"skill\":12}");
            Assert.True(op.Success);
            // The estimated wait comes back equal to the timeout passed in, so each test knows it
            // before reading the details.
            Assert.Equal(timeout, op.Result.EstimatedWaitTime);
            return op.Result.MatchTicketId;
        }

        [Fact]
        public void CreatedTicketSearchesAndReadsBackItsDetails()
        {
            var reference = StoreTicketSession(1);
            string hopper = "hopper-" + Guid.NewGuid();
            string ticketId = CreateTicket(reference, hopper, 300);

            var details = MatchmakingServiceManager.GetMatchTicketDetailsAsync(1, Scid, hopper, ticketId).Result;
            Assert.Equal(TicketStatus.Searching, details.MatchStatus);
            Assert.Equal(300, details.EstimatedWaitTime);
            Assert.Equal(PreserveSessionMode.Always, details.PreserveSession);
            Assert.Equal(reference.SessionName, details.TicketSession.SessionName);
            // No match has been found yet, so neither the details nor the server name a target
            // session.
            Assert.Null(details.TargetSession);
            Assert.Equal("{\"skill\":12}", details.TicketAttributes);

            var server = Server(reference);
            Assert.Equal(MatchmakingStatus.Searching, server.Status);
            Assert.Equal(300, server.TypicalWait);
            Assert.Null(server.TargetSessionRef);
        }

        [Fact]
        public void HopperStatisticsCountThePlayersOfItsTickets()
        {
            string hopper = "hopper-" + Guid.NewGuid();
            CreateTicket(StoreTicketSession(1, 2), hopper, 100);
            CreateTicket(StoreTicketSession(3), hopper, 300);
            CreateTicket(StoreTicketSession(4), "hopper-" + Guid.NewGuid(), 900);

            var statistics = MatchmakingServiceManager.GetHopperStatisticsAsync(1, Scid, hopper).Result;
            Assert.Equal(hopper, statistics.HopperName);
            // Three players: the first ticket's session holds users 1 and 2, one joined and one
            // reserved, and the second ticket's session holds user 3; the ticket in the other
            // hopper is not counted.
            Assert.Equal(3u, statistics.PlayersWaitingToMatch);
            // 200 equals (100 + 300) / 2 over this hopper's two tickets; the 900 in the other
            // hopper does not enter.
            Assert.Equal(200, statistics.EstimatedWaitTime);
        }

        [Fact]
        public void DeletedTicketIsCanceledAndUnknownTicketsAreNotFound()
        {
            var reference = StoreTicketSession(1);
            string hopper = "hopper-" + Guid.NewGuid();
            string ticketId = CreateTicket(reference, hopper, 60);
            // A ticket is found only in its own hopper.
            Assert.Equal(E_NOT_FOUND, MatchmakingServiceManager.GetMatchTicketDetailsAsync(1, Scid, hopper + "-other", ticketId).ErrorCode);

            // Deleting the ticket also sets the ticket session's matchmaking status to Canceled
            // and drops its player from the hopper count.
            Assert.True(MatchmakingServiceManager.DeleteMatchTicketAsync(1, Scid, hopper, ticketId, null).Success);
            Assert.Equal(MatchmakingStatus.Canceled, Server(reference).Status);
            Assert.Equal(0u, MatchmakingServiceManager.GetHopperStatisticsAsync(1, Scid, hopper).Result.PlayersWaitingToMatch);
            Assert.Equal(E_NOT_FOUND, MatchmakingServiceManager.GetMatchTicketDetailsAsync(1, Scid, hopper, ticketId).ErrorCode);
            // Deleting the same ticket a second time is not found either.
            Assert.Equal(E_NOT_FOUND, MatchmakingServiceManager.DeleteMatchTicketAsync(1, Scid, hopper, ticketId, null).ErrorCode);

            // A reference that was never written: filing a ticket for it fails as not found and
            // gives no result.
            var unstored = ServicesMultiplayerSessionReference.Create(Guid.NewGuid().ToString(), Scid, "ticket");
            var create = MatchmakingServiceManager.CreateMatchTicketAsync(1, unstored, Scid, hopper, 60, PreserveSessionMode.Never, "{}");
            Assert.Equal(E_NOT_FOUND, create.ErrorCode);
            Assert.Null(create.Result);
        }
    }
}
