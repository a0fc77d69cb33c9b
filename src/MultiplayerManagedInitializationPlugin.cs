/*
 * Declares the P/Invoke entry points into the native Multiplayer library for reading a
 * managed-initialization object through an opaque IntPtr handle. Each getter takes that handle as
 * self and returns a raw value: the int results are not turned into bool here, the timeouts come
 * back as plain long numbers, and the member count as a uint. Dispose frees the native object,
 * after which the handle must not be passed to any of these calls.
 */
using System.Runtime.InteropServices;
using System;
namespace Multiplayer
{
    public class MultiplayerManagedInitializationPlugin
    {
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerManagedInitialization_AutoEvaluate(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MultiplayerManagedInitialization_EvaluationTimeout(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MultiplayerManagedInitialization_JoinTimeout(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern int MultiplayerManagedInitialization_ManagedInitializationSet(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern long MultiplayerManagedInitialization_MeasurementTimeout(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern uint MultiplayerManagedInitialization_MembersNeededToStart(IntPtr self);
        
        [DllImport("Multiplayer", CallingConvention = CallingConvention.StdCall)]
        public static extern void MultiplayerManagedInitialization_Dispose(IntPtr self);
    }
}
