/*
 * Places a chat call either to a set of user ids with client ids or to a set of integer call
 * numbers. Both constructors use the VChatCall mode and store the caller's user id. OnResult
 * raises the call-done event with that id and the response before base handling, and errors return
 * false with isIngoreToast set.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System;
using System.Collections.Generic;

namespace Presence2
{
    internal class ChatCallRequest : ApiRequestBase<SelectionRequest, VIVChatCallResponseEntry>
    {
        long baseMyUserId;

        internal ChatCallRequest(Int64 userId, String sessionKey, IEnumerable<Int64> searchUserId, IEnumerable<String> clientId)
        {
            this.Mode = RequestKind.VChatCall;
            this.Request = new SelectionRequest(userId, sessionKey, searchUserId, clientId);
            this.baseMyUserId = userId;
        }

        internal ChatCallRequest(Int64 userId, String sessionKey, IEnumerable<int> callMsisdn)
        {
            this.Mode = RequestKind.VChatCall;
            this.Request = new SelectionRequest(userId, sessionKey, callMsisdn);
            this.baseMyUserId = userId;
        }

        protected override bool HandleErrorBody(string exceptionMessage, out bool isIngoreToast)
        {
            isIngoreToast = true;
            return false;
        }

        protected override bool OnResult(VIVChatCallResponseEntry responseEntry)
        {
            SquareApiManager.Instance.RaiseCallDone(baseMyUserId, responseEntry);

            return base.OnResult(responseEntry);
        }
    }
}
