/*
 * Starts matchmaking requests in native code and routes their completions back to managed
 * callbacks. Each public method creates an async-op holding the caller's callback, passes the op's
 * handle as userData together with a static callback delegate, and hands the native call's bool
 * result to op.Validate, returning what Validate returns. When native code finishes, the matching
 * static thunk recovers the op from userData, completes it with the result code and result
 * pointer, then frees the handle. Ticket creation, hopper statistics and ticket details share this
 * shape; deletion uses ActionAsyncOp with its shared generic thunk.
 */
using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
    public class MatchmakingServiceManager
    {
        public static GetObjectAsyncOp<CreateMatchTicketResponse> CreateMatchTicketAsync(int userId, ServicesMultiplayerSessionReference ticketSessionReference, string matchmakingServiceConfigurationId, string hopperName, long ticketTimeout, PreserveSessionMode preserveSession, string ticketAttributesJson, GetObjectAsyncOp<CreateMatchTicketResponse>.GetObjectAsyncCallback callback = null)
        {
            var op = new GetObjectAsyncOp<CreateMatchTicketResponse>(callback);
            // A null session reference is sent as a zero pointer rather than dereferenced; the
            // strings are marshalled as UTF-16 by the import declaration.
            return op.Validate(MatchmakingServiceManagerPlugin.MatchmakingServiceManager_CreateMatchTicketAsync(userId, ticketSessionReference != null ? ticketSessionReference.GetNativePtr() : System.IntPtr.Zero, matchmakingServiceConfigurationId, hopperName, ticketTimeout, preserveSession, ticketAttributesJson, gObjectCreateMatchTicketAsyncThunk, op.GetHandle()));
        }
        
        /// <summary>
        /// Kept in a static field so the delegate handed to native code stays reachable for as long
        /// as native code may call it; a delegate created per call could be collected before the
        /// completion arrives.
        /// </summary>
        static ObjectResultCallback gObjectCreateMatchTicketAsyncThunk = new ObjectResultCallback(ObjectCreateMatchTicketAsyncThunk);
        /// <summary>
        /// The attribute lets this static method be called back from native code under
        /// ahead-of-time compilation.
        /// </summary>
        [MonoPInvokeCallback(typeof(ObjectResultCallback))]
        public static void ObjectCreateMatchTicketAsyncThunk(uint result, System.IntPtr lresult, System.IntPtr userData)
        {
            try
            {
                // userData is the value from op.GetHandle(); if no op is found the callback does
                // nothing and no handle is freed.
                var op = UnityAOT.AsyncOp<GetObjectAsyncOp<CreateMatchTicketResponse>>.GetMyObject(userData);
                if (op != null)
                {
                    op.Complete(result, lresult);
                    // The handle is freed only after Complete has run with the result code and
                    // pointer.
                    op.FreeHandle();
                }
            }
            catch (Exception e)
            {
                // Any exception from the lookup or completion is logged here instead of unwinding
                // into the native code that invoked the callback.
                MultiplayerLog.LogCallbackException(Utils.FormatException(e));
            }
        }
        
        public static ActionAsyncOp DeleteMatchTicketAsync(int userId, string serviceConfigurationId, string hopperName, string ticketId, ActionAsyncOp.ActionAsyncCallback callback)
        {
            // Here the callback has no default, and the exception logger goes to the op itself
            // because completion runs through UnityAOT.ActionAsyncOp.GenericActionThunk rather
            // than a thunk in this class.
            var op = new ActionAsyncOp(callback, MultiplayerLog.LogCallbackException);
            return op.Validate(MatchmakingServiceManagerPlugin.MatchmakingServiceManager_DeleteMatchTicketAsync(userId, serviceConfigurationId, hopperName, ticketId, UnityAOT.ActionAsyncOp.GenericActionThunk, op.GetHandle()));
        }
        public static GetObjectAsyncOp<HopperStatisticsResponse> GetHopperStatisticsAsync(int userId, string serviceConfigurationId, string hopperName, GetObjectAsyncOp<HopperStatisticsResponse>.GetObjectAsyncCallback callback = null)
        {
            var op = new GetObjectAsyncOp<HopperStatisticsResponse>(callback);
            return op.Validate(MatchmakingServiceManagerPlugin.MatchmakingServiceManager_GetHopperStatisticsAsync(userId, serviceConfigurationId, hopperName, gObjectGetHopperStatisticsAsyncThunk, op.GetHandle()));
        }
        
        /// <summary>
        /// Static for the same lifetime reason as gObjectCreateMatchTicketAsyncThunk.
        /// </summary>
        static ObjectResultCallback gObjectGetHopperStatisticsAsyncThunk = new ObjectResultCallback(ObjectGetHopperStatisticsAsyncThunk);
        [MonoPInvokeCallback(typeof(ObjectResultCallback))]
        public static void ObjectGetHopperStatisticsAsyncThunk(uint result, System.IntPtr lresult, System.IntPtr userData)
        {
            try
            {
                var op = UnityAOT.AsyncOp<GetObjectAsyncOp<HopperStatisticsResponse>>.GetMyObject(userData);
                if (op != null)
                {
                    op.Complete(result, lresult);
                    op.FreeHandle();
                }
            }
            catch (Exception e)
            {
                MultiplayerLog.LogCallbackException(Utils.FormatException(e));
            }
        }
        
        public static GetObjectAsyncOp<MatchTicketDetailsResponse> GetMatchTicketDetailsAsync(int userId, string serviceConfigurationId, string hopperName, string ticketId, GetObjectAsyncOp<MatchTicketDetailsResponse>.GetObjectAsyncCallback callback = null)
        {
            var op = new GetObjectAsyncOp<MatchTicketDetailsResponse>(callback);
            return op.Validate(MatchmakingServiceManagerPlugin.MatchmakingServiceManager_GetMatchTicketDetailsAsync(userId, serviceConfigurationId, hopperName, ticketId, gObjectGetMatchTicketDetailsAsyncThunk, op.GetHandle()));
        }
        
        /// <summary>
        /// Each response type has its own thunk because the lookup in AsyncOp is typed by the op's
        /// generic type.
        /// </summary>
        static ObjectResultCallback gObjectGetMatchTicketDetailsAsyncThunk = new ObjectResultCallback(ObjectGetMatchTicketDetailsAsyncThunk);
        [MonoPInvokeCallback(typeof(ObjectResultCallback))]
        public static void ObjectGetMatchTicketDetailsAsyncThunk(uint result, System.IntPtr lresult, System.IntPtr userData)
        {
            try
            {
                var op = UnityAOT.AsyncOp<GetObjectAsyncOp<MatchTicketDetailsResponse>>.GetMyObject(userData);
                if (op != null)
                {
                    op.Complete(result, lresult);
                    op.FreeHandle();
                }
            }
            catch (Exception e)
            {
                MultiplayerLog.LogCallbackException(Utils.FormatException(e));
            }
        }
    }
}
