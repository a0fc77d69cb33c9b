/*
 * Runs one user through the library from start to end. It builds a session reference under a fresh
 * random name, joins and writes that session, and reads it back. It then runs the lobby for five
 * DoWork frames and prints the association templates. If the write or the read fails, Main prints
 * the HRESULT and returns 1, so it reaches return 0 only when both succeed.
 */
using System;
using Multiplayer;

// What a game does with the library: write a session through the service and read it back, then let
// the multiplayer manager run a lobby, and list the association templates the game declares. The
// native library beside it is the stand-in from stubs/Multiplayer, so everything stays in this process.
namespace Example
{
    public static class Program
    {
        private const int UserId = 1;
        private const string ServiceConfigurationId = "00000000-0000-0000-0000-00000000e1a1";

        public static int Main()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each run asks for a session
            // name it has not used before.
            var reference = ServicesMultiplayerSessionReference.Create("example-" + Guid.NewGuid().ToString("N"), ServiceConfigurationId, "GameSession");
            var session = MultiplayerSession.Create(UserId, reference);
            session.Join("{}");
            // The value is JSON text, so a string value needs its own quotes inside the C#
            // literal.
            session.SetSessionCustomPropertyJson("map", "\"harbor\"");

            var write = MultiplayerServiceManager.WriteSessionAsync(UserId, session, MultiplayerSessionWriteMode.CreateNew, null);
            // Success is false both for a failed op and for one that has not completed, so either
            // case takes this branch. X8 prints the HRESULT as eight hex digits, for example
            // 80004005.
            if (!write.Success)
            {
                Console.WriteLine($"write failed: 0x{write.ErrorCode:X8}");
                return 1;
            }
            Console.WriteLine($"wrote session {reference.SessionName}, change {write.Result.ChangeNumber}");

            var read = MultiplayerServiceManager.GetCurrentSessionAsync(UserId, reference);
            if (!read.Success)
            {
                Console.WriteLine($"read failed: 0x{read.ErrorCode:X8}");
                return 1;
            }
            Console.WriteLine($"read back: {read.Result.Members.Length} member(s), properties {read.Result.SessionProperties.SessionCustomPropertiesJson}");

            MultiplayerManager.Initialize("LobbySession");
            var lobby = MultiplayerManager.LobbySession;
            lobby.AddLocalUser(UserId);
            lobby.SetProperties("mode", "\"coop\"", 1);

            for (int frame = 0; frame < 5; frame++)
            {
                // A frame can return null instead of a list; the loop skips that frame and goes on
                // to the next one.
                var events = MultiplayerManager.DoWork();
                if (events == null)
                {
                    continue;
                }
                foreach (var e in events)
                {
                    Console.WriteLine($"frame {frame}: {e.EventType} ({e.SessionType}) error {e.ErrorCode}{Details(e)}");
                }
            }
            Console.WriteLine($"lobby properties: {MultiplayerManager.LobbySession.Properties}");

            NetworkingManager.Create();
            foreach (var template in SecureDeviceAssociationTemplate.Templates)
            {
                Console.WriteLine($"association template: {template.Name}");
            }
            return 0;
        }

        /// <summary>
        /// Adds the one field that each of three event kinds carries; any other kind adds nothing
        /// to the line.
        /// </summary>
        private static string Details(MultiplayerEvent e)
        {
            switch (e.EventType)
            {
                case MultiplayerEventType.UserAdded:
                    return ", user " + e.UserAddedEventArgs.XboxUserId;
                case MultiplayerEventType.MemberJoined:
                    return ", members " + e.MemberJoinedEventArgs.Members.Length;
                case MultiplayerEventType.SessionPropertyChanged:
                    return ", properties " + e.SessionPropertyChangedEventArgs.Properties;
                default:
                    return "";
            }
        }
    }
}
