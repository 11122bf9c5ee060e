/*
 * Sends a leave-channel request carrying only the user id and leaves the reply to the base
 * handling.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System;

namespace Presence2
{
    internal class ChatDisconnectRequest : ApiRequestBase<SimpleIdRequest, BaseJsonEntry>
    {
        internal ChatDisconnectRequest(Int64 myUserId)
        {
            this.Mode = RequestKind.LeaveChannel;
            this.Request = new SimpleIdRequest(myUserId);
        }
    }
}
