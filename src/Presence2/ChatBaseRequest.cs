/*
 * Sends a bare user-id and session-key payload under the ChatActorUpdateStatus mode, with no error
 * or result handling of its own.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System;

namespace Presence2
{
    internal class ChatBaseRequest : ApiRequestBase<ChatPayloadWithOwner, BaseJsonEntry>
    {
        internal ChatBaseRequest(Int64 userId, String sessionKey)
        {
            this.Mode = RequestKind.ChatActorUpdateStatus;
            this.Request = new ChatPayloadWithOwner(userId, sessionKey);
        }

    }
}
