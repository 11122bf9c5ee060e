/*
 * Keeps the last synced message for each chatroom in one static persisted concurrent dictionary,
 * shared by every caller. The static Save writes an entry from a message list, the Get methods
 * read it, and the Clear methods reset it. Every Clear method logs failures instead of throwing.
 */
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.Utility.Log;
using Presence2;
using System;
using System.Linq;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
	internal class MessageSyncStore : BaseHttpInfoStore<MessageListEntry>
	{
		private static PersistanceConcurrentDictionary<long, MessageSyncEntry> _lastSyncMessageStorage = new PersistanceConcurrentDictionary<long, MessageSyncEntry>();

		internal static PersistanceConcurrentDictionary<long, MessageSyncEntry> LastSyncMessageStorage
		{
			get { return _lastSyncMessageStorage; }
		}

		internal static void Clear()
		{
			try
			{
				_lastSyncMessageStorage.Clear();
			}
			catch (Exception ex)
			{
				AppLog.Error(ex.ToString());
			}
		}

		internal static void ClearAll()
		{
			try
			{
				_lastSyncMessageStorage.ClearAll();
			}
			catch (Exception ex)
			{
				AppLog.Error(ex.ToString());
			}
		}

		internal static void ClearLastSyncMessage(long chatroomID)
		{
			try
			{
				// The ContainsKey check and the Remove are two separate calls. A failure is logged
				// only at debug level together with the chatroom id.
				if (_lastSyncMessageStorage.ContainsKey(chatroomID))
				{
					_lastSyncMessageStorage.Remove(chatroomID);
				}
			}
			catch (Exception ex)
			{
                AppLog.Debug(StringResources.ReadPrefixedString(53196), chatroomID, ex.ToString());
			}
		}

		internal static MessageSyncEntry GetLastSyncMessage(long chatroomID)
		{
			MessageSyncEntry chatroomLastSyncMessage;
			// A chatroom with no entry yields null.
			_lastSyncMessageStorage.TryGetValue(chatroomID, out chatroomLastSyncMessage);

			return chatroomLastSyncMessage;
		}

		internal static long GetLastSyncMessageTimestamp(long chatroomID)
		{
			MessageSyncEntry chatroomLastSyncMessage;
			// Returns 0 when the chatroom has no entry.
			long lastSyncMessageTimestamp = 0;
			if (_lastSyncMessageStorage.TryGetValue(chatroomID, out chatroomLastSyncMessage))
			{
				lastSyncMessageTimestamp = chatroomLastSyncMessage.LastSyncMessageTimestamp;
			}

			return lastSyncMessageTimestamp;
		}

		internal override void Save(MessageListEntry resultEntry)
		{
			if (resultEntry == null)
				return;

			if (resultEntry.Messages == null)
				return;
		}

		internal static void Save(long chatroomID, MessageListEntry resultEntry)
		{
			if (resultEntry == null || resultEntry.Messages == null)
			{
				// A null result still writes a placeholder entry with zero id, sender and
				// timestamp, empty content and HasMore false, so later lookups return that entry
				// and a 0 timestamp.
				_lastSyncMessageStorage[chatroomID] = new MessageSyncEntry(chatroomID, 0, string.Empty, 0, 0, false);
				return;
			}

			var messages = resultEntry.Messages.Where(delegate(MessageListEntry.InternalMessage m)
			{
				// Only message types 0, 1, 4, 7 and 9 count, sorted ascending by timestamp.
				return m.MessageType == 0 || m.MessageType == 1 || m.MessageType == 4 || m.MessageType == 9 || m.MessageType == 7;
			}).OrderBy(m => m.Timestamp);

			// When nothing matches, the existing entry for the chatroom is left as it was.
			if (messages.Count() == 0)
				return;

			// After the ascending sort, FirstOrDefault picks the earliest timestamp: timestamps
			// 300, 100 and 200 select the message at 100.
			MessageListEntry.InternalMessage lastMessage = messages.FirstOrDefault();

			_lastSyncMessageStorage[chatroomID] = new MessageSyncEntry(chatroomID, lastMessage.Id, lastMessage.Content, lastMessage.SenderId, lastMessage.Timestamp, resultEntry.HasMore);
		}
	}

}
