/*
 * Looks up a user's current chat channel and exposes its id through ChannelId after a non-null
 * response.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System;

namespace Presence2
{
    internal class ChatChannelStatusRequest : ApiRequestBase<IdOnlyRequest, VIVChatChannelStatusResponseEntry>
    {
        long baseUserId;
        /// <summary>
        /// Null until OnResult runs with a non-null entry; a null entry leaves it unchanged and
        /// returns false.
        /// </summary>
        public string ChannelId { get; private set; }

        internal ChatChannelStatusRequest(Int64 userId)
        {
            this.Mode = RequestKind.ChatChannelStatus;
            this.Request = new IdOnlyRequest(userId);
            this.baseUserId = userId;
        }

        protected override bool OnResult(VIVChatChannelStatusResponseEntry responseEntry)
        {
            if (responseEntry == null)
            {
                return false;
            }

            ChannelId = responseEntry.ChannelId;

            return true;
        }
    }
}
