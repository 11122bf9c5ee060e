/*
 * Switches the user to a given chat channel and forwards the user id as a string, the forced flag
 * and the response to SquareApiManager's join-done event.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System;

namespace Presence2
{
    internal class ChatChannelSwitchRequest : ApiRequestBase<VChatStatusRequest, VIVChatChannelSwitchResponseEntry>
    {
        long baseMyUserId;
        string baseChannelId = string.Empty;
        bool baseIsForced;

        internal ChatChannelSwitchRequest(Int64 myUserId, String channelId, Boolean discorable, bool isForced = false)
        {
            this.Mode = RequestKind.ChatChannelSwitch;
            this.Request = new VChatStatusRequest(myUserId, channelId, discorable);
            this.baseMyUserId = myUserId;
            this.baseChannelId = channelId;
            this.baseIsForced = isForced;
        }

        protected override bool OnResult(VIVChatChannelSwitchResponseEntry responseEntry)
        {
            SquareApiManager.Instance.RaiseJoinVChatActorDone(baseMyUserId.ToString(), baseIsForced, responseEntry);

            // Returns true for every result, null included, and does not call base.OnResult.
            return true;
        }
    }
}
