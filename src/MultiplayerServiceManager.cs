using System;
using UnityAOT;
using UnityPlugin;

namespace Multiplayer
{
	/// <summary>
	/// Provides methods that access the multiplayer service.
	/// </summary>
	public class MultiplayerServiceManager
	{
		/// <summary>
		/// Retrieves the current multiplayer session for the user.
		/// </summary>
		/// <param name="userId">ID of the user that is getting the session information.</param>
		/// <param name="sessionReference">Reference information that identifies the object, including the name of the session and service configuration ID.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static GetObjectAsyncOp<MultiplayerSession> GetCurrentSessionAsync(System.Int32 userId, ServicesMultiplayerSessionReference sessionReference, GetObjectAsyncOp<MultiplayerSession>.GetObjectAsyncCallback callback = null)
		{
			var op = new GetObjectAsyncOp<MultiplayerSession>(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_GetCurrentSessionAsync(userId, ((sessionReference == null) ? System.IntPtr.Zero : sessionReference.GetNativePtr()), gObjectGetCurrentSessionAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Gets a all sessions that match a search criteria.
		/// </summary>
		/// <param name="userId">ID of the user that is getting the session information.</param>
		/// <param name="serviceConfigurationId">Identifies the service configuration that the session creator registered this session under.</param>
		/// <param name="sessionTemplateNameFilter">Template name to filter search results to only sessions created with a particular template. If not specified or NULL, no filtering on template name is performed.</param>
		/// <param name="xboxUserIdFilter">User ID to filter search results to only sessions that a user is either active in or has reserved a spot in. If NULL, no filtering on user ID is performed.</param>
		/// <param name="keywordFilter">Keyword to filter search results to only sessions playing a matching keyword. If NULL, no filtering on keywords is performed.</param>
		/// <param name="visibilityFilter">Visibility state to filter search results to only sessions that match the visibility state. If NULL, no filtering on visibility state is performed.</param>
		/// <param name="contractVersionFilter">Contract version to filter search results to only sessions with a mtching contract version. A contract version of 0 indicates no filtering on the contract version should be performed.</param>
		/// <param name="includePrivateSessions">True if search results should include private sessions.</param>
		/// <param name="includeReservations">True if search results should include sessions with reservations for users.</param>
		/// <param name="includeInactiveSessions">True if search results should include inactive sessions.</param>
		/// <param name="maxItems">The maximum number of sessions to return.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static GetObjectAsyncOp<MultiplayerSessionStatesList> GetSessionsAsync(System.Int32 userId, System.String serviceConfigurationId, System.String sessionTemplateNameFilter, System.String xboxUserIdFilter, System.String keywordFilter, MultiplayerSessionVisibility visibilityFilter, System.UInt32 contractVersionFilter, System.Boolean includePrivateSessions, System.Boolean includeReservations, System.Boolean includeInactiveSessions, System.UInt32 maxItems, GetObjectAsyncOp<MultiplayerSessionStatesList>.GetObjectAsyncCallback callback = null)
		{
			var op = new GetObjectAsyncOp<MultiplayerSessionStatesList>(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_GetSessionsAsync(userId, serviceConfigurationId, sessionTemplateNameFilter, xboxUserIdFilter, keywordFilter, visibilityFilter, contractVersionFilter, includePrivateSessions, includeReservations, includeInactiveSessions, maxItems, gObjectGetSessionsAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Creates (or overwrites) a session and its related session details.
		/// </summary>
		/// <param name="userId">ID of the user that is creating the session.</param>
		/// <param name="multiplayerSession">Session associated with the handle that described.</param>
		/// <param name="multiplayerSessionWriteMode">Specifies the write mode, controlling existing session overwrite logic.</param>
		/// <param name="handleId">Handle ID to create or overwrite sessions for. Specify NULL to create a new handle, otherwise specify a valid handle ID returned by SetHandleAsync.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static GetObjectAsyncOp<MultiplayerSession> WriteSessionAsync(System.Int32 userId, MultiplayerSession multiplayerSession, MultiplayerSessionWriteMode multiplayerSessionWriteMode, System.String handleId, GetObjectAsyncOp<MultiplayerSession>.GetObjectAsyncCallback callback = null)
		{
			var op = new GetObjectAsyncOp<MultiplayerSession>(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_WriteSessionAsync(userId, ((multiplayerSession == null) ? System.IntPtr.Zero : multiplayerSession.GetNativePtr()), multiplayerSessionWriteMode, handleId, gObjectWriteSessionAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Clears the current activity for a user.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="serviceConfigurationId">Service configuration ID (SCID).</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static ActionAsyncOp ClearActivityAsync(System.Int32 userId, System.String serviceConfigurationId, ActionAsyncOp.ActionAsyncCallback callback)
		{
			var op = new ActionAsyncOp(callback, new ActionAsyncOp.OnCallbackException(MultiplayerLog.LogCallbackException));
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_ClearActivityAsync(userId, serviceConfigurationId, ActionAsyncOp.GenericActionThunk, op.GetHandle()));
		}
		/// <summary>
		/// Gets a list of multiplayer activities started by users that are in the calling user's social group.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="serviceConfigurationId">Service configuration ID (SCID).</param>
		/// <param name="socialGroupOwnerXboxUserId">Social group owner Xbox User ID.</param>
		/// <param name="socialGroup">Specifies the social group to retreive multiplayer activity for.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static GetObjectAsyncOp<MultiplayerActivityDetailsList> GetActivitiesForSocialGroupAsync(System.Int32 userId, System.String serviceConfigurationId, System.String socialGroupOwnerXboxUserId, SocialGroupType socialGroup, GetObjectAsyncOp<MultiplayerActivityDetailsList>.GetObjectAsyncCallback callback = null)
		{
			var op = new GetObjectAsyncOp<MultiplayerActivityDetailsList>(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_GetActivitiesForSocialGroupAsync(userId, serviceConfigurationId, socialGroupOwnerXboxUserId, socialGroup, gObjectGetActivitiesForSocialGroupAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Gets a list of multiplayer activities started by users.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="serviceConfigurationId">Service configuration ID (SCID).</param>
		/// <param name="xboxUserIds">An array of Xbox Live User IDs (XUIDs) for the users to query multiplayer activities for.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static GetObjectAsyncOp<MultiplayerActivityDetailsList> GetActivitiesForUsersAsync(System.Int32 userId, System.String serviceConfigurationId, System.String[] xboxUserIds, GetObjectAsyncOp<MultiplayerActivityDetailsList>.GetObjectAsyncCallback callback = null)
		{
			var op = new GetObjectAsyncOp<MultiplayerActivityDetailsList>(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_GetActivitiesForUsersAsync(userId, serviceConfigurationId, xboxUserIds, ((System.UInt32)((xboxUserIds != null) ? xboxUserIds.Length : 0)), gObjectGetActivitiesForUsersAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Gets the multiplayer session associated with a session handle.
		/// </summary>
		/// <param name="userId">ID of the user that is getting the session information.</param>
		/// <param name="handleId">The handle to get the session information from.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static GetObjectAsyncOp<MultiplayerSession> GetCurrentSessionByHandleAsync(System.Int32 userId, System.String handleId, GetObjectAsyncOp<MultiplayerSession>.GetObjectAsyncCallback callback = null)
		{
			var op = new GetObjectAsyncOp<MultiplayerSession>(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_GetCurrentSessionByHandleAsync(userId, handleId, gObjectGetCurrentSessionByHandleAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Gets a all sessions that match a search criteria.
		/// </summary>
		/// <param name="userId">ID of the user that is getting the session information.</param>
		/// <param name="serviceConfigurationId">Identifies the service configuration that the session creator registered this session under.</param>
		/// <param name="sessionTemplateNameFilter">Template name to filter search results to only sessions created with a particular template. If not specified or NULL, no filtering on template name is performed.</param>
		/// <param name="xboxUserIdsFilter">List of user IDs to filter search results to ONLY sessions that match ALL users. If NULL, no filtering on user ID is performed.</param>
		/// <param name="keywordFilter">Keyword to filter search results to only sessions playing a matching keyword. If NULL, no filtering on keywords is performed.</param>
		/// <param name="visibilityFilter">Visibility state to filter search results to only sessions that match the visibility state. If NULL, no filtering on visibility state is performed.</param>
		/// <param name="contractVersionFilter">Contract version to filter search results to only sessions with a mtching contract version. A contract version of 0 indicates no filtering on the contract version should be performed.</param>
		/// <param name="includePrivateSessions">True if search results should include private sessions.</param>
		/// <param name="includeReservations">True if search results should include sessions with reservations for users.</param>
		/// <param name="includeInactiveSessions">True if search results should include inactive sessions.</param>
		/// <param name="maxItems">The maximum number of sessions to return.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		[Obsolete("Call GetSessionsAsync instead")]
		public static GetObjectAsyncOp<MultiplayerSessionStatesList> GetSessionsForUsersFilterAsync(System.Int32 userId, System.String serviceConfigurationId, System.String sessionTemplateNameFilter, System.String[] xboxUserIdsFilter, System.String keywordFilter, MultiplayerSessionVisibility visibilityFilter, System.UInt32 contractVersionFilter, System.Boolean includePrivateSessions, System.Boolean includeReservations, System.Boolean includeInactiveSessions, System.UInt32 maxItems, GetObjectAsyncOp<MultiplayerSessionStatesList>.GetObjectAsyncCallback callback = null)
		{
			var op = new GetObjectAsyncOp<MultiplayerSessionStatesList>(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_GetSessionsForUsersFilterAsync(userId, serviceConfigurationId, sessionTemplateNameFilter, xboxUserIdsFilter, ((System.UInt32)((xboxUserIdsFilter != null) ? xboxUserIdsFilter.Length : 0)), keywordFilter, visibilityFilter, contractVersionFilter, includePrivateSessions, includeReservations, includeInactiveSessions, maxItems, gObjectGetSessionsForUsersFilterAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Sends invitations to a session.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="sessionReference">Reference information that identifies the object, including the name of the session and service configuration ID.</param>
		/// <param name="xboxUserIds">List of Xbox Live IDs of the people to send the invitations.</param>
		/// <param name="titleId">ID of the title provided by Microsoft Azure. Title IDs can be requested at the XDP DevCenter.</param>
		/// <param name="contextStringId">Localized string ID from Microsoft Azure (XDP DevCenter) that is shown in the UI of the suggested user's console. For example "%s invited you to join Minecraft. Press X to join".</param>
		/// <param name="activationContext">Custom activation context for this particular invitation that will be provided to the suggested user's game over WM_ACTIVATE.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static GetObjectAsyncOp<InvitationHandleIdList> SendInvitesAsync(System.Int32 userId, ServicesMultiplayerSessionReference sessionReference, System.String[] xboxUserIds, System.UInt32 titleId, System.String contextStringId, System.String activationContext, GetObjectAsyncOp<InvitationHandleIdList>.GetObjectAsyncCallback callback = null)
		{
			var op = new GetObjectAsyncOp<InvitationHandleIdList>(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_SendInvitesAsync(userId, ((sessionReference == null) ? System.IntPtr.Zero : sessionReference.GetNativePtr()), xboxUserIds, ((System.UInt32)((xboxUserIds != null) ? xboxUserIds.Length : 0)), titleId, contextStringId, activationContext, gObjectSendInvitesAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Sets the current activity for a user.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="sessionReference">Reference information that identifies the object, including the name of the session and service configuration ID.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static ActionAsyncOp SetActivityAsync(System.Int32 userId, ServicesMultiplayerSessionReference sessionReference, ActionAsyncOp.ActionAsyncCallback callback)
		{
			var op = new ActionAsyncOp(callback, new ActionAsyncOp.OnCallbackException(MultiplayerLog.LogCallbackException));
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_SetActivityAsync(userId, ((sessionReference == null) ? System.IntPtr.Zero : sessionReference.GetNativePtr()), ActionAsyncOp.GenericActionThunk, op.GetHandle()));
		}
		/// <summary>
		/// Attempts to create (or overwrite) a session and its related session details within the constraints of an (optional) etag.
		/// </summary>
		/// <param name="userId">ID of the user that is creating the session.</param>
		/// <param name="multiplayerSession">Session associated with the handle that described.</param>
		/// <param name="multiplayerSessionWriteMode">Specifies the write mode, controlling existing session overwrite logic.</param>
		/// <param name="handleId">Handle ID to create or overwrite sessions for. Specify NULL to create a new handle, otherwise specify a valid handle ID returned by SetHandleAsync.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static GetObjectAsyncOp<WriteSessionResult> TryWriteSessionAsync(System.Int32 userId, MultiplayerSession multiplayerSession, MultiplayerSessionWriteMode multiplayerSessionWriteMode, System.String handleId, GetObjectAsyncOp<WriteSessionResult>.GetObjectAsyncCallback callback = null)
		{
			var op = new GetObjectAsyncOp<WriteSessionResult>(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_TryWriteSessionAsync(userId, ((multiplayerSession == null) ? System.IntPtr.Zero : multiplayerSession.GetNativePtr()), multiplayerSessionWriteMode, handleId, gObjectTryWriteSessionAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Sends game invitations to a session.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="sessionReference">Reference information that identifies the object, including the name of the session and service configuration ID.</param>
		/// <param name="inviteDisplayTextId">Localized string ID from Microsoft Azure (XDP DevCenter) that is shown in the UI when sending invites. For example "Invite your friends to %s to join your game".</param>
		/// <param name="customActivationContext">Custom activation context for this particular invitation that will be provided to the suggested user's game over WM_ACTIVATE.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static ActionAsyncOp ShowSendGameInvitesAsync(System.Int32 userId, WindowsMultiplayerSessionReference sessionReference, System.String inviteDisplayTextId, System.String customActivationContext, ActionAsyncOp.ActionAsyncCallback callback)
		{
			var op = new ActionAsyncOp(callback, new ActionAsyncOp.OnCallbackException(MultiplayerLog.LogCallbackException));
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_ShowSendGameInvitesAsync(userId, ((sessionReference == null) ? System.IntPtr.Zero : sessionReference.GetNativePtr()), inviteDisplayTextId, customActivationContext, ActionAsyncOp.GenericActionThunk, op.GetHandle()));
		}
		/// <summary>
		/// Sets or updates information about a search handle.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="searchHandleRequest">Sets or updates information about a search handle.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static ActionAsyncOp SetSearchHandleAsync(System.Int32 userId, MultiplayerSearchHandleRequest searchHandleRequest, ActionAsyncOp.ActionAsyncCallback callback)
		{
			var op = new ActionAsyncOp(callback, new ActionAsyncOp.OnCallbackException(MultiplayerLog.LogCallbackException));
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_SetSearchHandleAsync(userId, ((searchHandleRequest == null) ? System.IntPtr.Zero : searchHandleRequest.GetNativePtr()), ActionAsyncOp.GenericActionThunk, op.GetHandle()));
		}
		/// <summary>
		/// Deletes a search handle.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="handleId">The search handle ID.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static ActionAsyncOp ClearSearchHandleAsync(System.Int32 userId, System.String handleId, ActionAsyncOp.ActionAsyncCallback callback)
		{
			var op = new ActionAsyncOp(callback, new ActionAsyncOp.OnCallbackException(MultiplayerLog.LogCallbackException));
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_ClearSearchHandleAsync(userId, handleId, ActionAsyncOp.GenericActionThunk, op.GetHandle()));
		}
		/// <summary>
		/// Gets list of matchmaking search results.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="serviceConfigurationId">Service configuration ID (SCID).</param>
		/// <param name="sessionTemplateName">Session template name.</param>
		/// <param name="orderBy">In search results, sort the sessions using the session property with this name.</param>
		/// <param name="orderAscending">In search results, sort in ascending order.</param>
		/// <param name="searchFilter">An OData syntax filter string used to search for sessions that match the search arguments as well.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static GetObjectAsyncOp<MultiplayerSearchHandleDetailsList> GetSearchHandlesAsync(System.Int32 userId, System.String serviceConfigurationId, System.String sessionTemplateName, System.String orderBy, System.Boolean orderAscending, System.String searchFilter, GetObjectAsyncOp<MultiplayerSearchHandleDetailsList>.GetObjectAsyncCallback callback = null)
		{
			var op = new GetObjectAsyncOp<MultiplayerSearchHandleDetailsList>(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_GetSearchHandlesAsync(userId, serviceConfigurationId, sessionTemplateName, orderBy, orderAscending, searchFilter, gObjectGetSearchHandlesAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Gets list of matchmaking search results.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="serviceConfigurationId">Service configuration ID (SCID).</param>
		/// <param name="sessionTemplateName">Session template name.</param>
		/// <param name="orderBy">In search results, sort the sessions using the session property with this name.</param>
		/// <param name="orderAscending">In search results, sort in ascending order.</param>
		/// <param name="searchFilter">An OData syntax filter string used to search for sessions that match the search arguments as well.</param>
		/// <param name="socialGroup">Specifies the social group to retreive multiplayer activity for.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static GetObjectAsyncOp<MultiplayerSearchHandleDetailsList> GetSearchHandlesAsync(System.Int32 userId, System.String serviceConfigurationId, System.String sessionTemplateName, System.String orderBy, System.Boolean orderAscending, System.String searchFilter, SocialGroupType socialGroup, GetObjectAsyncOp<MultiplayerSearchHandleDetailsList>.GetObjectAsyncCallback callback = null)
		{
			var op = new GetObjectAsyncOp<MultiplayerSearchHandleDetailsList>(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_GetSearchHandlesSocialGroupAsync(userId, serviceConfigurationId, sessionTemplateName, orderBy, orderAscending, searchFilter, socialGroup, gObjectGetSearchHandlesAsyncThunk, op.GetHandle()));
		}
		/// <summary>
		/// Gets a transfer handle that reassigns the target session's origin session reference to the origin session reference of the specified origin session.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="targetSessionReference">Reference information that identifies the target object that will be re-homed onto the origin, including the name of the session and service configuration ID.</param>
		/// <param name="originSessionReference">Reference information that identifies the object that the target will be re-homed to (e.g. initialize from), including the name of the session and service configuration ID.</param>
		/// <param name="callback">The function to call when the function is complete.</param>
		public static GetStringAsyncOp SetTransferHandleAsync(System.Int32 userId, ServicesMultiplayerSessionReference targetSessionReference, ServicesMultiplayerSessionReference originSessionReference, GetStringAsyncOp.GetStringAsyncCallback callback)
		{
			var op = new GetStringAsyncOp(callback);
			return op.Validate(MultiplayerServiceManagerPlugin.MultiplayerServiceManager_SetTransferHandleAsync(userId, targetSessionReference.GetNativePtr(), originSessionReference.GetNativePtr(), gObjectSetTransferHandleAsyncThunk, op.GetHandle()));
		}

		[MonoPInvokeCallback(typeof(ObjectResultCallback))]
		public static void ObjectGetCurrentSessionAsyncThunk(uint result, IntPtr lresult, IntPtr userData)
		{
			try
			{
				var thiz = GetObjectAsyncOp<MultiplayerSession>.GetMyObject(userData);
				if (thiz != null)
				{
				    thiz.Complete(result, lresult);
				    thiz.FreeHandle();
				}
			}
			catch (Exception e)
			{
				MultiplayerLog.LogCallbackException(Utils.FormatException(e));
			}
		}
		[MonoPInvokeCallback(typeof(ObjectResultCallback))]
		public static void ObjectGetSessionsAsyncThunk(uint result, IntPtr lresult, IntPtr userData)
		{
			try
			{
				var thiz = GetObjectAsyncOp<MultiplayerSessionStatesList>.GetMyObject(userData);
				if (thiz != null)
				{
				    thiz.Complete(result, lresult);
				    thiz.FreeHandle();
				}
			}
			catch (Exception e)
			{
				MultiplayerLog.LogCallbackException(Utils.FormatException(e));
			}
		}
		[MonoPInvokeCallback(typeof(ObjectResultCallback))]
		public static void ObjectWriteSessionAsyncThunk(uint result, IntPtr lresult, IntPtr userData)
		{
			try
			{
				var thiz = GetObjectAsyncOp<MultiplayerSession>.GetMyObject(userData);
				if (thiz != null)
				{
				    thiz.Complete(result, lresult);
				    thiz.FreeHandle();
				}
			}
			catch (Exception e)
			{
				MultiplayerLog.LogCallbackException(Utils.FormatException(e));
			}
		}
		[MonoPInvokeCallback(typeof(ObjectResultCallback))]
		public static void ObjectGetActivitiesForSocialGroupAsyncThunk(uint result, IntPtr lresult, IntPtr userData)
		{
			try
			{
				var thiz = GetObjectAsyncOp<MultiplayerActivityDetailsList>.GetMyObject(userData);
				if (thiz != null)
				{
				    thiz.Complete(result, lresult);
				    thiz.FreeHandle();
				}
			}
			catch (Exception e)
			{
				MultiplayerLog.LogCallbackException(Utils.FormatException(e));
			}
		}
		[MonoPInvokeCallback(typeof(ObjectResultCallback))]
		public static void ObjectGetActivitiesForUsersAsyncThunk(uint result, IntPtr lresult, IntPtr userData)
		{
			try
			{
				var thiz = GetObjectAsyncOp<MultiplayerActivityDetailsList>.GetMyObject(userData);
				if (thiz != null)
				{
				    thiz.Complete(result, lresult);
				    thiz.FreeHandle();
				}
			}
			catch (Exception e)
			{
				MultiplayerLog.LogCallbackException(Utils.FormatException(e));
			}
		}
		[MonoPInvokeCallback(typeof(ObjectResultCallback))]
		public static void ObjectGetCurrentSessionByHandleAsyncThunk(uint result, IntPtr lresult, IntPtr userData)
		{
			try
			{
				var thiz = GetObjectAsyncOp<MultiplayerSession>.GetMyObject(userData);
				if (thiz != null)
				{
				    thiz.Complete(result, lresult);
				    thiz.FreeHandle();
				}
			}
			catch (Exception e)
			{
				MultiplayerLog.LogCallbackException(Utils.FormatException(e));
			}
		}
		[MonoPInvokeCallback(typeof(ObjectResultCallback))]
		public static void ObjectGetSessionsForUsersFilterAsyncThunk(uint result, IntPtr lresult, IntPtr userData)
		{
			try
			{
				var thiz = GetObjectAsyncOp<MultiplayerSessionStatesList>.GetMyObject(userData);
				if (thiz != null)
				{
				    thiz.Complete(result, lresult);
				    thiz.FreeHandle();
				}
			}
			catch (Exception e)
			{
				MultiplayerLog.LogCallbackException(Utils.FormatException(e));
			}
		}
		[MonoPInvokeCallback(typeof(ObjectResultCallback))]
		public static void ObjectSendInvitesAsyncThunk(uint result, IntPtr lresult, IntPtr userData)
		{
			try
			{
				var thiz = GetObjectAsyncOp<InvitationHandleIdList>.GetMyObject(userData);
				if (thiz != null)
				{
				    thiz.Complete(result, lresult);
				    thiz.FreeHandle();
				}
			}
			catch (Exception e)
			{
				MultiplayerLog.LogCallbackException(Utils.FormatException(e));
			}
		}
		[MonoPInvokeCallback(typeof(ObjectResultCallback))]
		public static void ObjectTryWriteSessionAsyncThunk(uint result, IntPtr lresult, IntPtr userData)
		{
			try
			{
				var thiz = GetObjectAsyncOp<WriteSessionResult>.GetMyObject(userData);
				if (thiz != null)
				{
				    thiz.Complete(result, lresult);
				    thiz.FreeHandle();
				}
			}
			catch (Exception e)
			{
				MultiplayerLog.LogCallbackException(Utils.FormatException(e));
			}
		}
		[MonoPInvokeCallback(typeof(ObjectResultCallback))]
		public static void ObjectGetSearchHandlesAsyncThunk(uint result, IntPtr lresult, IntPtr userData)
		{
			try
			{
				var thiz = GetObjectAsyncOp<MultiplayerSearchHandleDetailsList>.GetMyObject(userData);
				if (thiz != null)
				{
				    thiz.Complete(result, lresult);
				    thiz.FreeHandle();
				}
			}
			catch (Exception e)
			{
				MultiplayerLog.LogCallbackException(Utils.FormatException(e));
			}
		}
		[MonoPInvokeCallback(typeof(GenericStringCallback))]
		public static void ObjectSetTransferHandleAsyncThunk(uint result, IntPtr lresult, IntPtr userData)
		{
			try
			{
				var thiz = GetStringAsyncOp.GetMyObject(userData);
				if (thiz != null)
				{
                    string returnValue = null;
                    if (lresult != IntPtr.Zero)
				    {
				        returnValue = System.Runtime.InteropServices.Marshal.PtrToStringUni(lresult);
				    }
				    thiz.Complete(result, returnValue);
                    MultiplayerServiceManagerPlugin.MultiplayerServiceManager_SetTransferHandleResult_ReleaseRef(lresult);
				    thiz.FreeHandle();
				}
			}
			catch (Exception e)
			{
				MultiplayerLog.LogCallbackException(Utils.FormatException(e));
			}
		}
		static ObjectResultCallback gObjectGetCurrentSessionAsyncThunk = new ObjectResultCallback(ObjectGetCurrentSessionAsyncThunk);
		static ObjectResultCallback gObjectGetSessionsAsyncThunk = new ObjectResultCallback(ObjectGetSessionsAsyncThunk);
		static ObjectResultCallback gObjectWriteSessionAsyncThunk = new ObjectResultCallback(ObjectWriteSessionAsyncThunk);
		static ObjectResultCallback gObjectGetActivitiesForSocialGroupAsyncThunk = new ObjectResultCallback(ObjectGetActivitiesForSocialGroupAsyncThunk);
		static ObjectResultCallback gObjectGetActivitiesForUsersAsyncThunk = new ObjectResultCallback(ObjectGetActivitiesForUsersAsyncThunk);
		static ObjectResultCallback gObjectGetCurrentSessionByHandleAsyncThunk = new ObjectResultCallback(ObjectGetCurrentSessionByHandleAsyncThunk);
		static ObjectResultCallback gObjectGetSessionsForUsersFilterAsyncThunk = new ObjectResultCallback(ObjectGetSessionsForUsersFilterAsyncThunk);
		static ObjectResultCallback gObjectSendInvitesAsyncThunk = new ObjectResultCallback(ObjectSendInvitesAsyncThunk);
		static ObjectResultCallback gObjectTryWriteSessionAsyncThunk = new ObjectResultCallback(ObjectTryWriteSessionAsyncThunk);
		static ObjectResultCallback gObjectGetSearchHandlesAsyncThunk = new ObjectResultCallback(ObjectGetSearchHandlesAsyncThunk);
		static GenericStringCallback gObjectSetTransferHandleAsyncThunk = new GenericStringCallback(ObjectSetTransferHandleAsyncThunk);
	}
}
