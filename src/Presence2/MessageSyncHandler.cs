/*
 * Fetches one chat room's messages with a GET request and stores the result. Both constructors
 * record the room id and build a MessageFetchParams; the DateTime overload first converts the time
 * to a millisecond Unix value. When the response arrives, OnResult passes the whole entry to
 * MessageSyncStore. If the entry is not null, it copies the messages, orders them by timestamp and
 * saves each one through SaveMessage, which builds an InboxEntry and hands it to ChatMessageStore
 * together with the message's reaction counts. OnResult returns true on every path that completes.
 */
using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Log;
using static Presence2.MessageListEntry;

namespace Presence2
{
    

    internal class MessageSyncHandler : ApiRequestBase<MessageFetchParams, MessageListEntry>
    {
        /// <summary>
        /// Messages in the response carry no room field, so SaveMessage takes the room id from here
        /// for every entry.
        /// </summary>
        private long _chatRoomID;
        internal MessageSyncHandler(long p001_chatRoomID, System.DateTime p002_lastMessageTime, int p003_messageCount)
        {
            Mode = RequestKind.Get;
            // The conversion uses milliseconds, so callers of the long overload must pass a
            // timestamp in the same unit. A value of 0 leaves the timestamp out of the query.
            long lastMessageTimestamp = Timestamp.DateTimeToUnixTime(p002_lastMessageTime, Timestamp.TimestampType.MiliSecond);
            this._chatRoomID = p001_chatRoomID;
            Request = new MessageFetchParams(p001_chatRoomID, lastMessageTimestamp, p003_messageCount);
        }

        internal MessageSyncHandler(long p001_chatRoomID, long p002_lastMessageTimestamp, int p003_messageCount)
        {
            Mode = RequestKind.Get;
            this._chatRoomID = p001_chatRoomID;
            Request = new MessageFetchParams(p001_chatRoomID, p002_lastMessageTimestamp, p003_messageCount);
        }

        protected override bool OnResult(MessageListEntry p001_chatMessageListEntry)
        {
            // This call comes before the null check, so MessageSyncStore also receives null
            // results.
            MessageSyncStore.Save(_chatRoomID, p001_chatMessageListEntry);

            if (p001_chatMessageListEntry == null)
            {
                AppLog.Debug(StringResources.ReadPrefixedString(52186));
                return true;
            }

            // An empty list is only logged, and the loop below then saves nothing. A null Messages
            // would throw at Count().
            if (p001_chatMessageListEntry.Messages.Count() == 0)
            {
                AppLog.Debug(StringResources.ReadPrefixedString(52305));
            }

            List<InternalMessage> messageList = new List<InternalMessage>();
            messageList.AddRange(p001_chatMessageListEntry.Messages);
            // OrderBy is stable, so messages with equal timestamps keep their response order. For
            // example, timestamps 30, 10 and 20 are saved as 10, 20, 30.
            IOrderedEnumerable<InternalMessage> sortedMessages = messageList.OrderBy(message => message.Timestamp);

            foreach (InternalMessage message in sortedMessages)
            {
                SaveMessage(message);
            }
            return true;
        }

        void SaveMessage(InternalMessage p001_InternalMessage)
        {
            AppLog.Debug(StringResources.ReadPrefixedString(52449), _chatRoomID, p001_InternalMessage.Id, (MsgType)p001_InternalMessage.MessageType, p001_InternalMessage.Content);

            InboxEntry inboxEntry;

            // A null or empty MsgKey stays 0. Any other text must be a decimal long, or long.Parse
            // throws: "123" gives 123.
            long msgKeyLong = 0;

            if(!string.IsNullOrEmpty(p001_InternalMessage.MsgKey))
            {
                msgKeyLong = long.Parse(p001_InternalMessage.MsgKey);
            }
            // The two builders differ only in CpaasMsgType, which is set only when the string is
            // non-empty. In that case the string is parsed as an int and cast, so "2" becomes
            // (CpaasMsgType)2, and non-numeric text throws.
            if (string.IsNullOrEmpty(p001_InternalMessage.CpaasMessageType))
            {
                inboxEntry = InboxEntry.CreateBuilder()
                            .SetChatroomId(_chatRoomID)
                            .SetMsgId(p001_InternalMessage.Id)
                            .SetMsgType((MsgType)p001_InternalMessage.MessageType)
                            .SetChatMsg(p001_InternalMessage.Content)
                            .SetSender(p001_InternalMessage.SenderId)
                            .SetSentTime(p001_InternalMessage.Timestamp)
                            .SetMsgKey(msgKeyLong)
                            .Build();
            } else {
                inboxEntry = InboxEntry.CreateBuilder()
                            .SetChatroomId(_chatRoomID)
                            .SetMsgId(p001_InternalMessage.Id)
                            .SetMsgType((MsgType)p001_InternalMessage.MessageType)
                            .SetChatMsg(p001_InternalMessage.Content)
                            .SetSender(p001_InternalMessage.SenderId)
                            .SetSentTime(p001_InternalMessage.Timestamp)
                            .SetCpaasMsgType((CpaasMsgType)int.Parse(p001_InternalMessage.CpaasMessageType))
                            .SetMsgKey(msgKeyLong)
                            .Build();
            }
            // The reaction counts travel beside the entry, because InboxEntry has no field set for
            // them here.
            ChatMessageStore.SaveReceivedMessage(_chatRoomID, inboxEntry, p001_InternalMessage.ReactionCounts);
        }
    }
}
