/*
 * Extends the base message record with a sender, a reserved time and an acknowledgement flag for
 * incoming messages. An entry is built either from an InboxEntry, which also copies the message
 * key when present, or from loose values, and ToInboxEntry turns a stored entry back into an
 * InboxEntry.
 */
using System.ComponentModel;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class ReceivedMessageEntry : BaseMessageEntry
    {
        private long _sender;
        [PersistanceProperty("Sender")]
        public long Sender
        {
            get
            {
                return _sender;
            }
            set
            {
                if (_sender != value)
                {
                    _sender = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sender"));
                }
            }
        }

        private bool _acked;
        private long _reservedTime;
        [PersistanceProperty("ReservedTime")]
        public long ReservedTime
        {
            get
            {
                return _reservedTime;
            }

            set
            {
                if (_reservedTime != value)
                {
                    _reservedTime = value; OnPropertyChanged(new PropertyChangedEventArgs("ReservedTime"));
                }
            }
        }

        [PersistanceProperty("Acked", typeof(BooleanPersistanceSerializer))]
        public bool Acked
        {
            get
            {
                return _acked;
            }
            set
            {
                if (_acked != value)
                {
                    _acked = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Acked"));
                }
            }
        }

        /// <summary>
        /// Both constructors pass true as the success argument to the base, so Success starts true
        /// for every received entry.
        /// </summary>
        internal ReceivedMessageEntry(long chatroomID, InboxEntry inboxEntry)
            : base(chatroomID, inboxEntry, true)
        {
            // Acked already defaults to false, so this assignment raises no PropertyChanged.
            Acked = false;
            Sender = inboxEntry.Sender;
            ReservedTime = inboxEntry.ReservedTime;

            // Without HasMsgKey the entry keeps MsgKey at 0.
            if (inboxEntry.HasMsgKey)
            {
                MsgKey = inboxEntry.MsgKey;
            }
        }

        internal ReceivedMessageEntry(long chatroomId, long messageId, MsgType msgType, string content, long sentTime, bool success)
            : base(chatroomId, messageId, msgType, content, sentTime, true)
        {
        }

        /// <summary>
        /// Only the chatroom, message id, type, content, sender, sent time and key are carried
        /// over; media fields, mentions, reactions, ReservedTime and Acked are not. Content is
        /// passed as stored, so for text entries built from an inbox it is the unzipped text, not
        /// the original ChatMsg.
        /// </summary>
        internal InboxEntry ToInboxEntry()
        {
            InboxEntry entry = new InboxEntry.Builder()
                             .SetChatroomId(this.ChatroomId)
                             .SetMsgId(this.MessageId)
                             .SetMsgType(this.MessageType)
                             .SetChatMsg(this.Content)
                             .SetSender(this.Sender)
                             .SetSentTime(this.SentTime)
                             .SetMsgKey(this.MsgKey)
                             .Build();

            return entry;
        }
    }
}
