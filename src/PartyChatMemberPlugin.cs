/*
 * StdCall imports from the Multiplayer library for one party chat member; IsLocal returns Int32,
 * which PartyChatMember treats as true only for 1.
 */
using System;
using System.Runtime.InteropServices;


namespace Multiplayer
{
    public class PartyChatMemberPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 PartyChatMember_IsLocal(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr PartyChatMember_XboxUserId(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void PartyChatMember_Dispose(IntPtr self);
    }
}
