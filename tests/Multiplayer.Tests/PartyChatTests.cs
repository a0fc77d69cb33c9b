/*
 * Tests that the party chat view follows the local users of the lobby session held by
 * MultiplayerManager. After Create, each user added to the lobby appears as a local member once
 * DoWork has been pumped. The view-changed, active-changed and suppressed-changed callbacks each
 * fire only on a real change of value. After Destroy, no further callbacks arrive, even as users
 * leave and suppression is reset. Manager and PartyChat state are static and shared between tests,
 * so the test first empties the party and restores it in finally.
 */
using System.Collections.Generic;
using Multiplayer;
using Xunit;

namespace Multiplayer.Tests
{
    public class PartyChatTests
    {
        private const int FirstUser = 9101;
        private const int SecondUser = 9102;

        /// <summary>
        /// Fails the test unless the view operation succeeded, so callers can read Members straight
        /// from the returned view.
        /// </summary>
        private static PartyChatView View()
        {
            var op = PartyChat.GetPartyChatViewAsync();
            Assert.True(op.Success);
            return op.Result;
        }

        /// <summary>
        /// Runs three DoWork passes so that queued lobby changes reach PartyChat before the
        /// asserts. DoWork may return null, hence the null-conditional before Dispose.
        /// </summary>
        private static void Pump()
        {
            for (int i = 0; i < 3; i++)
            {
                MultiplayerManager.DoWork()?.Dispose();
            }
        }

        [Fact]
        public void PartyFollowsTheManagersLocalUsersUntilDestroyed()
        {
            MultiplayerManager.Initialize("LobbySession");
            var lobby = MultiplayerManager.LobbySession;
            // Start from an empty party, whatever earlier tests left in the manager.
            foreach (var member in View().Members)
            {
                // Turns each member's Xbox user id back into the local user id it was added with
                // by subtracting the base. For example, "1000000000009101" gives 9101.
                lobby.RemoveLocalUser((int)(long.Parse(member.XboxUserId) - 1000000000000000));
            }
            Pump();
            // Resets suppression so that the first SetIsPartyChatSuppressed(true) below is a real
            // change and raises exactly one event.
            PartyChat.SetIsPartyChatSuppressed(false);

            var active = new List<bool>();
            var suppressed = new List<bool>();
            var viewSizes = new List<uint>();
            PartyChat.OnIsPartyChatActiveChangedDelegate onActive = value => active.Add(value);
            PartyChat.OnIsPartyChatSuppressedChangedDelegate onSuppressed = value => suppressed.Add(value);
            PartyChat.OnPartyChatViewChangedDelegate onView = view => viewSizes.Add(view.Members.Length);
            PartyChat.OnIsPartyChatActiveChanged += onActive;
            PartyChat.OnIsPartyChatSuppressedChanged += onSuppressed;
            PartyChat.OnPartyChatViewChanged += onView;
            // The handlers are attached before Create, so the first view change is recorded.
            PartyChat.Create();
            try
            {
                lobby.AddLocalUser(FirstUser);
                Pump();
                var member = Assert.Single(View().Members);
                Assert.Equal("1000000000009101", member.XboxUserId);
                Assert.True(member.IsLocal);
                Assert.False(PartyChat.IsPartyChatActive());

                PartyChat.SetIsPartyChatSuppressed(true);
                // The repeated call with the same value must raise no second event, so suppressed
                // ends up holding a single true.
                PartyChat.SetIsPartyChatSuppressed(true);
                Assert.True(PartyChat.GetIsPartyChatSuppressed());
                Assert.Equal(new[] { true }, suppressed);

                lobby.AddLocalUser(SecondUser);
                Pump();
                Assert.True(PartyChat.IsPartyChatActive());
                Assert.Equal(new[] { true }, active);
                // Two view events are expected: one member, then two. The suppression changes
                // added no view event.
                Assert.Equal(new uint[] { 1, 2 }, viewSizes);

                // After Destroy, the removal and unsuppression below must raise none of the three
                // events, so the recorded lists keep their earlier contents.
                PartyChat.Destroy();
                lobby.RemoveLocalUser(SecondUser);
                Pump();
                PartyChat.SetIsPartyChatSuppressed(false);
                Assert.False(PartyChat.IsPartyChatActive());
                Assert.Equal(new[] { true }, active);
                Assert.Equal(new[] { true }, suppressed);
                Assert.Equal(2, viewSizes.Count);
            }
            finally
            {
                // Runs on failure too, so the party is torn down, the handlers detached and both
                // users removed before another test uses the shared manager.
                PartyChat.Destroy();
                PartyChat.OnIsPartyChatActiveChanged -= onActive;
                PartyChat.OnIsPartyChatSuppressedChanged -= onSuppressed;
                PartyChat.OnPartyChatViewChanged -= onView;
                lobby.RemoveLocalUser(FirstUser);
                lobby.RemoveLocalUser(SecondUser);
                Pump();
            }
        }
    }
}
