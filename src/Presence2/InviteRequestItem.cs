/*
 * Builds the outgoing invite request packet. The constructor sets the invite-request message code
 * and fills an InviteRequest with the request id, chatroom id, inviting members and
 * msgBeforeInviteCode. It picks one of three builder chains: one with bot user ids, one with a
 * vChatChannelId, or one with neither.
 */
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Log;
using System.Collections.Generic;
using System.Linq;

namespace Presence2
{
    class InviteRequestItem : RequestPacket<InviteRequest>, IRequest, IStreamSerializable
    {
        public InviteRequestItem(long requestId, long chatroomId, IEnumerable<long> invitingMembers, IEnumerable<long> botUserIds, int msgBeforeInviteCode, string vChatChannelId)
            : base(requestId)
        {
            this.MessageCode = (byte)MessageKind.InviteRequest;

            if (botUserIds != null)
            {
                // A non-null but empty bot list falls through to the branches below. When any bot
                // ids are present, vChatChannelId is ignored.
                if (botUserIds.Count() > 0)
                {
                    Message = InviteRequest.CreateBuilder().SetRequestId(requestId)
                                                             .SetChatroomId(chatroomId)
                                                             .AddRangeInvitingMembers(invitingMembers)
                                                             .AddRangeBotUserIds(botUserIds)
                                                             .SetMsgBeforeInviteCode(msgBeforeInviteCode)
                                                             .Build();

                    // The early return keeps the bot-based message from being overwritten by the
                    // branches below.
                    return;
                }
            }

            // Null and empty channel ids both leave the channel field unset instead of sending it.
            if (string.IsNullOrEmpty(vChatChannelId))
            {
                Message = InviteRequest.CreateBuilder().SetRequestId(requestId)
                                                         .SetChatroomId(chatroomId)
                                                         .AddRangeInvitingMembers(invitingMembers)
                                                         .SetMsgBeforeInviteCode(msgBeforeInviteCode)
                                                         .Build();
            }
            else
            {
                Message = InviteRequest.CreateBuilder().SetRequestId(requestId)
                                                         .SetChatroomId(chatroomId)
                                                         .AddRangeInvitingMembers(invitingMembers)
                                                         .SetMsgBeforeInviteCode(msgBeforeInviteCode)
                                                         .SetVchatChannelId(vChatChannelId)
                                                         .Build();
            }
        }
    }
}
