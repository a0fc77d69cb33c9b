/*
 * Declares the native functions for a member list: its length, indexed access to a member pointer,
 * and release of the list itself.
 */
using System;
using System.Runtime.InteropServices;
using UnityPlugin;

namespace Multiplayer
{
    public class MultiplayerMemberListPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt32 MultiplayerMemberList_Length(
            IntPtr self);
        /// <summary>
        /// idx is unsigned, and the valid range runs from 0 up to the value returned by
        /// MultiplayerMemberList_Length.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr MultiplayerMemberList_GetAt(
            IntPtr self,
            UInt32 idx);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerMemberList_Dispose(
            IntPtr self);
    }
}
