/*
 * Reads the reply to channel authentication: ResponsePacket reads the frame, then the payload is
 * decrypted with the channel-auth key and parsed into ChannelAuthReply.
 */
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using System.IO;

namespace Presence2
{
    internal class ChannelAuthReplyPacket : ResponsePacket<ChannelAuthReply>, IReply, IStreamSerializable
    {
        public ChannelAuthReplyPacket()
        {
            this.MessageCode = (byte)MessageKind.ChannelAuthReply;
        }

        protected override ResponsePacket<ChannelAuthReply> ReadPayload(Stream input)
        {
            base.ReadPayload(input);
            this.Message = ChannelAuthReply.ParseFrom(PayloadBytes);
            return this;
        }

        /// <summary>
        /// Replaces the general encryption key that the base class uses for decryption.
        /// </summary>
        protected override byte[] DecryptPayload(byte[] rawBytes)
        {
            return SecureFrameworkInterop.DecryptWithChannelAuthKey(rawBytes);
        }
    }
}
