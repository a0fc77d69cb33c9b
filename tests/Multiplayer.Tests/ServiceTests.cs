/*
 * Exercises the session calls of MultiplayerServiceManager: writing and reading session documents
 * under each write mode, searching sessions through filters, and activities, invites and transfer
 * handles. Helpers give every test sessions of its own by naming each reference with a new GUID,
 * write a session that the user has joined, and read one back. Assertions compare failures against
 * the two HRESULT constants and check change numbers, ETags, member order and what each handle
 * resolves to.
 */
using System;
using System.Linq;
using Multiplayer;
using UnityAOT;
using Xunit;

namespace Multiplayer.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Both constants are HRESULT values compared with the ErrorCode of failed operations.
        /// </summary>
        private const uint E_INVALIDARG = 0x80070057;
        private const uint E_NOT_FOUND = 0x80190194;

        /// <summary>
        /// Builds the Xbox user id the service is expected to give a user id: 1 gives
        /// "1000000000000001" and 41 gives "1000000000000041".
        /// </summary>
        private static string Xuid(int userId)
        {
            return (1000000000000000UL + (ulong)userId).ToString();
        }

        private static ServicesMultiplayerSessionReference NewReference(string scid, string template = "game")
        {
            // Each call gets a new GUID session name, so two references with the same scid and
            // template still name different sessions; tests use this to get a session that was
            // never written.
            return ServicesMultiplayerSessionReference.Create(Guid.NewGuid().ToString(), scid, template);
        }

        // A session that the user has joined, written with CreateNew.
        private static MultiplayerSession CreateJoined(int userId, ServicesMultiplayerSessionReference reference, Action<MultiplayerSession> setup = null)
        {
            // Join(null) adds the user with no member constants; setup runs after the join so it
            // can use CurrentUser, and before the write so its changes are part of the created
            // document. The returned copy is the one the service sends back, carrying the ETag and
            // change number.
            var session = MultiplayerSession.Create(userId, reference);
            session.Join(null);
            setup?.Invoke(session);
            var op = MultiplayerServiceManager.WriteSessionAsync(userId, session, MultiplayerSessionWriteMode.CreateNew, null);
            Assert.True(op.Success);
            return op.Result;
        }

        private static MultiplayerSession Read(int userId, ServicesMultiplayerSessionReference reference)
        {
            // Takes Result without checking Success, so it is used only for sessions known to
            // exist.
            return MultiplayerServiceManager.GetCurrentSessionAsync(userId, reference).Result;
        }

        [Fact]
        public void WriteSessionStoresItAndAnotherUserReadsItBack()
        {
            var reference = NewReference("scid-write");
            var written = CreateJoined(1, reference);
            Assert.Equal(1UL, written.ChangeNumber);
            Assert.Equal(Xuid(1), written.CurrentUser.XboxUserId);

            var read = Read(2, reference);
            Assert.Equal(written.ETag, read.ETag);
            Assert.Equal(Xuid(1), read.Members[0].XboxUserId);
            // User 2 is not a member, so the member is not marked as current and CurrentUser is
            // null.
            Assert.False(read.Members[0].IsCurrentUser);
            Assert.Null(read.CurrentUser);
        }

        [Fact]
        public void WriteModesRefuseWhatTheyDoNotAllow()
        {
            var reference = NewReference("scid-modes");
            var stale = CreateJoined(1, reference);

            // CreateNew on a session that already exists fails and gives no session.
            var again = MultiplayerServiceManager.WriteSessionAsync(1, stale, MultiplayerSessionWriteMode.CreateNew, null);
            Assert.False(again.Success);
            Assert.Null(again.Result);
            var missing = MultiplayerSession.Create(1, NewReference("scid-modes"));
            // missing has a fresh session name, so UpdateExisting has nothing to update.
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.WriteSessionAsync(1, missing, MultiplayerSessionWriteMode.UpdateExisting, null).ErrorCode);

            // A copy just read carries the current ETag, so a synchronized update succeeds and
            // moves the change number from 1 to 2 with a new ETag.
            var fresh = MultiplayerServiceManager.TryWriteSessionAsync(1, Read(1, reference), MultiplayerSessionWriteMode.SynchronizedUpdate, null).Result;
            Assert.True(fresh.Succeeded);
            Assert.Equal(WriteSessionStatus.Updated, fresh.Status);
            Assert.Equal(2UL, fresh.Session.ChangeNumber);
            Assert.NotEqual(stale.ETag, fresh.Session.ETag);

            // stale still holds the ETag of change 1, so the same synchronized update is refused
            // as OutOfSync; TryWriteSessionAsync reports the refusal through Status rather than as
            // a failed operation.
            var outOfSync = MultiplayerServiceManager.TryWriteSessionAsync(1, stale, MultiplayerSessionWriteMode.SynchronizedUpdate, null).Result;
            Assert.False(outOfSync.Succeeded);
            Assert.Equal(WriteSessionStatus.OutOfSync, outOfSync.Status);
            Assert.Null(outOfSync.Session);
            Assert.Equal(WriteSessionStatus.Conflict, MultiplayerServiceManager.TryWriteSessionAsync(1, stale, MultiplayerSessionWriteMode.CreateNew, null).Result.Status);
            // Without a handle, UpdateExisting on a session that does not exist reports
            // HandleNotFound, and an unknown handle id gives the same status even under
            // UpdateOrCreateNew.
            Assert.Equal(WriteSessionStatus.HandleNotFound, MultiplayerServiceManager.TryWriteSessionAsync(1, missing, MultiplayerSessionWriteMode.UpdateExisting, null).Result.Status);
            Assert.Equal(WriteSessionStatus.HandleNotFound, MultiplayerServiceManager.TryWriteSessionAsync(1, stale, MultiplayerSessionWriteMode.UpdateOrCreateNew, "no-such-handle").Result.Status);
            // This write creates missing, so it has to come after every check that needs missing
            // to be absent.
            Assert.Equal(WriteSessionStatus.Created, MultiplayerServiceManager.TryWriteSessionAsync(1, missing, MultiplayerSessionWriteMode.UpdateOrCreateNew, null).Result.Status);
            Assert.Equal(E_INVALIDARG, MultiplayerServiceManager.WriteSessionAsync(1, null, MultiplayerSessionWriteMode.UpdateOrCreateNew, null).ErrorCode);
        }

        [Fact]
        public void AWriteAppliesWhatTheDocumentChangedAndKeepsTheRest()
        {
            var reference = NewReference("scid-apply");
            // User 41 sets constants, visibility, a custom property and keywords; the joining
            // document below sets none of these, so the read copy shows which parts a write keeps.
            CreateJoined(41, reference, s =>
            {
                s.SetMaxMembersInSession(4);
                s.SetVisibility(MultiplayerSessionVisibility.Open);
                s.SetSessionCustomPropertyJson("stage", "2");
                s.SessionProperties.SetKeywords(new[] { "raid" });
            });

            // A second user joins with a new document of its own.
            var joining = MultiplayerSession.Create(42, reference);
            joining.Join("{\"ready\":true}");
            joining.SetSessionCustomPropertyJson("mode", "\"coop\"");
            // UpdateOrCreateNew on an existing session merges the second document into it instead
            // of replacing it.
            Assert.True(MultiplayerServiceManager.WriteSessionAsync(42, joining, MultiplayerSessionWriteMode.UpdateOrCreateNew, null).Success);
            var read = Read(41, reference);
            Assert.Equal(new[] { Xuid(41), Xuid(42) }, read.Members.Select(m => m.XboxUserId).ToArray());
            Assert.Equal(new[] { 1u, 2u }, read.Members.Select(m => m.MemberId).ToArray());
            Assert.Equal("{\"ready\":true}", read.Members[1].MemberCustomConstantsJson);
            Assert.Equal(4u, read.SessionConstants.MaxMembersInSession);
            Assert.Equal(MultiplayerSessionVisibility.Open, read.SessionConstants.GetMultiplayerSessionVisibility);
            // Custom property values are JSON text: "2" is stored as the number 2 and "\"coop\""
            // as a string, and the property set by each user is kept.
            Assert.Equal("{\"mode\":\"coop\",\"stage\":2}", read.SessionProperties.SessionCustomPropertiesJson);
            Assert.Equal(new[] { "raid" }, read.SessionProperties.Keywords.ToArray());

            // A new document written through an invitation handle joins the session behind the handle.
            string handle = MultiplayerServiceManager.SendInvitesAsync(41, reference, new[] { Xuid(43) }, 1, "invite", null).Result.Single();
            // invited names a fresh session, yet the write below lands in the session behind the
            // handle.
            var invited = MultiplayerSession.Create(43, NewReference("scid-apply"));
            invited.Join(null);
            var viaHandle = MultiplayerServiceManager.WriteSessionAsync(43, invited, MultiplayerSessionWriteMode.UpdateExisting, handle).Result;
            Assert.Equal(new[] { Xuid(41), Xuid(42), Xuid(43) }, viaHandle.Members.Select(m => m.XboxUserId).ToArray());

            // A member who leaves from a read copy is removed, and a property it deletes is gone; the rest stays.
            var leaving = Read(42, reference);
            leaving.Leave();
            // Only stage is deleted; the read copy still holds mode, which stays.
            leaving.DeleteSessionCustomPropertyJson("stage");
            Assert.True(MultiplayerServiceManager.WriteSessionAsync(42, leaving, MultiplayerSessionWriteMode.UpdateExisting, null).Success);
            var left = Read(41, reference);
            Assert.Equal(new[] { Xuid(41), Xuid(43) }, left.Members.Select(m => m.XboxUserId).ToArray());
            Assert.Equal("{\"mode\":\"coop\"}", left.SessionProperties.SessionCustomPropertiesJson);
        }

        [Fact]
        public void GetSessionsFindsTheSessionsThatPassEveryFilter()
        {
            string scid = Guid.NewGuid().ToString();
            var open = NewReference(scid, "t1");
            // Three sessions share a fresh scid: this open one with keyword k1, a turn for user 1
            // and a reservation for Xuid(5); a private t2 session with a reservation for Xuid(3);
            // and a t1 session whose only member, user 4, joined inactive.
            CreateJoined(1, open, s =>
            {
                s.SetVisibility(MultiplayerSessionVisibility.Open);
                s.SessionProperties.SetKeywords(new[] { "k1" });
                s.SessionProperties.SetTurnCollection(s.CurrentUser, 1);
                s.AddMemberReservation(Xuid(5), null);
            });
            CreateJoined(2, NewReference(scid, "t2"), s =>
            {
                s.SetVisibility(MultiplayerSessionVisibility.PrivateSession);
                s.AddMemberReservation(Xuid(3), null);
            });
            var inactive = MultiplayerSession.Create(4, NewReference(scid, "t1"));
            inactive.JoinEx(null, false, false);
            Assert.True(MultiplayerServiceManager.WriteSessionAsync(4, inactive, MultiplayerSessionWriteMode.CreateNew, null).Success);

            // find queries as user 1 and returns the template names sorted, so separate sessions
            // with the same template still each count.
            Func<string, string, string, MultiplayerSessionVisibility, bool, bool, bool, uint, string[]> find =
                (template, xuid, keyword, visibility, includePrivate, includeReservations, includeInactive, maxItems) =>
                MultiplayerServiceManager.GetSessionsAsync(1, scid, template, xuid, keyword, visibility, 0, includePrivate, includeReservations, includeInactive, maxItems)
                    .Result.Select(s => s.SessionReference.SessionTemplateName).OrderBy(t => t).ToArray();

            // With private, reserved and inactive sessions all left out and Visibility Any, only
            // the open session is found.
            var state = MultiplayerServiceManager.GetSessionsAsync(1, scid, null, null, null, MultiplayerSessionVisibility.Any, 0, false, false, false, 0).Result.Single();
            Assert.Equal(open.SessionName, state.SessionReference.SessionName);
            Assert.Equal(new[] { "k1" }, state.Keywords.ToArray());
            // The reservation for Xuid(5) is not counted as an accepted member.
            Assert.Equal(1u, state.AcceptedMemberCount);
            Assert.Equal(MultiplayerSessionStatus.Active, state.Status);
            Assert.Equal(Xuid(1), state.XboxUserId);
            // The turn collection names user 1, who is also the caller here.
            Assert.True(state.IsMyTurn);
            Assert.Equal(MultiplayerSessionVisibility.Open, state.Visibility);

            Assert.Equal(new[] { "t1", "t1", "t2" }, find(null, null, null, MultiplayerSessionVisibility.Unknown, true, false, true, 0));
            // A maxItems of 0 puts no cap on the list, while 2 cuts the three matches to two.
            Assert.Equal(2, find(null, null, null, MultiplayerSessionVisibility.Unknown, true, false, true, 2).Length);
            // Template and keyword filters match regardless of case: T1 finds t1 and K1 finds k1.
            Assert.Equal(new[] { "t1", "t1" }, find("T1", null, null, MultiplayerSessionVisibility.Unknown, true, false, true, 0));
            Assert.Equal(new[] { "t1" }, find(null, null, "K1", MultiplayerSessionVisibility.Unknown, true, false, true, 0));
            Assert.Equal(new[] { "t2" }, find(null, null, null, MultiplayerSessionVisibility.PrivateSession, true, false, true, 0));
            // Xuid(3) only holds a reservation in t2, so it is found only once reservations are
            // included.
            Assert.Empty(find(null, Xuid(3), null, MultiplayerSessionVisibility.Unknown, true, false, false, 0));
            Assert.Equal(new[] { "t2" }, find(null, Xuid(3), null, MultiplayerSessionVisibility.Unknown, true, true, false, 0));
            // Xuid(4) is an inactive member and is skipped while inactive sessions are excluded.
            Assert.Empty(find(null, Xuid(4), null, MultiplayerSessionVisibility.Unknown, true, false, false, 0));

            var forUsers = MultiplayerServiceManager.GetSessionsForUsersFilterAsync(1, scid, null, new[] { Xuid(1), Xuid(5) }, null, MultiplayerSessionVisibility.Any, 0, true, true, true, 0).Result;
            Assert.Equal(open.SessionName, forUsers.Single().SessionReference.SessionName);
            // With Xuid(1) and Xuid(2), each of the two sessions holds only one of them, and
            // neither is returned.
            Assert.Equal(0u, MultiplayerServiceManager.GetSessionsForUsersFilterAsync(1, scid, null, new[] { Xuid(1), Xuid(2) }, null, MultiplayerSessionVisibility.Any, 0, true, true, true, 0).Result.Length);
            Assert.Equal(E_INVALIDARG, MultiplayerServiceManager.GetSessionsAsync(1, "", null, null, null, MultiplayerSessionVisibility.Any, 0, true, true, true, 0).ErrorCode);
        }

        [Fact]
        public void ActivitiesAreSetReadAndClearedWithTheirHandles()
        {
            string scid = Guid.NewGuid().ToString();
            var reference = NewReference(scid);
            CreateJoined(1, reference, s => s.SetMaxMembersInSession(4));
            var joining = Read(2, reference);
            joining.Join(null);
            // User 2 joins through a read copy, so the session has two members for the activity
            // counts below.
            Assert.True(MultiplayerServiceManager.WriteSessionAsync(2, joining, MultiplayerSessionWriteMode.UpdateExisting, null).Success);

            Assert.True(MultiplayerServiceManager.SetActivityAsync(1, reference, null).Success);
            // User 3 is not a member of the session, so it cannot set an activity for it.
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.SetActivityAsync(3, reference, null).ErrorCode);
            // User 9, who is in none of these sessions, can still look up activities; of the two
            // users asked for, only Xuid(1) has one.
            var activity = MultiplayerServiceManager.GetActivitiesForUsersAsync(9, scid, new[] { Xuid(1), Xuid(3) }).Result.Single();
            Assert.Equal(Xuid(1), activity.OwnerXboxUserId);
            Assert.Equal(reference.SessionName, activity.SessionReference.SessionName);
            Assert.Equal(2u, activity.MembersCount);
            Assert.Equal(4u, activity.MaxMembersCount);
            Assert.Equal(1u, activity.TitleId);
            // The activity's handle resolves for user 3 even though that user is not a member.
            Assert.Equal(reference.SessionName, MultiplayerServiceManager.GetCurrentSessionByHandleAsync(3, activity.HandleId).Result.SessionReference.SessionName);

            // Looked up by user 2 through its People group, the activity of user 1 is found, while
            // user 1 looking through its own People group finds none.
            Assert.Equal(1u, MultiplayerServiceManager.GetActivitiesForSocialGroupAsync(2, scid, Xuid(2), UnityPlugin.SocialGroupType.People).Result.Length);
            Assert.Equal(0u, MultiplayerServiceManager.GetActivitiesForSocialGroupAsync(1, scid, Xuid(1), UnityPlugin.SocialGroupType.People).Result.Length);

            Assert.True(MultiplayerServiceManager.ClearActivityAsync(1, scid, null).Success);
            Assert.Equal(0u, MultiplayerServiceManager.GetActivitiesForUsersAsync(1, scid, new[] { Xuid(1) }).Result.Length);
            // Clearing the activity also makes its handle unresolvable, and a second clear finds
            // nothing to clear.
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.GetCurrentSessionByHandleAsync(1, activity.HandleId).ErrorCode);
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.ClearActivityAsync(1, scid, null).ErrorCode);
        }

        [Fact]
        public void InvitesGiveHandlesThatResolveToTheSession()
        {
            var reference = NewReference("scid-invites");
            CreateJoined(1, reference);
            var handles = MultiplayerServiceManager.SendInvitesAsync(1, reference, new[] { Xuid(2), Xuid(3) }, 1, "invite", null).Result.ToArray();
            Assert.Equal(2, handles.Distinct().Count());
            var invited = MultiplayerServiceManager.GetCurrentSessionByHandleAsync(2, handles[1]).Result;
            Assert.Equal(reference.SessionName, invited.SessionReference.SessionName);

            // A write with a handle id goes to the session the handle points at.
            var other = MultiplayerSession.Create(2, NewReference("scid-invites"));
            other.Join(null);
            var viaHandle = MultiplayerServiceManager.WriteSessionAsync(2, other, MultiplayerSessionWriteMode.UpdateExisting, handles[1]).Result;
            Assert.Equal(reference.SessionName, viaHandle.SessionReference.SessionName);

            // A Windows reference with the same name, scid and template points at the same
            // session, so showing the invite UI succeeds; a name that was never written fails as
            // not found.
            var windowsReference = WindowsMultiplayerSessionReference.Create(reference.SessionName, "scid-invites", "game");
            Assert.True(MultiplayerServiceManager.ShowSendGameInvitesAsync(1, windowsReference, "invite", null, null).Success);
            var missing = WindowsMultiplayerSessionReference.Create("missing", "scid-invites", "game");
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.ShowSendGameInvitesAsync(1, missing, "invite", null, null).ErrorCode);
            // Invites for a session that was never written fail as not found.
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.SendInvitesAsync(1, NewReference("scid-invites"), new[] { Xuid(2) }, 1, "invite", null).ErrorCode);
        }

        [Fact]
        public void TransferHandleResolvesToTheTargetSession()
        {
            var target = NewReference("scid-transfer");
            var origin = NewReference("scid-transfer");
            CreateJoined(1, target);
            CreateJoined(1, origin);
            var op = MultiplayerServiceManager.SetTransferHandleAsync(1, target, origin, null);
            Assert.True(op.Success);
            Assert.Equal(target.SessionName, MultiplayerServiceManager.GetCurrentSessionByHandleAsync(1, op.Result).Result.SessionReference.SessionName);
            // A fresh origin reference names a session that does not exist, which fails as not
            // found.
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.SetTransferHandleAsync(1, target, NewReference("scid-transfer"), null).ErrorCode);
        }

        [Fact]
        public void ReadsOfWhatDoesNotExistFailAsNotFound()
        {
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.GetCurrentSessionAsync(1, NewReference("scid-missing")).ErrorCode);
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.GetCurrentSessionByHandleAsync(1, Guid.NewGuid().ToString()).ErrorCode);
            // A null reference is an invalid argument rather than a missing session.
            Assert.Equal(E_INVALIDARG, MultiplayerServiceManager.GetCurrentSessionAsync(1, null).ErrorCode);
        }
    }
}
