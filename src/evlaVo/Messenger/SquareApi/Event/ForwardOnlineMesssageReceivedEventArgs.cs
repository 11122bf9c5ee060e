/*
 * Carries messages forwarded while online and typing-state updates, each copied from its wire
 * message. MessageEntry also turns a chat message back into an inbox entry.
 */
using System;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

namespace evlaVo.Messenger.SquareApi.Event
{
    public class MessageEntry
    {
        public long ChatroomId;
        public long MessageId;
        public MsgType MessageType;
        public long Sender;
        public long Receiver;
        public DateTime SentTime;
        public string ChatMessage;

        /// <summary>
        /// Builds a new inbox entry from the message ID, type, sender and sent time; the time goes
        /// through Util.Timestamp with the millisecond setting.
        /// </summary>
        internal InboxEntry ToInboxEntry()
        {
            var retObj = InboxEntry.CreateBuilder().SetMsgId(MessageId).SetMsgType(MessageType).SetSender(Sender)
                             .SetSentTime(Util.Timestamp.DateTimeToUnixTime(SentTime, Util.Timestamp.TimestampType.MiliSecond)).Build();
            return retObj;
        }
    }

    public class ForwardOnlineMesssageReceivedEventArgs : EventArgs
    {
        internal long requestId;
        public long ChatroomId;
        public ChatType ChatType;
        public ReceivedMessageEntry receivedMessageEntry;
        public bool IsActiveForward;
        public bool MarkAsRead;

        internal ForwardOnlineMesssageReceivedEventArgs(ForwardOnlineMessage msg)
        {
            // The request ID is internal and stays hidden from code outside the assembly.
            requestId = msg.RequestId;
            ChatroomId = msg.ChatroomId;
            ChatType = msg.ChatType;
            // Pairs the chatroom ID with the incoming inbox entry so the received entry knows its
            // room.
            receivedMessageEntry = new ReceivedMessageEntry(msg.ChatroomId, msg.InboxEntry);
            // MarkAsRead is never set here, so it keeps the default false.
            IsActiveForward = msg.IsActiveForward;
        }
    }

    public class TypingUpdatedEventArgs : EventArgs
    {
        internal long requestId;
        public long ChatroomId;
        public long Sender;
        public string State;
        internal int refresh;

        internal TypingUpdatedEventArgs(TypingUpdated msg)
        {
            // requestId and refresh are internal and copied for use inside the assembly only.
            requestId = msg.RequestId;
            ChatroomId = msg.ChatroomId;
            Sender = msg.Sender;
            State = msg.State;
            refresh = msg.Refresh;
        }
    }

}
