/*
 * Keeps the last read-ack timestamp for each chat room in a static concurrent map. The map is
 * filled from either an AllowChatReply or a ChatRoomDetailEntry, and every reply passed to Save is
 * forwarded to ReadAckDispatcher.
 */
namespace evlaVo.Messenger.SquareApi.InfoStore
{
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using Google.ProtocolBuffers;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using evlaVo.Messenger.SquareApi.Util;
    using Presence2;
    
    internal class AllowChatStore : BaseTcpInfoStore<AllowChatReply>
    {
        private static readonly IDictionary<long, long> _lastReadAckTimestampStorage = new ConcurrentDictionary<long, long>();

        static internal long GetLastTimestamp(long chatroomID)
        {
            // An unknown room returns 0, because TryGetValue sets the out value to 0 when the key
            // is missing.
            long timestamp = 0;
            _lastReadAckTimestampStorage.TryGetValue(chatroomID, out timestamp);
            return timestamp;
        }
        
        static internal void Save(object reply)
        {
            // The match is on the exact type, so subclasses fall through. Null or other types skip
            // the map but still reach EnqueueMessage. Each save overwrites, so the last one wins
            // even if its timestamp is older.
            if (reply != null && reply.GetType() != null && reply.GetType() == typeof(AllowChatReply))
            {
                AllowChatReply tcpReply = reply as AllowChatReply;
                _lastReadAckTimestampStorage[tcpReply.ChatroomId] = tcpReply.LastReadAckTimestamp;
            }
            else if (reply != null && reply.GetType() != null && reply.GetType() == typeof(ChatRoomDetailEntry))
            {
                ChatRoomDetailEntry httpReply = reply as ChatRoomDetailEntry;
                _lastReadAckTimestampStorage[httpReply.chatroomid] = httpReply.lastreadacktimestamp;
            }

            ReadAckDispatcher.EnqueueMessage(reply);
        }
    }
}
