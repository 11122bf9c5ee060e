/*
 * Creates a chat channel for a user, passing the boolean flag through to the request payload.
 * Success and failure are both reported through SquareApiManager, keyed by the user id as a
 * string.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Util;
using System;

namespace Presence2
{
    internal class ChatChannelCreateRequest : ApiRequestBase<MemberLimitRequest, VIVChatChannelCreateResponseEntry>
    {
        long baseUserId;

        internal ChatChannelCreateRequest(Int64 userId, Boolean discorable)
        {
            this.Mode = RequestKind.ChatChannelCreate;
            this.Request = new MemberLimitRequest(userId, discorable);
            this.baseUserId = userId;
        }

        protected override bool HandleErrorBody(string exceptionMessage, out bool isIngoreToast)
        {
            // The error message is upper-cased with the invariant culture before it is raised
            // alongside the user id.
            SquareApiManager.Instance.RaiseCreateVChatChannelFailed(baseUserId.ToString(), exceptionMessage.ToUpperInvariant());
            isIngoreToast = true;
            return false;
        }

        protected override bool OnResult(VIVChatChannelCreateResponseEntry responseEntry)
        {
            // The event also carries Timestamp.LongValue, read at the moment the result is
            // handled.
            SquareApiManager.Instance.RaiseCreateVChatChannelDone(baseUserId.ToString(), responseEntry, Timestamp.LongValue);

            return base.OnResult(responseEntry);
        }
    }
}
