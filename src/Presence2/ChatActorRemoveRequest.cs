/*
 * Builds a chat-actor removal request from the caller's user id, session key, actor type, client
 * id, reason and buddy-deletion flag. On a result it forwards the response to SquareApiManager
 * with the user id stored at construction, then defers to the base result handling.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Log;
using System;

namespace Presence2
{
    internal class ChatActorRemoveRequest : ApiRequestBase<ActorChatRequest, VIVChatActorRemoveResponseEntry>
    {
        /// <summary>
        /// OnResult reads this to tag the raised removal event with the requesting user.
        /// </summary>
        long baseMyUserId;

        internal ChatActorRemoveRequest(Int64 myUserId, String sessionKey, ActorType actorType, String clientId, string reason, int delBuddyFlag)
        {
            this.Mode = RequestKind.ChatActorRemove;
            this.Request =
                new ActorChatRequest(myUserId, sessionKey, actorType, clientId, reason, delBuddyFlag);
            this.baseMyUserId = myUserId;
        }

        protected override bool HandleErrorBody(string exceptionMessage, out bool isIngoreToast)
        {
            AppLog.VChatInfo("판교어 로그해주세요. "+exceptionMessage);
            isIngoreToast = true;
            return false;
        }

        protected override bool OnResult(VIVChatActorRemoveResponseEntry responseEntry)
        {
            SquareApiManager.Instance.RaiseActorRemoveDone(baseMyUserId, responseEntry);
            return base.OnResult(responseEntry);
        }
    }
}
