/*
 * Sends a typing indicator, which gets no reply. TrySend sends the packet and then runs OnSent at
 * once. OnSent removes the request from AckSender by its Id, so no reply is waited for.
 */
using Google.ProtocolBuffers;
using evlaVo.Messenger.SquareApi.Enumeration;
using System;

using evlaVo.Messenger.Utility.Log;

using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

namespace Presence2
{
    class TypingNotifyTask : TcpRequestBase<IsTypingPacket, PlaceholderReplyPacket>
    {
        internal TypingNotifyTask(long chatroomId, string chatterUri, IsTypingContentType type, int typingPrimaryChattype)
            : base()
        {
            this.Request = new IsTypingPacket(this.Id, chatroomId, chatterUri, type, typingPrimaryChattype);
        }

        /// <summary>
        /// Always sends at normal priority, whatever value the caller passes for highPriority.
        /// </summary>
        public override Boolean TrySend(bool highPriority = false)
        {
            var bSent = base.TrySend(false);
            OnSent();
            return true;
        }

        public override void OnSent()
        {
            IQueuedRequest request = AckSender.RemoveRequest(Id);
        }

        /// <summary>
        /// IsTyping has no reply, so there is nothing to read.
        /// </summary>
        public override void SetPayload(IMessageLite payload)
        {
        }
    }
}
