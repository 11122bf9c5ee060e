/*
 * Defines one request class per server call. Each constructor sets a RequestKind and a payload,
 * and overrides of OnResult and HandleErrorBody report the outcome. Most of them report to the
 * shared SquareApiManager singleton through its Raise methods, passing the id or key captured at
 * construction so a listener can match the event to its request. Some classes swallow error bodies
 * silently. RemoteAuthRequest raises no event; it keeps its outcome in AuthResult and
 * AuthResultMessage for reading after the call.
 */
namespace Presence2
{
    using System;
    using System.Linq;
    using System.Net;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;
    using ChatAuthResponseEntry = Presence2.PlaceholderJsonEntry;
    using ChatRoomResponseEntry = Presence2.PlaceholderJsonEntry;

    /// <summary>
    /// Sends the remote state and treats a plain HTTP 200 as success without reading a response
    /// body.
    /// </summary>
    internal class RemoteAuthRequest : ApiRequestBase<RemoteStateMessage, evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry>
    {
        private evlaVo.Messenger.SquareApi.Enumeration.SquareRemoteState remoteState;
        private evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode authResult;
        private string authResultMessage;

        /// <summary>
        /// AuthResult starts as SUCCESS with an empty message, and within this class only
        /// HandleErrorBody changes them, so a run that never reaches an error body keeps these
        /// values.
        /// </summary>
        internal RemoteAuthRequest(evlaVo.Messenger.SquareApi.Enumeration.SquareRemoteState state)
        {
            this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.SUCCESS;
            this.AuthResultMessage = string.Empty;
            this.remoteState = state;
            this.Mode = RequestKind.RemoteAuth;
            this.Request = new RemoteStateMessage(state);
        }

        /// <summary>
        /// HandleErrorBody replaces a raw error body with the first entry it contains, so order
        /// matters when one entry is a substring of another. The eleventh entry is also compared on
        /// its own to detect the not-registered-device case.
        /// </summary>
        private static string[] knownErrorMessages
            = new string[]
          {
        StringResources.ReadPrefixedString(27896),
        StringResources.ReadPrefixedString(27917),
        StringResources.ReadPrefixedString(27938),
        StringResources.ReadPrefixedString(27959),
        StringResources.ReadPrefixedString(27980),
        StringResources.ReadPrefixedString(28001),
        StringResources.ReadPrefixedString(28022),
        StringResources.ReadPrefixedString(28043),
        StringResources.ReadPrefixedString(28064),
        StringResources.ReadPrefixedString(28085),
        StringResources.ReadPrefixedString(27875),
        StringResources.ReadPrefixedString(28106),
        StringResources.ReadPrefixedString(28127)
          };

        public evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode AuthResult
        {
            get
            {
                return authResult;
            }

            private set
            {
                authResult = value;
            }
        }

        public string AuthResultMessage
        {
            get
            {
                return authResultMessage;
            }

            set
            {
                authResultMessage = value;
            }
        }

