/*
 * Decodes the welcome reply: the base ReadPayload reads the raw payload bytes, then the override
 * parses them into a WelcomeReply and returns this same object.
 */
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Log;
using Google.ProtocolBuffers;
using System.IO;

namespace Presence2
{
    class WelcomeReplyItem : ResponsePacket<WelcomeReply>, IReply, IStreamSerializable
    {
        public WelcomeReplyItem() : base()
        {
            this.MessageCode = (byte)MessageKind.WelcomeReply;
        }
        protected override ResponsePacket<WelcomeReply> ReadPayload(Stream encodedStream)
        {
            base.ReadPayload(encodedStream);
            Message = WelcomeReply.ParseFrom(PayloadBytes);
            return this;
        }
    }
}
