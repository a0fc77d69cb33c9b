/*
 * Builds MultiplayerSession documents locally and checks what their getters give back, without
 * writing any of them to the service, which is why ETag stays empty and ChangeNumber 0. The tests
 * cover the constants and properties set by CreateAs and the setters, joining, leaving and
 * reservations, custom property JSON, capabilities, and the change flags that
 * CompareMultiplayerSessions returns for two documents of the same session. Each test takes a
 * fresh reference whose session name carries a new GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Multiplayer;
using UnityPlugin;
using Xunit;

namespace Multiplayer.Tests
{
    public class SessionDocumentTests
    {
        private const string Scid = "00000000-0000-0000-0000-0000700a11ce";
        private const int User = 9301;
        /// <summary>
        /// The Xbox user id the tests expect the document to give User.
        /// </summary>
        private const string UserXuid = "1000000000009301";
        private const string OtherXuid = "1000000000009302";

        private static ServicesMultiplayerSessionReference NewReference()
        {
            return ServicesMultiplayerSessionReference.Create("Doc-" + Guid.NewGuid(), Scid, "GameSession");
        }

        [Fact]
        public void GameBuildsASessionDocumentAndReadsItBack()
        {
            var reference = NewReference();
            var target = NewReference();
            // The CreateAs maximum of 8 is replaced by the SetMaxMembersInSession(6) call further
            // down, which is why 6 is expected.
            var session = MultiplayerSession.CreateAs(User, reference, 8, false, MultiplayerSessionVisibility.Open, new[] { OtherXuid }, 1, "{\"mode\":\"duel\"}");
            session.SetTimeouts(10, 20, 30, 40);
            session.SetPeerToHostRequirements(50, 200, 300, MultiplayMetrics.Latency);
            session.SetMemberInitialization(1, 2, 3, true, 2);
            session.SetQualityOfServiceConnectivityMetrics(true, false, true, false);
            session.SetSessionCustomPropertyJson("map", "\"docks\"");
            session.SetMatchmakingProperties(MatchmakingStatus.Searching, "waiting", 70, target, "{}");
            session.SessionProperties.JoinRestriction = MultiplayerSessionRestriction.Followed;
            session.SessionConstants.SetMaxMembersInSession(6);
            var joined = session.Join("{\"team\":1}");
            joined.SetGroups(new[] { "red" });

            var constants = session.SessionConstants;
            Assert.Equal(6u, constants.MaxMembersInSession);
            Assert.Equal(MultiplayerSessionVisibility.Open, constants.GetMultiplayerSessionVisibility);
            Assert.Equal(OtherXuid, Assert.Single(constants.InitiatorXboxUserIds));
            Assert.Equal("{\"mode\":\"duel\"}", constants.CustomConstantsJson);
            // The inactive timeout is the second of the four SetTimeouts values.
            Assert.Equal(20, constants.MemberInactiveTimeout);
            Assert.Equal(MultiplayMetrics.Latency, constants.PeerToHostRequirements.HostSelectionMetric);
            Assert.True(constants.ManagedInitialization.ManagedInitializationSet);
            Assert.Equal(2u, constants.ManagedInitialization.MembersNeededToStart);
            // Both bandwidth flags come from SetQualityOfServiceConnectivityMetrics.
            Assert.True(constants.EnableMetricsBandwidthUp && !constants.EnableMetricsBandwidthDown);

            var properties = session.SessionProperties;
            Assert.Equal(MultiplayerSessionRestriction.Followed, properties.JoinRestriction);
            Assert.Equal("{\"map\":\"docks\"}", properties.SessionCustomPropertiesJson);
            Assert.Equal(MatchmakingStatus.Searching, properties.GetMatchmakingStatus);
            // The target reference is kept as given to SetMatchmakingProperties.
            Assert.Equal(target.SessionName, properties.MatchmakingTargetSessionReference.SessionName);
            // The matchmaking status set on the properties also shows through MatchmakingServer.
            Assert.Equal(MatchmakingStatus.Searching, session.MatchmakingServer.Status);

            var member = Assert.Single(session.Members);
            // Join gives the user member id 1, Active status and the gamertag "Player 9301"; the
            // group comes from SetGroups on the member that Join returned.
            Assert.Equal(new object[] { 1u, UserXuid, "Player 9301", MultiplayerSessionMemberStatus.Active, "red" },
                new object[] { member.MemberId, member.XboxUserId, member.Gamertag, member.Status, member.Groups.Single() });
            Assert.Equal("{\"team\":1}", session.CurrentUser.MemberCustomConstantsJson);

            Assert.Equal(reference.SessionName, session.SessionReference.SessionName);
            Assert.False(string.IsNullOrEmpty(session.MultiplayerCorrelationId));
            // StartTime is the creation time in UTC, checked within a minute either way.
            Assert.InRange(session.StartTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
            // Never written, so there is no ETag and no change number yet.
            Assert.Equal("", session.ETag);
            Assert.Equal(0ul, session.ChangeNumber);
        }

        [Fact]
        public void NoReferenceGivesNoDocument()
        {
            // Without a reference neither factory builds a document.
            Assert.Null(MultiplayerSession.Create(User, null));
            Assert.Null(MultiplayerSession.CreateAs(User, null, 4, false, MultiplayerSessionVisibility.Open, null, 0, null));
        }

        [Fact]
        public void JoinAddsTheCurrentUserAndLeaveRemovesIt()
        {
            var session = MultiplayerSession.Create(User, NewReference());
            // The second JoinEx argument sets InitializeRequested and the third chooses Active
            // over Inactive, as the rejoin below shows.
            var member = session.JoinEx("{}", true, false);
            Assert.True(member.IsCurrentUser);
            Assert.True(member.InitializeRequested);
            Assert.Equal(MultiplayerSessionMemberStatus.Inactive, member.Status);

            // Leave removes the current user from the member list, so CurrentUser becomes null
            // too.
            session.Leave();
            Assert.Equal(0u, session.Members.Length);
            Assert.Null(session.CurrentUser);

            var rejoined = MultiplayerSession.Create(User, NewReference()).JoinEx("{}", false, true);
            Assert.Equal(MultiplayerSessionMemberStatus.Active, rejoined.Status);
        }

        [Fact]
        public void ReservationsAddReservedMembersNumberedInJoinOrder()
        {
            var session = MultiplayerSession.Create(User, NewReference());
            session.AddMemberReservation(OtherXuid, "{\"seat\":1}");
            // This reservation asks for initialization, seen later as InitializeRequested on
            // member 2.
            session.AddMemberReservationEx("1000000000009303", null, true);
            // A second reservation for OtherXuid and one with an empty Xbox user id add no member,
            // and the first reservation keeps its seat 1 constants.
            session.AddMemberReservation(OtherXuid, "{\"seat\":2}");
            session.AddMemberReservation("", "{}");
            // The joining user comes after the reserved members and gets id 3.
            session.Join(null);

            var members = session.Members.ToList();
            Assert.Equal(new[] { 1u, 2u, 3u }, members.Select(m => m.MemberId));
            Assert.Equal(new[] { OtherXuid, "1000000000009303", UserXuid }, members.Select(m => m.XboxUserId));
            Assert.Equal(new[] { MultiplayerSessionMemberStatus.Reserved, MultiplayerSessionMemberStatus.Reserved, MultiplayerSessionMemberStatus.Active },
                members.Select(m => m.Status));
            Assert.Equal("{\"seat\":1}", members[0].MemberCustomConstantsJson);
            Assert.True(members[1].InitializeRequested);
            Assert.False(members[0].IsCurrentUser);
            // Reserved members are not counted as accepted, only the joined user.
            Assert.Equal(1u, session.MembersAccepted);
        }

        [Fact]
        public void CustomPropertiesAreSetReplacedAndDeleted()
        {
            var session = MultiplayerSession.Create(User, NewReference());
            session.Join(null);
            // The same five calls run against session properties and against the current user's
            // member properties, which must end up alike: setting score again replaces its value,
            // while a value that is not valid JSON and an empty property name are not stored.
            foreach (var set in new Action<string, string>[] { session.SetSessionCustomPropertyJson, session.SetCurrentUserMemberCustomPropertyJson })
            {
                set("score", "1");
                set("score", "{\"red\":3}");
                set("gone", "true");
                set("bad", "{not json");
                set("", "1");
            }
            session.DeleteSessionCustomPropertyJson("gone");
            session.DeleteCurrentUserMemberCustomPropertyJson("gone");
            // Deleting an empty name changes nothing.
            session.DeleteSessionCustomPropertyJson("");

            // Only score survives, holding its second value.
            Assert.Equal("{\"score\":{\"red\":3}}", session.SessionProperties.SessionCustomPropertiesJson);
            Assert.Equal("{\"score\":{\"red\":3}}", session.CurrentUser.MemberCustomPropertiesJson);
        }

        [Fact]
        public void CapabilitiesAreKeptAndPutIntoTheConstants()
        {
            var capabilities = MultiplayerSessionCapabilities.Create();
            capabilities.SetConnectivity(true);
            capabilities.SetLarge(true);
            capabilities.Crossplay = true;
            Assert.True(capabilities.Connectivity && capabilities.Large && capabilities.Crossplay);
            // Capabilities that were never set stay false.
            Assert.False(capabilities.Gameplay || capabilities.ConnectionRequiredForActiveMembers);

            var session = MultiplayerSession.Create(User, NewReference());
            session.SetSessionCapabilities(capabilities);
            // Passing null does not clear the capabilities set by the call before.
            session.SetSessionCapabilities(null);
            var constants = session.SessionConstants;
            Assert.True(constants.CapabilitiesConnectivity && constants.CapabilitiesLarge && constants.CapabilitiesCrossplay);
            Assert.False(constants.CapabilitiesGameplay || constants.CapabilitiesSuppressPresenceActivityCheck);
        }

        [Fact]
        public void ComparingTwoDocumentsGivesTheFlagsOfWhatDiffers()
        {
            // Each entry pairs an expected flag with one edit; SetServersJson is expected to give
            // None, so it is not counted as a difference.
            var changes = new List<KeyValuePair<MultiplayerSessionChangeTypes, Action<MultiplayerSession>>>
            {
                Change(MultiplayerSessionChangeTypes.None, s => s.SetServersJson("{}")),
                Change(MultiplayerSessionChangeTypes.MemberListChange, s => s.AddMemberReservation(OtherXuid, null)),
                Change(MultiplayerSessionChangeTypes.MemberListChange, s => s.Leave()),
                Change(MultiplayerSessionChangeTypes.MemberStatusChange, s => s.SetCurrentUserStatus(MultiplayerSessionMemberStatus.Ready)),
                Change(MultiplayerSessionChangeTypes.CustomPropertyChange, s => s.SetSessionCustomPropertyJson("map", "1")),
                Change(MultiplayerSessionChangeTypes.MemberCustomPropertyChange, s => s.SetCurrentUserMemberCustomPropertyJson("hat", "2")),
                Change(MultiplayerSessionChangeTypes.HostDeviceTokenChange, s => s.SetHostDeviceToken("host")),
                Change(MultiplayerSessionChangeTypes.SessionJoinabilityChange, s => s.SetClosed(true)),
                Change(MultiplayerSessionChangeTypes.SessionJoinabilityChange, s => s.SessionProperties.JoinRestriction = MultiplayerSessionRestriction.Local),
                Change(MultiplayerSessionChangeTypes.MatchmakingStatusChange, s => s.SetMatchmakingProperties(MatchmakingStatus.Found, null, 0, null, null)),
                Change(MultiplayerSessionChangeTypes.InitializationStateChange, s => s.SetInitializationStatus(true)),
            };
            // Each case starts from two joined documents of the same fresh reference and edits
            // only the second, so the comparison sees that one edit alone.
            foreach (var change in changes)
            {
                var reference = NewReference();
                var current = MultiplayerSession.Create(User, reference);
                var other = MultiplayerSession.Create(User, reference);
                current.Join(null);
                other.Join(null);
                change.Value(other);
                // current is passed first and the edited document second.
                Assert.Equal(change.Key, MultiplayerSession.CompareMultiplayerSessions(current, other));
            }
        }

        /// <summary>
        /// Pairs a change flag with the edit that should produce it.
        /// </summary>
        private static KeyValuePair<MultiplayerSessionChangeTypes, Action<MultiplayerSession>> Change(MultiplayerSessionChangeTypes type, Action<MultiplayerSession> change)
        {
            return new KeyValuePair<MultiplayerSessionChangeTypes, Action<MultiplayerSession>>(type, change);
        }
    }
}
