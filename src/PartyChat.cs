using System;


namespace Multiplayer
{
    public class PartyChat : IDisposable
    {
        /// <summary>
        /// Called when a party chat state change is detected.
        /// </summary>
        /// <param name="payload">
        /// Evaluates to true if party chat is curently active.
        /// </param>
        public delegate void OnIsPartyChatActiveChangedDelegate(bool payload);

        /// <summary>
        /// Called when the communication manager's suppression state changes.
        /// </summary>
        /// <param name="payload">
        /// Evaluates to true if the manager is suppressed.
        /// </param>
        public delegate void OnIsPartyChatSuppressedChangedDelegate(bool payload);

        /// <summary>
        /// Called when the party chat session changes.
        /// </summary>
        /// <param name="payload">
        /// Current party chat session (changes to party session members).
        /// </param>
        public delegate void OnPartyChatViewChangedDelegate(PartyChatView payload);

        /// <summary>
        /// Called on native event thread
        /// </summary>
        [UnityAOT.MonoPInvokeCallback(typeof(UnityAOT.GenericBoolCallback))]
        public static void EventIsPartyChatActiveChangedThunk(UInt32 result, bool lresult, IntPtr userData)
        {
            try
            {
                OnIsPartyChatActiveChanged?.Invoke(lresult);
            }
            catch (Exception e)
            {
                UnityPlugin.MultiplayerLog.LogCallbackException(UnityPlugin.Utils.FormatException(e));
            }
        }

        /// <summary>
        /// Called on native event thread
        /// </summary>
        [UnityAOT.MonoPInvokeCallback(typeof(UnityAOT.GenericBoolCallback))]
        public static void EventIsPartyChatSuppressedChangedThunk(UInt32 result, bool lresult, IntPtr userData)
        {
            try
            {
                OnIsPartyChatSuppressedChanged?.Invoke(lresult);
            }
            catch (Exception e)
            {
                UnityPlugin.MultiplayerLog.LogCallbackException(UnityPlugin.Utils.FormatException(e));
            }
        }

        /// <summary>
        ///  Called on native event thread
        /// </summary>
        [UnityAOT.MonoPInvokeCallback(typeof(UnityAOT.ObjectResultCallback))]
        public static void EventPartyChatViewChangedThunk(UInt32 result, IntPtr lresult, IntPtr userData)
        {
            try
            {
                PartyChatView payload = lresult == IntPtr.Zero ? null : new PartyChatView(lresult);
                OnPartyChatViewChanged?.Invoke(payload);
            }
            catch (Exception e)
            {
                UnityPlugin.MultiplayerLog.LogCallbackException(UnityPlugin.Utils.FormatException(e));
            }
        }

        /// <summary>
        /// Called on native event thread
        /// </summary>
        [UnityAOT.MonoPInvokeCallback(typeof(UnityAOT.ObjectResultCallback))]
        public static void ObjectGetPartyChatViewAsyncThunk(UInt32 result, IntPtr lresult, IntPtr userData)
        {
            try
            {
                var payload = UnityAOT.AsyncOp<UnityAOT.GetObjectAsyncOp<PartyChatView>>.GetMyObject(userData);
                if (payload != null)
                {
                    payload.Complete(result, lresult);
                    payload.FreeHandle();
                }
            }
            catch (Exception e)
            {
                UnityPlugin.MultiplayerLog.LogCallbackException(UnityPlugin.Utils.FormatException(e));
            }
        }


        private static PartyChat gInstance = null;
        private static readonly UnityAOT.GenericBoolCallback gEventIsPartyChatActiveChangedThunk = EventIsPartyChatActiveChangedThunk;
        private static readonly UnityAOT.GenericBoolCallback gEventIsPartyChatSuppressedChangedThunk = EventIsPartyChatSuppressedChangedThunk;
        private static readonly UnityAOT.ObjectResultCallback gEventPartyChatViewChangedThunk = EventPartyChatViewChangedThunk;
        private static readonly UnityAOT.ObjectResultCallback gObjectGetPartyChatViewAsyncThunk = ObjectGetPartyChatViewAsyncThunk;

        public PartyChat()
        {
            PartyChatPlugin.PartyChat_RegisterForIsPartyChatActiveChanged(gEventIsPartyChatActiveChangedThunk, IntPtr.Zero);
            PartyChatPlugin.PartyChat_RegisterForIsPartyChatSuppressedChanged(gEventIsPartyChatSuppressedChangedThunk, IntPtr.Zero);
            PartyChatPlugin.PartyChat_RegisterForPartyChatViewChanged(gEventPartyChatViewChangedThunk, IntPtr.Zero);
        }

        public void Dispose()
        {
            PartyChatPlugin.PartyChat_UnRegisterForIsPartyChatActiveChanged(gEventIsPartyChatActiveChangedThunk);
            PartyChatPlugin.PartyChat_UnRegisterForIsPartyChatSuppressedChanged(gEventIsPartyChatSuppressedChangedThunk);
            PartyChatPlugin.PartyChat_UnRegisterForPartyChatViewChanged(gEventPartyChatViewChangedThunk);
        }

        public static void Create()
        {
            if (gInstance == null)
            {
                gInstance = new PartyChat();
            }
        }

        public static void Destroy()
        {
            if (gInstance != null)
            {
                gInstance.Dispose();
                gInstance = null;
            }
        }

        /// <summary>
        /// Called when a party chat state change is detected.
        /// </summary>
        public static event OnIsPartyChatActiveChangedDelegate OnIsPartyChatActiveChanged;

        /// <summary>
        /// Called when the communication manager's suppression state changes.
        /// </summary>
        public static event OnIsPartyChatSuppressedChangedDelegate OnIsPartyChatSuppressedChanged;

        /// <summary>
        /// Called when the party chat session changes.
        /// </summary>
        public static event OnPartyChatViewChangedDelegate OnPartyChatViewChanged;

        /// <summary>
        /// Checks if a party chat session is active.
        /// </summary>
        /// <returns>
        /// True if a party chat session is active.
        /// </returns>
        public static bool IsPartyChatActive()
        {
            return PartyChatPlugin.PartyChat_IsPartyChatActive();
        }

        /// <summary>
        /// Sets the communication manager's suppression state.
        /// </summary>
        public static void SetIsPartyChatSuppressed(bool val)
        {
            PartyChatPlugin.PartyChat_SetIsPartyChatSuppressed(val);
        }

        /// <summary>
        /// Gets the communication manager's suppression state.
        /// </summary>
        public static bool GetIsPartyChatSuppressed()
        {
            return PartyChatPlugin.PartyChat_GetIsPartyChatSuppressed();
        }

        public static UnityAOT.GetObjectAsyncOp<PartyChatView> GetPartyChatViewAsync(UnityAOT.GetObjectAsyncOp<PartyChatView>.GetObjectAsyncCallback callback = null)
        {
            var op = new UnityAOT.GetObjectAsyncOp<PartyChatView>(callback);
            return op.Validate(PartyChatPlugin.PartyChat_GetPartyChatViewAsync(gObjectGetPartyChatViewAsyncThunk, op.GetHandle()));
        }
    }
}
