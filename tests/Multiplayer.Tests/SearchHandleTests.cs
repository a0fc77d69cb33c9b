/*
 * Tests search handles end to end. Owner stores sessions and publishes handles with
 * SetSearchHandleAsync. Searcher finds them with GetSearchHandlesAsync and resolves a handle id
 * back to its session. The tests cover the metadata carried by a handle, ordering by a numbers key
 * or by creation, filter clauses and their parse errors, and replacing, clearing and unknown
 * handles. Each test uses a fresh GUID as service configuration id and a fresh GUID per session,
 * so handles from other tests never appear in its searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Multiplayer;
using UnityPlugin;
using Xunit;

namespace Multiplayer.Tests
{
    public class SearchHandleTests
    {
        private const uint E_INVALIDARG = 0x80070057;
        private const uint E_NOT_FOUND = 0x80190194;
        /// <summary>
        /// Local user ids. Their Xbox user ids are 1000000000000000 plus these, so Owner appears as
        /// "1000000000008201".
        /// </summary>
        private const int Owner = 8201;
        private const int Searcher = 8202;

        // A stored session of user Owner, joined, in a service configuration of its own per test.
        private static MultiplayerSession Store(string scid, uint maxMembers = 8)
        {
            // A random session name keeps each stored session distinct within the test's
            // configuration. The "game" template is the one every search below asks for.
            var reference = ServicesMultiplayerSessionReference.Create(Guid.NewGuid().ToString(), scid, "game");
            var session = MultiplayerSession.CreateAs(Owner, reference, maxMembers, false, MultiplayerSessionVisibility.Open, new string[0], 0, null);
            // Joining before the write makes Owner the session's only member, which gives the
            // member count of 1 seen in search details.
            session.Join(null);
            var op = MultiplayerServiceManager.WriteSessionAsync(Owner, session, MultiplayerSessionWriteMode.CreateNew, null);
            Assert.True(op.Success);
            return op.Result;
        }

        /// <summary>
        /// Each metadata part is set only when its argument is non-null, and every setter must
        /// report true.
        /// </summary>
        private static MultiplayerSearchHandleRequest Request(MultiplayerSession session, double? level = null, string map = null, string tag = null)
        {
            var request = MultiplayerSearchHandleRequest.Create(session.SessionReference);
            if (level.HasValue)
            {
                Assert.True(request.SetNumbersMetadata(new Dictionary<string, double> { { "level", level.Value } }));
            }
            if (map != null)
            {
                Assert.True(request.SetStringsMetadata(new Dictionary<string, string> { { "map", map } }));
            }
            if (tag != null)
            {
                Assert.True(request.SetTags(new List<string> { tag }));
            }
            return request;
        }

        /// <summary>
        /// Reads the handle id back from the stored session, because the set operation's result is
        /// not used for it.
        /// </summary>
        private static string Publish(MultiplayerSession session, double? level = null, string map = null, string tag = null)
        {
            Assert.True(MultiplayerServiceManager.SetSearchHandleAsync(Owner, Request(session, level, map, tag), null).Success);
            return MultiplayerServiceManager.GetCurrentSessionAsync(Owner, session.SessionReference).Result.SearchHandleId;
        }

        /// <summary>
        /// Returns the level of each found handle in the order the service returned them, using -1
        /// for a handle published without a level.
        /// </summary>
        private static List<double> Levels(string scid, string orderBy, bool ascending)
        {
            var op = MultiplayerServiceManager.GetSearchHandlesAsync(Searcher, scid, "game", orderBy, ascending, "");
            return op.Result.Select(h => h.NumbersMetadata.TryGetValue("level", out var level) ? level : -1).ToList();
        }

        [Fact]
        public void PublishedSessionIsFoundByOthersWithItsMetadata()
        {
            string scid = Guid.NewGuid().ToString();
            var session = Store(scid, 4);
            var request = Request(session, 3, "Dock's", "Coop");
            // Tags and string values are stored lowercased: "Coop" becomes "coop" and "Dock's"
            // becomes "dock's", with the apostrophe kept.
            Assert.Equal(new[] { "coop" }, request.Tags.ToArray());
            Assert.Equal(3, request.NumbersMetadata["level"]);
            Assert.Equal("dock's", request.StringsMetadata["map"]);
            Assert.Equal(session.SessionReference.SessionName, request.SessionReference.SessionName);

            Assert.True(MultiplayerServiceManager.SetSearchHandleAsync(Owner, request, null).Success);
            var found = MultiplayerServiceManager.GetSearchHandlesAsync(Searcher, scid, "game", null, true, "");
            Assert.True(found.Success);
            var details = Assert.Single(found.Result);
            Assert.Equal(session.SessionReference.SessionName, details.SessionReference.SessionName);
            Assert.Equal(new[] { (1000000000000000UL + Owner).ToString() }, details.SessionOwnerXboxUserIds.ToArray());
            Assert.Equal(new[] { "coop" }, details.Tags.ToArray());
            Assert.Equal(3, details.NumbersMetadata["level"]);
            Assert.Equal("dock's", details.StringsMetadata["map"]);
            Assert.Equal(MultiplayerSessionVisibility.Open, details.Visibility);
            Assert.Equal(4u, details.MaxMembersCount);
            Assert.Equal(1u, details.MembersCount);
            Assert.False(details.Closed);
            // Creation time is only required to lie within a minute of now in UTC.
            Assert.InRange(details.HandleCreationTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
            // A wrapper without a native object has no metadata maps.
            Assert.Null(new MultiplayerSearchHandleRequest().NumbersMetadata);
            Assert.Null(new MultiplayerSearchHandleRequest().StringsMetadata);
            Assert.Null(new MultiplayerSearchHandleDetails().NumbersMetadata);
            Assert.Null(new MultiplayerSearchHandleDetails().StringsMetadata);

            // The handle id becomes the session's and finds the session.
            Assert.Equal(details.HandleId, MultiplayerServiceManager.GetCurrentSessionAsync(Searcher, session.SessionReference).Result.SearchHandleId);
            var byHandle = MultiplayerServiceManager.GetCurrentSessionByHandleAsync(Searcher, details.HandleId);
            Assert.Equal(session.SessionReference.SessionName, byHandle.Result.SessionReference.SessionName);

            // The social-group search leaves out the caller's own handles.
            Assert.Single(MultiplayerServiceManager.GetSearchHandlesAsync(Searcher, scid, "game", null, true, "", SocialGroupType.People).Result);
            Assert.Empty(MultiplayerServiceManager.GetSearchHandlesAsync(Owner, scid, "game", null, true, "", SocialGroupType.People).Result);
        }

        [Fact]
        public void HandlesAreOrderedByANumbersKeyOrElseByCreation()
        {
            string scid = Guid.NewGuid().ToString();
            // Publishes in the order 5, none, 1, 3, so creation order differs from level order.
            foreach (double? level in new double?[] { 5, null, 1, 3 })
            {
                Publish(Store(scid), level);
            }
            // Ascending by level gives 1, 3, 5, and the handle without a level comes last as -1.
            Assert.Equal(new double[] { 1, 3, 5, -1 }, Levels(scid, "level", true));
            // Descending reverses the levels, but the handle without a level still comes last.
            Assert.Equal(new double[] { 5, 3, 1, -1 }, Levels(scid, "level", false));
            // An empty orderBy falls back to creation order, which reproduces the publish order 5,
            // none, 1, 3.
            Assert.Equal(new double[] { 5, -1, 1, 3 }, Levels(scid, "", true));
        }

        [Fact]
        public void FilterClausesSelectHandlesAndUnreadableFiltersFail()
        {
            string scid = Guid.NewGuid().ToString();
            string coop = Publish(Store(scid), 2, "docks", "coop");
            string pvp = Publish(Store(scid), 7, "tower", "pvp");
            // Sorting puts the coop id first, so the comparisons do not depend on the order the
            // service returns handles.
            Func<string, string[]> find = filter => MultiplayerServiceManager.GetSearchHandlesAsync(Searcher, scid, "game", null, true, filter)
                .Result.Select(h => h.HandleId).OrderBy(id => id == coop ? 0 : 1).ToArray();

            // The coop handle has level exactly 2, so gt 2 excludes it, while ge 7 includes pvp at
            // exactly 7: gt and lt are strict, ge and le inclusive.
            Assert.Equal(new[] { pvp }, find("numbers/level gt 2"));
            Assert.Equal(new[] { pvp }, find("numbers/level ge 7"));
            Assert.Equal(new[] { coop }, find("numbers/level lt 7"));
            Assert.Equal(new[] { coop }, find("numbers/level le 2"));
            Assert.Equal(new[] { pvp }, find("numbers/level ne 2"));
            Assert.Equal(new[] { coop }, find("strings/map eq 'docks'"));
            Assert.Equal(new[] { pvp }, find("tags/any(t:t eq 'pvp')"));
            Assert.Equal(new[] { coop }, find("numbers/level ge 2 and tags/any(t:t eq 'coop')"));
            // Each clause alone matches a handle, but each matches a different one, so the
            // conjunction matches none.
            Assert.Empty(find("numbers/level eq 7 and strings/map eq 'docks'"));

            // Each string fails to parse: a key without the numbers/ prefix, a missing operand, an
            // unknown operator, an unclosed quote, and a dangling and.
            foreach (string unreadable in new[] { "level gt 5", "numbers/level gt", "numbers/level is 5", "strings/map eq 'docks", "numbers/level gt 1 and" })
            {
                var op = MultiplayerServiceManager.GetSearchHandlesAsync(Searcher, scid, "game", null, true, unreadable);
                // A parse failure surfaces as E_INVALIDARG with a null result, not as an empty
                // list.
                Assert.Equal(E_INVALIDARG, op.ErrorCode);
                Assert.Null(op.Result);
            }
        }

        [Fact]
        public void ReplacingOrClearingRemovesTheHandleAndUnknownOnesAreNotFound()
        {
            string scid = Guid.NewGuid().ToString();
            var session = Store(scid);
            // Publishing again on the same session replaces the handle: the new id differs, and
            // the old one no longer resolves.
            string replaced = Publish(session, 1);
            string handleId = Publish(session, 2);
            Assert.NotEqual(replaced, handleId);
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.GetCurrentSessionByHandleAsync(Owner, replaced).ErrorCode);

            // Clearing removes the handle from searches and leaves the session's SearchHandleId as
            // an empty string.
            Assert.True(MultiplayerServiceManager.ClearSearchHandleAsync(Owner, handleId, null).Success);
            Assert.Empty(MultiplayerServiceManager.GetSearchHandlesAsync(Searcher, scid, "game", null, true, "").Result);
            Assert.Equal("", MultiplayerServiceManager.GetCurrentSessionAsync(Owner, session.SessionReference).Result.SearchHandleId);
            Assert.False(MultiplayerServiceManager.GetCurrentSessionByHandleAsync(Owner, handleId).Success);
            // A second clear of the same id reports E_NOT_FOUND.
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.ClearSearchHandleAsync(Owner, handleId, null).ErrorCode);

            // A session that was created but never written to the service cannot get a handle, so
            // setting one reports E_NOT_FOUND.
            var unstored = MultiplayerSession.Create(Owner, ServicesMultiplayerSessionReference.Create(Guid.NewGuid().ToString(), scid, "game"));
            var request = MultiplayerSearchHandleRequest.Create(unstored.SessionReference);
            Assert.Equal(E_NOT_FOUND, MultiplayerServiceManager.SetSearchHandleAsync(Owner, request, null).ErrorCode);
        }
    }
}
