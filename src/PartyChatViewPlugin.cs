/*
 * StdCall imports for party chat views. PartyChatMemberList calls Length, GetAt and
 * Members_Dispose on the collection pointer from PartyChatView_Members, not on the view pointer
 * itself.
 */
using System;
using System.Runtime.InteropServices;


namespace Multiplayer
{
    public class PartyChatViewPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr PartyChatView_Members(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt32 PartyChatView_Members_Length(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr PartyChatView_Members_GetAt(IntPtr self, UInt32 idx);

        /// <summary>
        /// Releases the member collection; PartyChatView_Dispose releases the view separately.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void PartyChatView_Members_Dispose(IntPtr self);

        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void PartyChatView_Dispose(IntPtr self);
    }
}
