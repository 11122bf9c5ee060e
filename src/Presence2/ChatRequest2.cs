namespace Presence2
{
    using System.Collections.Generic;
    using System.Linq;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using Google.ProtocolBuffers;

    /// <summary>
    /// Sends one chat message (Chat 10/11). On the reply the message is saved as sent, or as
    /// failed, and the room reports the outcome with the event of its kind.
    /// </summary>
    internal class ChatRequest2 : TcpRequestBase<ChatRequestPacket, ChatReplyPacket>
    {
        private long chatroomId;
        private string msg;
        private MessageType msgType;
        private string additionalTxt = string.Empty;

        internal ChatRequest2(long chatroomId, string msg, long msgId, long botUserId, MessageType msgType, List<long> mentionList, string additionalTxt)
            : this(chatroomId, msg, msgId, botUserId, 0L, msgType, mentionList)
        {
            this.additionalTxt = additionalTxt;
        }

        /// <summary>
        /// A nonzero reservedTime sends the message at that time; msgId -1 asks for a new id.
        /// </summary>
        internal ChatRequest2(long chatroomId, string msg, long msgId, long botUserId, long reservedTime, MessageType msgType, List<long> mentionList)
        {
            Request = new ChatRequestPacket(Id, chatroomId, ToMsgType(msgType), msg, msgId, botUserId, reservedTime, mentionList);
            Reply = new ChatReplyPacket();
            this.chatroomId = chatroomId;
            this.msg = msg;
            this.msgType = msgType;
        }

        public override void SetPayload(IMessageLite payload)
        {
            Reply.Message = (ChatReply)payload;
            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
        }

        public override void OnSent()
        {
            ChatReply reply = Reply.Message;
            bool success = ResultCode == TcpResultCode.SUCCESS;
            ChatMessageStore.SaveSentMessage(Request.Message, reply, success);

            Session session = ChatroomStore.FindSession(chatroomId);
            if (session == null)
            {
                return;
            }

            ProcessedMessageEntry processed = reply.ProcessedMessageEntriesList.FirstOrDefault();
            long sentTime = processed != null ? processed.SentTime : 0L;
            int code = reply.Result.Code;
            string text = reply.Result.Msg;
            long messageId = Request.MessageId;
            // The event follows the room kind, as for the reserve failures in ChatMessageStore.
            if (session.ChatroomType == ChatType.SINGLE || session.ChatroomType == ChatType.BROADCAST_SINGLE)
            {
                session.FireSendImMessageDone(success, msg, messageId, msgType, code, text, sentTime, additionalTxt);
            }
            else if (session.ChatroomType == ChatType.MONOLOGUE)
            {
                session.FireMonologueSendMessageDone(success, msg, messageId, msgType, code, text, sentTime, additionalTxt);
            }
            else
            {
                session.FireConferenceSendMessageDone(msg, messageId, msgType, success, code, text, sentTime, additionalTxt);
            }
        }

        /// <summary>
        /// Kinds without a wire type of their own (plain, reserved, emoticon and multipart text)
        /// go as TEXT.
        /// </summary>
        private static MsgType ToMsgType(MessageType type)
        {
            switch (type)
            {
                case MessageType.Html: return MsgType.TEXT_AS_RICH;
                case MessageType.Rtf: return MsgType.RTF;
                case MessageType.Media: return MsgType.MEDIA;
                case MessageType.NCustom: return MsgType.NCUSTOM;
                case MessageType.App: return MsgType.APP;
                case MessageType.AdaptiveCard: return MsgType.ADAPTIVE_CARD;
                default: return MsgType.TEXT;
            }
        }
    }
}
