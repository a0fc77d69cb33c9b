/*
 * Checks the two session reference types: creating them from a name, scid and template, reading
 * the three parts back, converting a Windows reference to a Services one, case-insensitive
 * equality of Windows references, and parsing a Services reference from a URI path. Creating with
 * an empty name or a null scid, and parsing a path of any other shape, gives null.
 */
using System;
using Multiplayer;
using Xunit;

namespace Multiplayer.Tests
{
    public class SessionReferenceTests
    {
        private const string Scid = "00000000-0000-0000-0000-0000700a11ce";

        [Fact]
        public void BothKindsOfReferenceAreCreatedReadBackAndConverted()
        {
            string name = "Ref-" + Guid.NewGuid();
            using (var services = ServicesMultiplayerSessionReference.Create(name, Scid, "GameSession"))
            using (var windows = WindowsMultiplayerSessionReference.Create(name, Scid, "LobbySession"))
            {
                Assert.Equal(new[] { Scid, "GameSession", name }, new[] { services.ServiceConfigurationId, services.SessionTemplateName, services.SessionName });
                Assert.Equal(new[] { Scid, "LobbySession", name }, new[] { windows.ServiceConfigurationId, windows.SessionTemplateName, windows.SessionName });

                using (var converted = windows.ToServicesMultiplayerSessionReference())
                {
                    // Conversion keeps all three parts, the LobbySession template included.
                    Assert.Equal(new[] { Scid, "LobbySession", name }, new[] { converted.ServiceConfigurationId, converted.SessionTemplateName, converted.SessionName });
                }
            }
            Assert.Null(ServicesMultiplayerSessionReference.Create("", Scid, "GameSession"));
            Assert.Null(WindowsMultiplayerSessionReference.Create(name, null, "GameSession"));
        }

        [Fact]
        public void WindowsReferencesDifferingOnlyInCaseAreEqual()
        {
            var lower = WindowsMultiplayerSessionReference.Create("match-one", Scid, "gamesession");
            // upper differs from lower only in case, in each of the three parts.
            var upper = WindowsMultiplayerSessionReference.Create("MATCH-ONE", Scid.ToUpperInvariant(), "GameSession");
            var other = WindowsMultiplayerSessionReference.Create("match-two", Scid, "gamesession");

            Assert.True(lower == upper);
            Assert.True(lower.Equals((object)upper));
            // Equal references also give equal hash codes, so they agree when used as keys in
            // hashed collections.
            Assert.Equal(lower.GetHashCode(), upper.GetHashCode());
            Assert.True(lower != other);
            Assert.False(lower.Equals(null));
        }

        [Fact]
        public void UriPathIsParsedAndOtherFormsGiveNull()
        {
            // The accepted shape is
            // /serviceconfigs/{scid}/sessionTemplates/{template}/sessions/{name}, with the leading
            // slash.
            using (var parsed = ServicesMultiplayerSessionReference.ParseFromUriPath("/serviceconfigs/" + Scid + "/sessionTemplates/GameSession/sessions/Match-7"))
            {
                Assert.Equal(new[] { Scid, "GameSession", "Match-7" }, new[] { parsed.ServiceConfigurationId, parsed.SessionTemplateName, parsed.SessionName });
            }
            // Each path breaks that shape once: no leading slash, an empty name, an extra segment,
            // a different segment name, an empty scid; an empty string and null give null too.
            foreach (string path in new[]
            {
                "serviceconfigs/" + Scid + "/sessionTemplates/GameSession/sessions/Match-7",
                "/serviceconfigs/" + Scid + "/sessionTemplates/GameSession/sessions/",
                "/serviceconfigs/" + Scid + "/sessionTemplates/GameSession/sessions/Match-7/members",
                "/serviceconfigs/" + Scid + "/templates/GameSession/sessions/Match-7",
                "/serviceconfigs//sessionTemplates/GameSession/sessions/Match-7",
                "",
                null,
            })
            {
                Assert.Null(ServicesMultiplayerSessionReference.ParseFromUriPath(path));
            }
        }
    }
}
