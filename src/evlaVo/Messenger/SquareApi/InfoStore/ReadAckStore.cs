/*
 * Records a get-all read-ack reply. It keeps the reply's last read-ack timestamp, and for each
 * chatroom the latest watermark entry, in a concurrent dictionary keyed by chatroom ID.
 * ReadAckEntry is the plain holder for one chatroom's message ID and time.
 */
using System.Collections.Concurrent;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Log;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
	public class ReadAckStore : BaseTcpInfoStore<GetAllReadAckReply>
	{
		internal static long LastReadAckTimestamp;
		static ConcurrentDictionary<long, ReadAckEntry> _readAckDict = new ConcurrentDictionary<long, ReadAckEntry>();

		internal static void Save(GetAllReadAckReply reply)
		{
			LastReadAckTimestamp = reply.LastReadAckTimestamp;

			foreach(WaterMarkEntry myReadAckEntry in reply.MyReadAckEntriesList)
			{
				AppLog.Debug("chatroomid:{0},timestamp:{1},createdTime:{2}", myReadAckEntry.ChatroomId, myReadAckEntry.MsgId, myReadAckEntry.Timestamp);
				ReadAckEntry entry = new ReadAckEntry(myReadAckEntry.ChatroomId, myReadAckEntry.MsgId, myReadAckEntry.Timestamp);
				// Indexer assignment overwrites, so when the reply lists a chatroom twice the
				// later entry wins.
				_readAckDict[entry.chatroomId] = entry;
			}
		}
	}

	class ReadAckEntry
	{
		internal long chatroomId;
		internal long messageId;
		internal long messageSentTime;

		internal ReadAckEntry(long chatroomId , long messageId, long messageSentTime)
		{
			this.chatroomId = chatroomId;
			this.messageId = messageId;
			this.messageSentTime = messageSentTime;
		}
	}
}
