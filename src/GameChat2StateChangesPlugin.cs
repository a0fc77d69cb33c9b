/*
 * Declares the native entry points that read the fields of three kinds of chat state change: text
 * received, text conversion preference changed and transcription received. Each takes the change's
 * native pointer and returns a pointer or a count.
 */
using System;
using System.Runtime.InteropServices;

namespace Multiplayer
{
    /// <summary>
    /// Reads the chat state changes. Receivers return an array of ReceiverCount chat user pointers.
    /// </summary>
    public class GameChat2StateChangesPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GameChat2TextChatReceivedStateChange_Sender(IntPtr self);
        /// <summary>
        /// Pairs with ReceiverCount: the pointer leads to an array of ReceiverCount chat user
        /// pointers, so read that many entries and no more.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GameChat2TextChatReceivedStateChange_Receivers(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt32 GameChat2TextChatReceivedStateChange_ReceiverCount(IntPtr self);
        /// <summary>
        /// The message comes back as a raw pointer, not as a marshalled string.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GameChat2TextChatReceivedStateChange_Message(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GameChat2TextConversionPreferenceChangedStateChange_ChatUser(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GameChat2TranscribedChatReceivedStateChange_Speaker(IntPtr self);
        /// <summary>
        /// Read this array the same way as the text one, bounded by
        /// TranscribedChatReceivedStateChange_ReceiverCount.
        /// </summary>
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GameChat2TranscribedChatReceivedStateChange_Receivers(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern UInt32 GameChat2TranscribedChatReceivedStateChange_ReceiverCount(IntPtr self);
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GameChat2TranscribedChatReceivedStateChange_Message(IntPtr self);
    }
}
