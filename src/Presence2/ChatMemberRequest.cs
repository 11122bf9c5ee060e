/*
 * Builds a join-channel request from a user id and session key, optionally with a remote flag or a
 * name. All three constructors share the JoinChannel mode and differ only in which NamedRequest
 * constructor they call.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System;

namespace Presence2
{
    internal class ChatMemberRequest : ApiRequestBase<NamedRequest, BaseJsonEntry>
    {
        internal ChatMemberRequest(Int64 userId, String sessionKey)
        {
            this.Mode = RequestKind.JoinChannel;
            this.Request = new NamedRequest(userId, sessionKey);
        }

        internal ChatMemberRequest(Int64 userId, String sessionKey, Boolean isRemoteFlash)
        {
            this.Mode = RequestKind.JoinChannel;
            this.Request = new NamedRequest(userId, sessionKey, isRemoteFlash);
        }

        internal ChatMemberRequest(Int64 userId, String sessionKey, String name)
        {
            this.Mode = RequestKind.JoinChannel;
            this.Request = new NamedRequest(userId, sessionKey, name);
        }
    }
}
