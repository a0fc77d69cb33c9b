/*
 * Binds the native Multiplayer library's stdcall entry point that releases a subscription-lost
 * event args handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Multiplayer
{
    public class MultiplayerSubscriptionLostEventArgsPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerSubscriptionLostEventArgs_Dispose(IntPtr self);
    }
}