        /// <summary>
        /// A null entry is logged as a warning and reported as failure. Any non-null entry succeeds
        /// without being inspected, since ExecuteRequest only ever builds an empty BaseJsonEntry.
        /// </summary>
        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry entry)
        {
            if (entry == null)
            {
                evlaVo.Messenger.Utility.Log.AppLog.Warn(StringResources.ReadPrefixedString(27699));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces the base send-and-parse step: only the HTTP status is used and no body is
        /// deserialized.
        /// </summary>
        protected override evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry ExecuteRequest(System.Net.HttpWebRequest request)
        {
            evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry result = null;

            var cancelSource = evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.CancelSource;
            // When the manager's cancellation token is already set, nothing is sent and null is
            // returned.
            if (evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.CancelSource.IsCancellationRequested == true)
            {
                return null;
            }

            // HttpWebRequest.GetResponse throws WebException for protocol error statuses, so those
            // leave this method before the try block and never set StatusCode here.
            System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
            try
            {
                // The status is stored on the instance before logging, so it is available to later
                // handling even if logging fails.
                this.StatusCode = response.StatusCode;
                LogResponse(this.StatusCode, request.Method, this.Request.FullUrl);

                // Only exactly 200 yields an entry. A 204, for example, leaves result null, and
                // that null arrives as failure if it reaches OnResult.
                if (this.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    result = new evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry();
                }
            }
            finally
            {
                // Disposing in finally releases the connection even when logging or entry creation
                // throws.
                if (response != null)
                {
                    ((System.IDisposable)response).Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Pre-sets UNKNOWN_ERROR and the raw body, then lets the base handler try first. If the
        /// base handles the body, its result is returned with these pre-set values kept. Otherwise
        /// the error is marked handled, reported as false, and the message is normalised.
        /// </summary>
        protected override bool HandleErrorBody(string errorBody, out bool isHandled)
        {
            AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.UNKNOWN_ERROR;
            // Coalescing to empty keeps the Contains and Equals calls below from running on null.
            AuthResultMessage = errorBody ?? string.Empty;

            var result = base.HandleErrorBody(errorBody, out isHandled);
            if (isHandled == true)
            {
                return result;
            }

            result = false;
            isHandled = true;

            evlaVo.Messenger.Utility.Log.AppLog.Warn(StringResources.ReadPrefixedString(27776) + errorBody);

            // Matching is case-insensitive and the first hit wins. For example, a body that
            // contains a known entry's text in lower case becomes exactly that entry. With no hit,
            // the raw body stays.
            foreach (var match in knownErrorMessages)
            {
                if (this.AuthResultMessage.Contains(match, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.AuthResultMessage = match;
                    break;
                }
            }

            // This is the only case that changes AuthResult from UNKNOWN_ERROR. It also matches
            // when the raw body, unchanged by the loop, equals this entry ignoring case.
            if (AuthResultMessage.Equals(StringResources.ReadPrefixedString(27875), StringComparison.InvariantCultureIgnoreCase))
            {
                AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.PRESENCE_NOT_REGISTERED_DEVICE;
            }

            return result;
        }
    }

    /// <summary>
    /// The key passed at construction is echoed back in the completion event so the waiter can pair
    /// the command list with its request.
    /// </summary>
    internal class ChatbotCommandListRequest : ApiRequestBase<IdPayload, evlaVo.Messenger.SquareApi.HttpResponseEntry.ChatbotCommandListResponseEntry>
    {
        private string requestKey = string.Empty;

        internal ChatbotCommandListRequest(string key, long id)
        {
            this.Mode = RequestKind.ChatbotCommandList;
            requestKey = key;
            this.Request = new IdPayload(id);
        }

        /// <summary>
        /// A null entry raises no event but still reports success.
        /// </summary>
        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.ChatbotCommandListResponseEntry entry)
        {
            if (entry != null)
            {
                evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseGetBotCommandListDone(this.requestKey, entry.ChatbotCommandList);
            }

            return true;
        }

        /// <summary>
        /// On an error body the same completion event fires with a null list before base handling,
        /// so the waiter gets a completion on both paths.
        /// </summary>
        protected override bool HandleErrorBody(string errorBody, out bool isHandled)
        {
            evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseGetBotCommandListDone(this.requestKey, null);
            return base.HandleErrorBody(errorBody, out isHandled);
        }
    }

    /// <summary>
    /// Forwards a non-null drawer menu entry to the manager; success or failure is left to the base
    /// OnResult.
    /// </summary>
    internal class DrawerMenuRequest : ApiRequestBase<IdRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.SiGetPADrawerMenuResponseEntry>
    {
        internal DrawerMenuRequest(long id)
        {
            this.Mode = RequestKind.DrawerMenu;
            this.Request = new IdRequest(id);
        }

        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.SiGetPADrawerMenuResponseEntry entry)
        {
            if (entry != null)
            {
                evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseGetPADrawerMenu(entry);
            }

            return base.OnResult(entry);
        }
    }

    /// <summary>
    /// Has no error-body override, so server errors go to the base handler and raise no policy
    /// event here.
    /// </summary>
    internal class SlackServicePolicyRequest : ApiRequestBase<LanguageRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.SiGetSlackServicePolicyResponseEntry>
    {
        private string requestKey;

        internal SlackServicePolicyRequest(string key)
        {
            this.Mode = RequestKind.SlackServicePolicy;
            this.Request = new LanguageRequest();

            requestKey = key;
        }

        /// <summary>
        /// Success requires a non-null entry. A null entry returns false with no event.
        /// </summary>
        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.SiGetSlackServicePolicyResponseEntry entry)
        {
            if (entry != null)
            {
                evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseSlackServicePolicyDone(this.requestKey, entry);
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Adds no handling of its own, so result and error processing come entirely from
    /// ApiRequestBase.
    /// </summary>
    internal class ToggleRequest : ApiRequestBase<DisclaimerStatusRequest2, evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry>
    {
        internal ToggleRequest(bool enabled)
        {
            this.Mode = RequestKind.Toggle;
            this.Request = new DisclaimerStatusRequest2(enabled);
        }
    }

    internal class ChatAuthRequest2 : ApiRequestBase<ChatRoomCreateRequest, ChatAuthResponseEntry>
    {
        private long chatId;

        internal ChatAuthRequest2(long id, string detail)
        {
            this.Mode = RequestKind.ChatAuth;

            // AC auth
            var slackServiceInfoStr = evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.HasACAuth ? StringResources.ReadPrefixedString(8226) : StringResources.ReadPrefixedString(7248);

            // The second payload argument is one of two resource strings, chosen by
            // PolicyStore.HasACAuth when the request is built, so a later policy change does not
            // alter an existing request.
            this.Request = new ChatRoomCreateRequest(id, slackServiceInfoStr, detail);

            this.chatId = id;
        }

        /// <summary>
        /// Logs, then raises a failed create/join event carrying the upper-cased body (for example
        /// "abc" becomes "ABC"). It marks the error handled, so the base handler is never
        /// consulted.
        /// </summary>
        protected override bool HandleErrorBody(string errorBody, out bool isHandled)
        {
            evlaVo.Messenger.Utility.Log.AppLog.VChatInfo(StringResources.ReadPrefixedString(28148) + errorBody);

            evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseVChatAcCreateJoinDone(this.chatId, false, errorBody.ToUpperInvariant());

            isHandled = true;
            return false;
        }

        /// <summary>
        /// Success is raised with an empty message regardless of entry contents.
        /// </summary>
        protected override bool OnResult(ChatAuthResponseEntry entry)
        {
            evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseVChatAcCreateJoinDone(this.chatId, true, "");

            return true;
        }
    }

    /// <summary>
    /// Reports both outcomes through RaiseVChatSttStatusChangeDone, with a true or false flag and
    /// the stored chat id.
    /// </summary>
    internal class ChatSessionRequest : ApiRequestBase<NotificationSettingRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry>
    {
        private long chatId;

        internal ChatSessionRequest(long id, string targetId, bool enabled)
        {
            this.Mode = RequestKind.ChatSession;

            this.chatId = id;

            this.Request = new NotificationSettingRequest(id, targetId, enabled);
        }

        /// <summary>
        /// Every error body is consumed here and reported as a false status change.
        /// </summary>
        protected override bool HandleErrorBody(string errorBody, out bool isHandled)
        {
            evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseVChatSttStatusChangeDone(false, this.chatId);

            isHandled = true;
            return false;
        }

        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry entry)
        {
            evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseVChatSttStatusChangeDone(true, this.chatId);

            return base.OnResult(entry);
        }
    }

    /// <summary>
    /// Uses RequestKind.ChatSession, the same kind as ChatSessionRequest, so anything keyed on Mode
    /// treats the two alike even though the payloads differ.
    /// </summary>
    internal class ChatMessageRequest2 : ApiRequestBase<ChatRoomJoinRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry>
    {
        private long chatId;

        internal ChatMessageRequest2(long id, string targetId, string detail)
        {
            this.Mode = RequestKind.ChatSession;
            this.Request = new ChatRoomJoinRequest(id, targetId, detail);
            this.chatId = id;
        }

        /// <summary>
        /// Mirrors ChatAuthRequest2 but reports through the secondary create/join event, passing an
        /// upper-cased error body.
        /// </summary>
        protected override bool HandleErrorBody(string errorBody, out bool isHandled)
        {
            evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseVChatAcCreateJoinDoneSecondary(chatId, false, errorBody.ToUpperInvariant());

            isHandled = true;
            return false;
        }

        /// <summary>
        /// Raises secondary success with an empty message, then defers the return value to the
        /// base.
        /// </summary>
        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry entry)
        {
            evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseVChatAcCreateJoinDoneSecondary(chatId, true, "");

            return base.OnResult(entry);
        }
    }

    /// <summary>
    /// Only sets the mode and payload; result handling comes from StoreBackedRequest, typed with
    /// ACCodeListStore as its store.
    /// </summary>
    internal class AcPhoneCodeListRequest : StoreBackedRequest<SessionStartRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatAcPhoneCodeListResponseEntry, evlaVo.Messenger.SquareApi.InfoStore.ACCodeListStore>
    {
        internal AcPhoneCodeListRequest()
        {
            this.Mode = RequestKind.AcPhoneCodeList;
            this.Request = new SessionStartRequest();
        }
    }

    /// <summary>
    /// Keeps the chat id and target only so the failure event can identify the call.
    /// </summary>
    internal class ChatRoomRequest : ApiRequestBase<ContactRequest2, ChatRoomResponseEntry>
    {
        private long chatId;
        private string targetId = string.Empty;

        internal ChatRoomRequest(long id, string target)
        {
            this.Mode = RequestKind.ChatRoom;
            this.Request = new ContactRequest2(id, target);

            this.chatId = id;
            this.targetId = target;
        }

        /// <summary>
        /// Logs, then raises RaiseEndFailed with both identifiers and the upper-cased body, and
        /// marks the error handled.
        /// </summary>
        protected override bool HandleErrorBody(string errorBody, out bool isHandled)
        {
            evlaVo.Messenger.Utility.Log.AppLog.VChatInfo(StringResources.ReadPrefixedString(28217) + errorBody);

            evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseEndFailed(this.chatId, this.targetId, errorBody.ToUpperInvariant());

            isHandled = true;
            return false;
        }

        /// <summary>
        /// Success raises no event.
        /// </summary>
        protected override bool OnResult(ChatRoomResponseEntry entry)
        {
            return true;
        }
    }

    /// <summary>
    /// The payload carries only the target id; the chat id is kept locally for the completion
    /// event.
    /// </summary>
    internal class ChatReserveCancelRequest : ApiRequestBase<DeviceRegisterRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatReserveCancelResponseEntry>
    {
        private long chatId;

        internal ChatReserveCancelRequest(long id, string targetId)
        {
            this.Mode = RequestKind.ReserveCancel;
            this.chatId = id;
            this.Request = new DeviceRegisterRequest(targetId);
        }

        /// <summary>
        /// Error bodies are consumed silently: marked handled, reported false, and no event is
        /// raised.
        /// </summary>
        protected override bool HandleErrorBody(string errorBody, out bool isHandled)
        {
            isHandled = true;
            return false;
        }

        /// <summary>
        /// The entry is forwarded even when null, so listeners must accept null; the base then
        /// decides the return value.
        /// </summary>
        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatReserveCancelResponseEntry entry)
        {
            evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseVChatReserveCancelDone(this.chatId, entry);
            return base.OnResult(entry);
        }
    }

    /// <summary>
    /// Lists reservation statuses, raising an event only on the success path.
    /// </summary>
    internal class ChatReserveStatusListRequest : ApiRequestBase<PingRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatReserveStatusListResponseEntry>
    {
        internal ChatReserveStatusListRequest(long id)
        {
            this.Mode = RequestKind.ReserveStatusList;
            this.Request = new PingRequest(id);
        }

        /// <summary>
        /// Error bodies are consumed without raising an event.
        /// </summary>
        protected override bool HandleErrorBody(string errorBody, out bool isHandled)
        {
            isHandled = true;
            return false;
        }

        /// <summary>
        /// Forwards the entry, possibly null, before the base decides the result.
        /// </summary>
        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatReserveStatusListResponseEntry entry)
        {
            evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseGetVChatReserveStatusListDone(entry);
            return base.OnResult(entry);
        }
    }

    /// <summary>
    /// Queries one reservation status by target id; the success path mirrors
    /// ChatReserveStatusListRequest.
    /// </summary>
    internal class ChatReserveStatusRequest : ApiRequestBase<TokenRefreshRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatReserveStatusResponseEntry>
    {
        internal ChatReserveStatusRequest(string targetId)
        {
            this.Mode = RequestKind.ReserveStatus;
            this.Request = new TokenRefreshRequest(targetId);
        }

        /// <summary>
        /// Error bodies are consumed without raising an event.
        /// </summary>
        protected override bool HandleErrorBody(string errorBody, out bool isHandled)
        {
            isHandled = true;
            return false;
        }

        /// <summary>
        /// Forwards the entry, possibly null, before the base decides the result.
        /// </summary>
        protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.VIVChatReserveStatusResponseEntry entry)
        {
            evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.RaiseGetVChatReserveStatusDone(entry);
            return base.OnResult(entry);
        }
    }
}
