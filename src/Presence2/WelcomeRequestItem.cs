/*
 * Builds the outgoing welcome request packet. The constructor sets the welcome-request message
 * code and fills a WelcomeRequest with the request id, user, bot user, device, chatroom and sent
 * time.
 */
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    class WelcomeRequestItem : RequestPacket<WelcomeRequest>, IRequest, IStreamSerializable
    {
        public WelcomeRequestItem(long requestId, long userId, long botUserId, long deviceId, long chatroomId, long sentTime)
            : base(requestId)
        {
            this.MessageCode = (byte)MessageKind.WelcomeRequest;
            // Every field is set unconditionally, so each argument is sent exactly as passed,
            // including zero values.
            Message = WelcomeRequest.CreateBuilder().SetRequestId(requestId)
                                                     .SetUserId(userId)
                                                     .SetBotUserId(botUserId)
                                                     .SetDeviceId(deviceId)
                                                     .SetChatroomId(chatroomId)
                                                     .SetSentTime(sentTime).BuildParsed();
        }
    }
}
