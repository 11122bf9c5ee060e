/*
 * Wraps an InviteReply as a response packet whose constructor only sets the invite-reply message
 * code; reading is inherited unchanged.
 */
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Log;
using Google.ProtocolBuffers;

namespace Presence2
{
    class InviteReplyItem : ResponsePacket<InviteReply>, IReply, IStreamSerializable    
    {
        public InviteReplyItem() : base()
        {
            this.MessageCode = (byte)MessageKind.InviteReply;
        }
    }
}
