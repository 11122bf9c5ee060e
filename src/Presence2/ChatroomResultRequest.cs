/*
 * Posts a chatroom result query and forwards one link from the reply through SquareApiManager. The
 * reply's result field is compared with two resource strings: the first picks the host link with
 * isHost true, the second picks the signup link with isHost false, and any other value raises no
 * event.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using System;

namespace Presence2
{
    internal class ChatroomResultRequest : ApiRequestBase<NamedPostRequest, ChatroomResultEntry>
    {
        internal ChatroomResultRequest(String uri, String type)
        {
            this.Mode = RequestKind.CHATROOM_RESULT;
            this.Request = new NamedPostRequest(uri, type);
        }

        protected override bool OnResult(ChatroomResultEntry result)
        {
            bool isHost = result.result == StringResources.ReadPrefixedString(35157);
            AppLog.Info(StringResources.ReadPrefixedString(35164), result.chatroomId, result.result, isHost ? result.hostLink : result.signupLink);

            if (result.result == StringResources.ReadPrefixedString(35157))
            {
                SingletonLazy<SquareApiManager>.Instance.RaiseRequestAc(result.hostLink, isHost);
            }
            else if (result.result == StringResources.ReadPrefixedString(35310))
            {
                SingletonLazy<SquareApiManager>.Instance.RaiseRequestAc(result.signupLink, isHost);
            }

            // Returns true even when no event was raised.
            return true;
        }
    }
}
