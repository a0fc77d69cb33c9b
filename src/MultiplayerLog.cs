using System;

namespace UnityPlugin
{
    /// <summary>
    /// Where an exception thrown by a game's callback goes, since it cannot travel back through
    /// native code.
    /// </summary>
    public static class MultiplayerLog
    {
        public static void LogCallbackException(string message)
        {
            Console.Error.WriteLine("Multiplayer callback exception: " + message);
        }
    }
}
