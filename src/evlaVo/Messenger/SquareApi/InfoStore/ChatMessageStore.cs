/*
 * Keeps the app-wide, persisted record of chat messages the user sent and received, keyed by
 * message id, plus two side maps for read acks and recalls that arrive before the message they
 * refer to. Incoming inbox entries enter through SaveReceivedMessage; the user's own messages are
 * routed to the sent-message save path, which is also fed by request/reply pairs. Read acks flow
 * through SetSentMessageReadAcked, which marks every eligible sent message up to a timestamp or,
 * for the user's own ack, hands off to SetReceivedMessageReadAcked. When a message is saved first,
 * the matching pending ack or recall is taken out of its side map and applied. Text messages
 * containing a URL start a background OpenGraph fetch whose title and description are stored back
 * on the entry before the session is notified. All state is static and shared, and separate lock
 * objects serialize saves, bulk scans and access to the pending maps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.StringRegex;
using evlaVo.Messenger.Utility.Log;
using Message = evlaVo.Messenger.SquareApi.Entity.Message;
using evlaVo.Messenger.SquareApi.Thumbnail;
using evlaVo.Messenger.SquareApi.Persistance.ChangedInterface;
using evlaVo.Messenger.Utility.OpenGraph;
using InternalMessage = Presence2.MessageListEntry.InternalMessage;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    /// <summary>
    /// Every member shown is static, so all callers share one set of stores regardless of how many
    /// instances of the base store exist.
    /// </summary>
    public class ChatMessageStore : BaseTcpInfoStore<ChatReply>
    {
        #region private member
        /// <summary>
        /// member
        /// </summary>
        private static bool _needMessageSync = false;

        /// <summary>
        /// Sent messages keyed by message id. Entries are mutated in place and written out through
        /// their own PersistProperties calls; soft-deleted entries stay here with Deleted set.
        /// </summary>
        private static PersistanceConcurrentDictionary<long, SentMessageEntry> _sentMessageStorage
            = new PersistanceConcurrentDictionary<long, SentMessageEntry>();
        /// <summary>
        /// Received messages keyed by message id, with the same in-place mutation and persistence
        /// pattern as the sent store.
        /// </summary>
        private static PersistanceConcurrentDictionary<long, ReceivedMessageEntry> _receivedMessageStorage
            = new PersistanceConcurrentDictionary<long, ReceivedMessageEntry>();
        /// <summary>
        /// Message id mapped to user ids whose read ack arrived before that message was stored.
        /// Save paths remove the entry and apply it. An empty list is also used as a plain marker
        /// that the user's own read ack came first.
        /// </summary>
        static IDictionary<long, List<long>> _prematureAckStorage = new ConcurrentDictionary<long, List<long>>();
        /// <summary>
        /// The map is concurrent but the lists inside it are not, so every check-then-add and
        /// take-and-remove on this map runs under this lock.
        /// </summary>
        private static readonly object _prematureAckLock = new object();
        /// <summary>
        /// Message ids recalled before the message itself was stored; the value repeats the key, so
        /// the map is used only as a set.
        /// </summary>
        static IDictionary<long, long> _prematureRecallStorage = new ConcurrentDictionary<long, long>();
        private static readonly object _prematureRecallLock = new object();
        /// <summary>
        /// Serializes creation and replacement of received entries and the room-wide Acked scans
        /// over the received store.
        /// </summary>
        private static readonly object _saveReceivedMessageLock = new object();
        /// <summary>
        /// Serializes creation of sent entries and the room-wide scans that read or remove sent
        /// entries.
        /// </summary>
        private static readonly object _saveSentMessageLock = new object();
        #endregion private member

        #region public Property

        /// <summary>
        /// public Property
        /// </summary>
        [PersistanceProperty("NeedMessageSync")]
        public static bool NeedMessageSync
        {
            get { return _needMessageSync; }
            set
            {
                // Raising the event only on a real change keeps listeners from persisting the same
                // value again.
                if (_needMessageSync != value)
                {
                    _needMessageSync = value;
                    // The listener gets the table name and the PropertyInfo found by reflection,
                    // so the string passed to GetProperty has to match the property name or
                    // PropertyInfo will be null.
                    TableStaticPropertyChangedEventArgs arg = new TableStaticPropertyChangedEventArgs()
                    {
                        TableName = "ChatMessageStore",
                        PropertyInfo = typeof(ChatMessageStore).GetProperty("NeedMessageSync")
                    };
                    OnTableStaticPropertyChanged(arg);
                }
            }
        }

        internal static PersistanceConcurrentDictionary<long, SentMessageEntry> SentMessageStorage
        {
            get { return _sentMessageStorage; }
        }

        internal static PersistanceConcurrentDictionary<long, ReceivedMessageEntry> ReceivedMessageStorage
        {
            get { return _receivedMessageStorage; }
        }
        #endregion public Property

        #region public function
        /// <summary>
        /// Resets the sync flag and empties the sent, received and pending-ack maps; any exception
        /// is logged and swallowed so the caller continues.
        /// </summary>
        internal static void Clear()
        {
            try
            {
                _needMessageSync = false;

                _sentMessageStorage.Clear();
                _receivedMessageStorage.Clear();
                _prematureAckStorage.Clear();
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Soft delete: the sent store is checked first, so an id present in both stores only
        /// updates the sent entry. The entry stays in memory with Deleted set, is persisted,
        /// updated in the message database and its thumbnail removed; an unknown id does nothing.
        /// </summary>
        internal static void DeleteMessage(long messageId)
        {
            if (_sentMessageStorage.ContainsKey(messageId))
            {
                _sentMessageStorage[messageId].Deleted = true;
                _sentMessageStorage[messageId].PersistProperties();
                MessageDb.Instance.UpdateDeleteMessage(_sentMessageStorage[messageId]);
                ThumbnailManager.DeleteMessageThumbnail(_sentMessageStorage[messageId].ChatroomId, messageId);
            }
            else if (_receivedMessageStorage.ContainsKey(messageId))
            {
                _receivedMessageStorage[messageId].Deleted = true;
                _receivedMessageStorage[messageId].PersistProperties();
                MessageDb.Instance.UpdateDeleteMessage(_receivedMessageStorage[messageId]);
                ThumbnailManager.DeleteMessageThumbnail(_receivedMessageStorage[messageId].ChatroomId, messageId);
            }
        }

        /// <summary>
        /// The chatroom check means a message id that exists under a different room is left
        /// unchanged.
        /// </summary>
        internal static void SetSentMessageDeleted(long chatroomID, long messageId, bool deleted)
        {
            SentMessageEntry entry;
            if (_sentMessageStorage.TryGetValue(messageId, out entry) && entry.ChatroomId == chatroomID)
            {
                SetDeleted(entry, deleted);
            }
        }

        /// <summary>
        /// Same as the sent variant but against the received store; a room mismatch or unknown id
        /// is a no-op.
        /// </summary>
        internal static void SetReceivedMessageDeleted(long chatroomID, long messageId, bool deleted)
        {
            ReceivedMessageEntry entry;
            if (_receivedMessageStorage.TryGetValue(messageId, out entry) && entry.ChatroomId == chatroomID)
            {
                SetDeleted(entry, deleted);
            }
        }

        /// <summary>
        /// Shared by both SetXxxMessageDeleted methods. The database is updated for both directions
        /// of the flag, but the thumbnail is removed only when deleting, so restoring does not
        /// bring a thumbnail back.
        /// </summary>
        private static void SetDeleted(BaseMessageEntry entry, bool deleted)
        {
            entry.Deleted = deleted;
            entry.PersistProperties();
            MessageDb.Instance.UpdateDeleteMessage(entry);
            if (deleted)
            {
                ThumbnailManager.DeleteMessageThumbnail(entry.ChatroomId, entry.MessageId);
            }
        }

        /// <summary>
        /// Only the user's own messages can be restored, and nothing is written unless the entry is
        /// currently marked Deleted.
        /// </summary>
        internal static void RestoreMyMessage(long messageId)
        {
            if (_sentMessageStorage.ContainsKey(messageId))
            {
                if (_sentMessageStorage[messageId].Deleted)
                {
                    _sentMessageStorage[messageId].Deleted = false;
                    _sentMessageStorage[messageId].PersistProperties();
                    MessageDb.Instance.UpdateDeleteMessage(_sentMessageStorage[messageId]);
                }
            }
        }

        /// <summary>
        /// Removes every sent and received entry of the room from the stores rather than flagging
        /// them. Matching ids are collected first so the removal loop does not run while Values is
        /// being enumerated. The two locks are taken one after the other, never nested, and the
        /// room's important messages and sync marker are cleared afterwards.
        /// </summary>
        internal static void DeleteChatroomMessageFromDB(long chatroomID)
        {
            lock (_saveSentMessageLock)
            {
                List<long> deleteSentMessages = new List<long>();

                foreach (SentMessageEntry entry in _sentMessageStorage.Values)
                {
                    if (entry.ChatroomId == chatroomID)
                    {
                        deleteSentMessages.Add(entry.MessageId);
                    }
                }
                foreach (var targetId in deleteSentMessages)
                {
                    var tem = _sentMessageStorage.Remove(targetId);
                }
            }

            lock (_saveReceivedMessageLock)
            {
                List<long> deleteReceivedMessages = new List<long>();

                foreach (ReceivedMessageEntry entry in _receivedMessageStorage.Values)
                {
                    if (entry.ChatroomId == chatroomID)
                    {
                        deleteReceivedMessages.Add(entry.MessageId);
                    }
                }
                foreach (var targetId in deleteReceivedMessages)
                {
                    var tem = _receivedMessageStorage.Remove(targetId);
                }
            }

            ImportantMessageStore.DeleteChatroomImportantMessageFromDB(chatroomID);
            MessageSyncStore.ClearLastSyncMessage(chatroomID);
        }

        /// <summary>
        /// Example: a TEXT message already in the received store returns true; a TEXT message
        /// stored only as a reserved sent message returns false unless the room is SECURE. For a
        /// SECURE room the result is always true, whatever the type.
        /// </summary>
        internal static bool CanIgnoreMessage(long messageId, MsgType msgType, ChatType chatType)
        {
            bool canIgnore = false;
            if ((msgType == MsgType.NOTI
                  || msgType == MsgType.VCHAT || msgType == MsgType.TEXT
                  || msgType == MsgType.MEDIA || msgType == MsgType.RTF)
                && IsMessageSavedExceptReserved(messageId))
            {
                canIgnore = true;
            }
            else if (chatType == ChatType.SECURE)
            {
                canIgnore = true;
            }
            else
            {
                canIgnore = false;
            }

            return canIgnore;
        }

        /// <summary>
        /// Any received entry counts, deleted or not. A sent entry counts only when ReservedTime is
        /// 0, so a scheduled message that has not gone out yet is treated as not saved.
        /// </summary>
        internal static bool IsMessageSavedExceptReserved(long messageId)
        {
            bool result = false;
            if (_receivedMessageStorage.ContainsKey(messageId))
            {
                result = true;
            }
            else if (_sentMessageStorage.ContainsKey(messageId))
            {
                if (_sentMessageStorage[messageId].ReservedTime == 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Both stores are checked and the received result is assigned last, so when an id is in
        /// both, the received entry's flag decides; an unknown id reports false.
        /// </summary>
        internal static bool IsMessageDeleted(long messageId)
        {
            bool result = false;

            if (_sentMessageStorage.ContainsKey(messageId))
            {
                result = _sentMessageStorage[messageId].Deleted;
            }

            if (_receivedMessageStorage.ContainsKey(messageId))
            {
                result = _receivedMessageStorage[messageId].Deleted;
            }

            return result;
        }

        /// <summary>
        /// Returns a list of zero or one item: the newest received message of the room that is
        /// neither deleted nor recalled. NOTI messages are skipped unless includeNotiMsg is set.
        /// The whole matching set is sorted by SentTime to pick one.
        /// </summary>
        internal static IEnumerable<Message> GetLastReceivedMessage(long chatroomID, bool includeNotiMsg = false)
        {
            if (!includeNotiMsg)
            {
                List<Message> notiMsg = (from m in _receivedMessageStorage.Values
                                         where m.ChatroomId == chatroomID && !m.Deleted && !m.Recalled && m.MessageType != MsgType.NOTI
                                         orderby m.SentTime descending
                                         select new Message()
                                         {
                                             // The select sits after orderby and Take(1) stops
                                             // after one element, so this contact lookup runs only
                                             // for the message that is returned.
                                             Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                                             Content = m.Content,
                                             Type = m.MessageType,
                                             MediaType = m.MediaType,
                                             Url = m.URL,
                                             FileName = m.FileName,
                                             Size = m.Size,
                                             SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                             Recalled = m.Recalled,
                                             Direction = m.Sender == RegistrationInfoStore.SelfUserID ? MessageDirection.Out : MessageDirection.In,
                                             MessageId = m.MessageId,
                                             AckedUsers = new List<IContact>(),
                                             Acked = m.Acked,
                                             CpaasType = m.CPaasMessageType
                                         }).Take(1).ToList();

                return notiMsg;
            }
            // The same query without the NOTI filter, so notices and WELCOME messages can be
            // returned as the last message.
            List<Message> msg = (from m in ReceivedMessageStorage.Values
                                 where m.ChatroomId == chatroomID && !m.Deleted && !m.Recalled
                                 orderby m.SentTime descending
                                 select new Message()
                                 {
                                     Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                                     Content = m.Content,
                                     Type = m.MessageType,
                                     MediaType = m.MediaType,
                                     Url = m.URL,
                                     FileName = m.FileName,
                                     Size = m.Size,
                                     SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                     Recalled = m.Recalled,
                                     Direction = m.Sender == RegistrationInfoStore.SelfUserID ? MessageDirection.Out : MessageDirection.In,
                                     MessageId = m.MessageId,
                                     AckedUsers = new List<IContact>(),
                                     Acked = m.Acked,
                                     CpaasType = m.CPaasMessageType
                                 }).Take(1).ToList();
            return msg;
        }

        /// <summary>
        /// Newest non-deleted, non-recalled WELCOME message of the room, as a list of zero or one
        /// item; unlike the other queries it leaves CpaasType unset.
        /// </summary>
        internal static IEnumerable<Message> GetLastWelcomeMessage(long chatroomID)
        {
            var welcomeMessage = (from m in ReceivedMessageStorage.Values
                                  where m.ChatroomId == chatroomID && !m.Deleted && !m.Recalled && m.MessageType == MsgType.WELCOME
                                  orderby m.SentTime descending
                                  select new Message()
                                  {
                                      Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                                      Content = m.Content,
                                      Type = m.MessageType,
                                      MediaType = m.MediaType,
                                      Url = m.URL,
                                      FileName = m.FileName,
                                      Size = m.Size,
                                      SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                      Recalled = m.Recalled,
                                      Direction = m.Sender == RegistrationInfoStore.SelfUserID ? MessageDirection.Out : MessageDirection.In,
                                      MessageId = m.MessageId,
                                      AckedUsers = new List<IContact>(),
                                      Acked = m.Acked
                                  }).Take(1).ToList();
            return welcomeMessage;
        }

        /// <summary>
        /// Newest sent message of the room that is not deleted, not recalled, not a NOTI and not
        /// scheduled (ReservedTime 0). Sender is always the self contact, AckedUsers is resolved to
        /// contacts, and Acked is always false for sent messages.
        /// </summary>
        internal static IEnumerable<Message> GetLastSentMessage(long chatroomID)
        {
            List<Message> msg = (from m in SentMessageStorage.Values
                                where m.ChatroomId == chatroomID && !m.Deleted && !m.Recalled && m.ReservedTime == 0 && m.MessageType != MsgType.NOTI
                                orderby m.SentTime descending
                                select new Message()
                                {
                                    Sender = GroupAndContactStore._selfContact,
                                    Content = m.Content,
                                    Type = m.MessageType,
                                    MediaType = m.MediaType,
                                    Url = m.URL,
                                    FileName = m.FileName,
                                    Size = m.Size,
                                    SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                    Recalled = m.Recalled,
                                    Direction = MessageDirection.Out,
                                    MessageId = m.MessageId,
                                    AckedUsers = m.AckedUsers.Select(u => GroupAndContactStore.GetContact(u, "", true)).ToList<IContact>(),
                                    Acked = false,
                                    MsgKey = m.MsgKey
                                  }).Take(1).ToList();
            return msg;
        }
        /// <summary>
        /// The scheduled counterpart of GetLastSentMessage: only entries with a nonzero
        /// ReservedTime, with ReserveTime copied so callers can show when the message will go out.
        /// </summary>
        internal static IEnumerable<Message> GetLastSentReserveMessage(long chatroomID)
        {
            List<Message> msg = (from m in SentMessageStorage.Values
                                where m.ChatroomId == chatroomID && !m.Deleted && !m.Recalled && m.ReservedTime != 0 && m.MessageType != MsgType.NOTI
                                orderby m.SentTime descending
                                select new Message()
                                {
                                    Sender = GroupAndContactStore._selfContact,
                                    Content = m.Content,
                                    Type = m.MessageType,
                                    MediaType = m.MediaType,
                                    Url = m.URL,
                                    FileName = m.FileName,
                                    Size = m.Size,
                                    SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                    ReserveTime = m.ReservedTime,
                                    Recalled = m.Recalled,
                                    Direction = MessageDirection.Out,
                                    MessageId = m.MessageId,
                                    AckedUsers = m.AckedUsers.Select(u => GroupAndContactStore.GetContact(u, "", true)).ToList<IContact>(),
                                    Acked = false,
                                    MsgKey = m.MsgKey
                            }).Take(1).ToList();
            return msg;
        }
        /// <summary>
        /// Both helper calls run as soon as the query is built and yield at most one item each, so
        /// the result has zero to two messages, newest first. Example: a received message at 10:00
        /// and a sent one at 10:05 put the sent message first.
        /// </summary>
        internal static IEnumerable<Message> GetLastMessage(long chatroomID, bool includeNotiMsg = false)
        {
            var msg = from message in (from m in GetLastReceivedMessage(chatroomID, includeNotiMsg)
                                       select m).Concat(from m in GetLastSentMessage(chatroomID)
                                                        select m)
                      orderby message.SentTime descending
                      select message;
            return msg;
        }

        /// <summary>
        /// A soft-deleted entry is reported as missing; every null result is logged with the id.
        /// </summary>
        internal static SentMessageEntry GetSentMessage(long messageId)
        {
            SentMessageEntry msg = null;

            if ( _sentMessageStorage.TryGetValue(messageId, out msg ))
            {
                if( msg.Deleted)
                {
                    msg = null;
                }
            }

            if( msg == null )
            {
                AppLog.Info("NULL Message : {0}", messageId);
            }
            return msg;
        }

        /// <summary>
        /// long.Parse throws on a key that is not numeric. With a nonzero id that is found, the
        /// entry must also match the key and not be deleted or null is returned, with no fallback
        /// scan. With id 0 or an id not found, a snapshot is scanned for the first entry with that
        /// key, and that scan does not look at Deleted.
        /// </summary>
        internal static SentMessageEntry GetSentMessage(string messageKey, long messageId = 0)
        {
            SentMessageEntry msg = null;
            long msgKey = long.Parse(messageKey);

            if( messageId != 0 && _sentMessageStorage.TryGetValue(messageId, out msg))
            {
                if( msg.Deleted == false && msg.MsgKey == msgKey)
                {
                    //msg message is exsits.
                }
                else
                {
                    msg = null;
                }
            }
            else
            {
                // ToList takes a snapshot of the pairs so the scan sees a fixed set while other
                // threads add entries.
                msg = (from item
                       in _sentMessageStorage.ToList()
                       where item.Value.MsgKey == msgKey
                       select item.Value).FirstOrDefault();
            }

            if (msg == null)
            {
                AppLog.Info("NULL Message : {0}", messageId);
            }
            return msg;
        }

        /// <summary>
        /// Static event with a null sender; the NeedMessageSync setter raises it so the flag can be
        /// persisted.
        /// </summary>
        public static event EventHandler<TableStaticPropertyChangedEventArgs> TableStaticPropertyChanged;
        public static void OnTableStaticPropertyChanged(TableStaticPropertyChangedEventArgs e)
        {
            if (TableStaticPropertyChanged != null)
            {
                TableStaticPropertyChanged(null, e);
            }
        }

        /// <summary>
        /// For each message the server processed, the matching request parameters are found by
        /// MsgId; First throws if the reply holds an id the request lacks. VCHAT and ADAPTIVE_CARD
        /// are skipped. The server's SentTime and MsgKey are combined with the request's type, text
        /// and ReservedTime into an InboxEntry, and the inbox overload does the storing.
        /// </summary>
        internal static void SaveSentMessage(ChatRequest request, ChatReply reply, bool isSuccess)
        {
            foreach (var m in reply.ProcessedMessageEntriesList)
            {
                var p = request.ChatMessageParamsList.First(p0 => p0.MsgId == m.MsgId);
                if (p != null)
                {
                    if( p.MsgType == MsgType.VCHAT)
                    {
                        continue;
                    }

                    if (p.MsgType == MsgType.ADAPTIVE_CARD)
                    {
                        continue;
                    }
                    else if(p.MsgType == MsgType.RTF )
                    {
                        // RTF text is rebuilt as the command prefix followed by the unzipped
                        // original body before it is stored; every other type keeps ChatMsg
                        // exactly as sent.
                        string chatMessage = RegexHelper.GetMsgCommand(p.ChatMsg) + ZipHelper.UnZipText(RegexHelper.GetOriginalMsg(p.ChatMsg));
                        var inboxEntry = InboxEntry.CreateBuilder()
                                .SetChatroomId(reply.ChatroomId)
                                .SetMsgId(m.MsgId)
                                .SetMsgType(p.MsgType)
                                .SetChatMsg(chatMessage)
                                .SetSender(RegistrationInfoStore.SelfUserID)
                                .SetSentTime(m.SentTime)
                                .SetReservedTime(p.ReservedTime)
                                .SetMsgKey(m.MsgKey)
                                .Build();
                        SaveSentMessage(reply.ChatroomId, inboxEntry, isSuccess);
                    }
                    else
                    {
                        var inboxEntry = InboxEntry.CreateBuilder()
                                .SetChatroomId(reply.ChatroomId)
                                .SetMsgId(m.MsgId)
                                .SetMsgType(p.MsgType)
                                .SetChatMsg(p.ChatMsg)
                                .SetSender(RegistrationInfoStore.SelfUserID)
                                .SetSentTime(m.SentTime)
                                .SetReservedTime(p.ReservedTime)
                                .SetMsgKey(m.MsgKey)
                                .Build();
                        SaveSentMessage(reply.ChatroomId, inboxEntry, isSuccess);
                    }
                }
            }
        }

        /// <summary>
        /// Raw-field overload. It creates an entry only when the id is new and never updates an
        /// existing one. It then takes any pending read acks for the id, starts the OpenGraph fetch
        /// for TEXT, and applies the pending acks to the stored entry.
        /// </summary>
        internal static void SaveSentMessage(long chatroomID, long msgID, MsgType msgType, string content, bool success, long sentTime)
        {
            if (msgType == MsgType.VCHAT || msgType == MsgType.ADAPTIVE_CARD)
            {
                return;
            }

            lock (_saveSentMessageLock)
            {
                SentMessageEntry entry = null;
                if (!_sentMessageStorage.TryGetValue(msgID, out entry))
                {
                    _sentMessageStorage[msgID] = new SentMessageEntry(chatroomID, msgID, msgType, content, sentTime, success);
                    // Clearing the changed-property list right after construction keeps the
                    // initial values from being treated as unsaved edits.
                    _sentMessageStorage[msgID].ClearChangedProperty();
                    AppLog.Info("Saved sent message: chatroom[{0}], msg[{1}], sentTime[{2}]",
                        chatroomID, msgID, sentTime);
                }
                else
                {
                    AppLog.Info("Message is already exist in store: chatroom[{0}], msg[{1}], sentTime[{2}]",
                        chatroomID, msgID, sentTime);
                }
            }

            // The pending acks are taken and removed under the ack lock, so only one saver can
            // consume them; they are applied after both locks are released.
            List<long> ackedUsers = null;
            lock (_prematureAckLock)
            {
                if (_prematureAckStorage.TryGetValue(msgID, out ackedUsers))
                {
                    var tem = _prematureAckStorage.Remove(msgID);
                }
            }
            // Looked up once and captured by the background task below, which uses it to notify or
            // to start the image download.
            Session sentSession = ChatroomStore.FindSession(chatroomID);

            if( msgType == MsgType.TEXT )
            {
                // GetUrl pulls a link out of the text; an empty result means there is nothing to
                // preview.
                string plainMessage = RegexHelper.GetUrl(content, true);
                if (!string.IsNullOrEmpty(plainMessage))
                {
                    // Runs off the caller's thread. When the page has OpenGraph data, title and
                    // description are stored first; with no image the session is notified now,
                    // otherwise the notification waits for the download handler to see the
                    // download end.
                    SquareApiManager.SafeTaskStart(() =>
                    {
                        OpenGraph openGraph = new OpenGraph(plainMessage);
                        openGraph.Excute();
                        AppLog.Debug("openGraph : {0}", openGraph);
                        if (openGraph.IsOpenGraph)
                        {
                            SetMessageOpenGraphInfo(msgID, openGraph.Title, openGraph.Description);
                            if (string.IsNullOrEmpty(openGraph.ImagePath))
                            {
                                sentSession.FireOpenGraphUpdated(msgID);
                            }
                            else
                            {
                                OgFileDownloader downloader = sentSession.DownloadOpenGraphImage(chatroomID, msgID, openGraph);

                                downloader.ProgressChanged += FileDownloader_ProgressChanged;
                            }
                        }
                    }, TaskCreationOptions.None);
                }
            }

            // The stored entry is looked up again by id here. AddAckedUser returns true only for a
            // user not yet recorded, so the entry is persisted only when at least one ack is new.
            if (ackedUsers != null)
            {
                var m = _sentMessageStorage[msgID];
                bool targetModified = false;

                foreach (var item in ackedUsers)
                {
                    if (m.AddAckedUser(item))
                    {
                        targetModified = true;
                    }
                }

                if (targetModified)
                {
                    m.PersistProperties();

                    Session session = ChatroomStore.FindSession(chatroomID);
                    if (session != null)
                    {
                        AppLog.Info("Set prematured msg read ack: chatroom[{0}], msg[{1}], user_count[{2}],",
                                    chatroomID, msgID, ackedUsers.Count);
                        // One event per acking user, each carrying a fresh map of this message id
                        // to the total count. Example: pending acks from users 7 and 9 give two
                        // events, each with {msgID: 2}.
                        foreach (var ced in ackedUsers)
                        {
                            Dictionary<long, int> ackUsers = new Dictionary<long, int>();

                            ackUsers.Add(msgID, ackedUsers.Count);
                            session.FireInstantMessageReadAcked(ced, msgID, sentTime, ackUsers);
                        }
                    }
                }
            }
            AppLog.Debug("not RTF message saved. chatroomID[{0}], msgID[{1}]", chatroomID, msgID);
        }
        /// <summary>
        /// Inbox overload used by the request/reply path and for the user's own messages echoed
        /// back from the server. A new id creates an entry. An existing id receiving a NOTI is
        /// checked for a reservation failure. Any other existing id is overwritten from the inbox
        /// data.
        /// </summary>
        internal static void SaveSentMessage(long chatroomID, InboxEntry inboxEntry, bool success, IEnumerable<InternalMessage.ReactionCountEntry> reactions = null)
        {
            if( inboxEntry.MsgType == MsgType.VCHAT )
            {
                return;
            }

            lock (_saveSentMessageLock)
            {
                SentMessageEntry entry = null;
                if (!_sentMessageStorage.TryGetValue(inboxEntry.MsgId, out entry))
                {
                    _sentMessageStorage[inboxEntry.MsgId] = new SentMessageEntry(chatroomID, inboxEntry, success);
                    _sentMessageStorage[inboxEntry.MsgId].ClearChangedProperty();
                    
                    // Reactions are written only when present and non-empty; the emoji value is
                    // cast to an int id, and PersistProperties is needed because the changed list
                    // was just cleared.
                    if( reactions != null)
                    {
                        if( reactions.Count() > 0)
                        {
                            _sentMessageStorage[inboxEntry.MsgId].ReactionJson = new ObservableCollection<ReactionEntry>();
                            foreach ( InternalMessage.ReactionCountEntry reactCountEntry in reactions)
                            {
                                ReactionEntry re = new ReactionEntry()
                                {
                                    IncludeMe = reactCountEntry.IsMine,
                                    ReactionId = (int)reactCountEntry.Emoji,
                                    Count = reactCountEntry.Count
                                };
                                _sentMessageStorage[inboxEntry.MsgId].ReactionJson.Add(re);
                            }
                            _sentMessageStorage[inboxEntry.MsgId].PersistProperties();
                        }

                    }
                    AppLog.Info("Saved sent message: chatroom[{0}], msg[{1}], sentTime[{2}]",
                        chatroomID, inboxEntry.MsgId, inboxEntry.SentTime);
                }
                else if (inboxEntry.MsgType == MsgType.NOTI)
                {
                    if (entry.Success == true)
                    {
                        IList<NotificationChatMessageEntry> notis = JSONString.ParseNotiMessage(inboxEntry.ChatMsg);

                        var userList = from notiAlramCanceld in notis
                                       where notiAlramCanceld.Type == NotificationChatMessageEntry.NotificationType.RESERVE_CHATREQUEST_FAIL
                                       select new
                                       {
                                           userID = notiAlramCanceld.UserId
                                       };

                        if (userList.Count() > 0)
                        {
                            var user = userList.First();
                            entry.Success = false;
                            
                            Session session = ChatroomStore.FindSession(chatroomID);

                            // The failure event depends on room type: single and broadcast-single
                            // rooms get the IM event, monologue its own, group, broadcast and open
                            // rooms the conference event; other types get none but the flag is
                            // still persisted.
                            if(session.ChatroomType == ChatType.SINGLE || session.ChatroomType == ChatType.BROADCAST_SINGLE)
                            {
                                session.FireSendImMessageDone(entry.Success, entry.Content, entry.MessageId, MessageType.Reserve, 3004, "Failed to reserve message", entry.SentTime, "");
                            }else if(session.ChatroomType == ChatType.MONOLOGUE)
                            {
                                session.FireMonologueSendMessageDone(entry.Success, entry.Content, entry.MessageId, MessageType.Reserve, 3004, "Failed to reserve message", entry.SentTime, "");
                            }
                            else if (session.ChatroomType == ChatType.GROUP || session.ChatroomType == ChatType.BROADCAST || session.ChatroomType == ChatType.OPEN)
                            {
                                session.FireConferenceSendMessageDone(entry.Content, entry.MessageId, MessageType.Reserve, entry.Success, 3004, "Failed to reserve message", entry.SentTime, "");
                            }

                            _sentMessageStorage[inboxEntry.MsgId].PersistProperties();
                        }

                        AppLog.Info("Resaved sent message: chatroom[{0}], msg[{1}], sentTime[{2}]",
                            chatroomID, inboxEntry.MsgId, inboxEntry.SentTime);
                    }
                }
                else
                {
                    // Existing entry: every field is refreshed from the inbox entry, including
                    // Success from the caller.
                    entry.ChatroomId = inboxEntry.ChatroomId;
                    entry.MessageId = inboxEntry.MsgId;
                    entry.MessageType = inboxEntry.MsgType;
                    entry.SentTime = inboxEntry.SentTime;
                    entry.Success = success;

                    // MEDIA fields come from the parsed JSON. EMOTICON names are set id, emoticon
                    // name and file name joined by underscores. Otherwise FileName is used when
                    // Info is empty, Info when Extension is empty, else Info without extension
                    // plus the dot-free extension, e.g. "report.pdf" and ".pdf" give "report_pdf".
                    // A parse error leaves only Content updated.
                    if(entry.MessageType == MsgType.MEDIA)
                    {
                        try
                        {
                            MediaChatMessageEntry mediaChatMessage = JSONString.ParseMediaMessage(inboxEntry.ChatMsg);
                            entry.Content = ZipHelper.UnZipMsg(inboxEntry.ChatMsg);
                            entry.Caption = mediaChatMessage.Media.Text;
                            entry.MediaType = mediaChatMessage.Media.Type;
                            entry.URL = mediaChatMessage.Media.Url;
                            entry.Size = mediaChatMessage.Media.Size;
                            if (entry.MediaType == "EMOTICON")
                            {
                                entry.FileName = string.Format(
                                        "{0}_{1}_{2}",
                                        mediaChatMessage.Media.SetID,
                                        mediaChatMessage.Media.EmoticonName,
                                        mediaChatMessage.Media.FileName
                                );
                            }
                            else
                            {
                                if( string.IsNullOrEmpty(mediaChatMessage.Media.Info))
                                {
                                    entry.FileName = mediaChatMessage.Media.FileName;
                                }else if(string.IsNullOrEmpty(mediaChatMessage.Media.Extension))
                                {
                                    entry.FileName = mediaChatMessage.Media.Info;
                                }
                                else
                                {
                                    entry.FileName = string.Format(
                                        "{0}_{1}",
                                        System.IO.Path.GetFileNameWithoutExtension(mediaChatMessage.Media.Info),
                                        mediaChatMessage.Media.Extension.Replace(".", string.Empty)
                                );
                                }
                            }
                        }
                        catch
                        {
                            entry.Content = ZipHelper.UnZipMsg(inboxEntry.ChatMsg);
                        }
                    }
                    else
                    {
                        entry.Content = ZipHelper.UnZipMsg(inboxEntry.ChatMsg);
                    }

                    entry.ReservedTime = inboxEntry.ReservedTime;

                    // The key is overwritten only when the inbox entry carries one, so a key
                    // stored by an earlier save survives.
                    if (inboxEntry.HasMsgKey == true)
                    {
                        entry.MsgKey = inboxEntry.MsgKey;
                    }
                    // A non-empty reaction list replaces the stored one completely; null or empty
                    // leaves earlier reactions as they were.
                    if (reactions != null)
                    {
                        if (reactions.Count() > 0)
                        {
                            if (entry.ReactionJson != null)
                            {
                                entry.ReactionJson.Clear();
                            }
                            else
                            {
                                entry.ReactionJson = new ObservableCollection<ReactionEntry>();
                            }
                            foreach (InternalMessage.ReactionCountEntry reactCountEntry in reactions)
                            {
                                ReactionEntry re = new ReactionEntry()
                                {
                                    IncludeMe = reactCountEntry.IsMine,
                                    ReactionId = (int)reactCountEntry.Emoji,
                                    Count = reactCountEntry.Count
                                };
                                entry.ReactionJson.Add(re);
                            }
                        }

                    }
                    _sentMessageStorage[inboxEntry.MsgId].PersistProperties();
                    AppLog.Info("Resaved sent message: chatroom[{0}], msg[{1}], sentTime[{2}]",
                        chatroomID, inboxEntry.MsgId, inboxEntry.SentTime);
                }
            }

            // Pending acks are replayed through SetSentMessageReadAcked with savePremature false,
            // so each user marks every eligible sent message up to this SentTime without being
            // queued again.
            List<long> ackedUsers = null;

            lock (_prematureAckLock)
            {
                if (_prematureAckStorage.TryGetValue(inboxEntry.MsgId, out ackedUsers))
                {
                    var tem = _prematureAckStorage.Remove(inboxEntry.MsgId);
                }
            }

            if (ackedUsers != null)
            {
                Session session = ChatroomStore.FindSession(chatroomID);
                if (session != null)
                {
                    foreach (var item in ackedUsers)
                    {
                        var ackUsers = SetSentMessageReadAcked(session, inboxEntry.MsgId, item, inboxEntry.SentTime, false);

                        session.FireInstantMessageReadAcked(item, inboxEntry.MsgId, inboxEntry.SentTime, ackUsers);
                    }
                }
            }
            // Same OpenGraph flow as the raw-field overload, keyed by the inbox message id.
            Session sentSession = ChatroomStore.FindSession(chatroomID);

            if(inboxEntry.MsgType == MsgType.TEXT)
            {
                string plainMessage = RegexHelper.GetUrl(inboxEntry.ChatMsg, true);
                if( !string.IsNullOrEmpty(plainMessage))
                {
                    SquareApiManager.SafeTaskStart(() =>
                    {
                        OpenGraph openGraph = new OpenGraph(plainMessage);
                        openGraph.Excute();
                        AppLog.Debug("openGraph : {0}", openGraph);
                        if (openGraph.IsOpenGraph)
                        {
                            SetMessageOpenGraphInfo(inboxEntry.MsgId, openGraph.Title, openGraph.Description);
                            if (string.IsNullOrEmpty(openGraph.ImagePath))
                            {
                                sentSession.FireOpenGraphUpdated(inboxEntry.MsgId);
                            }
                            else
                            {
                                OgFileDownloader downloader = sentSession.DownloadOpenGraphImage(chatroomID, inboxEntry.MsgId, openGraph);
                                
                                downloader.ProgressChanged += FileDownloader_ProgressChanged;
                            }
                        }
                    }, TaskCreationOptions.None);
                }
            }

            AppLog.Debug("RTF message saved. chatroomID[{0}], msgID[{1}]", chatroomID, inboxEntry.MsgId);
        }

        /// <summary>
        /// 전송한 메시지를 누가 읽었는지 저장
        /// </summary>
        /// <param name="msgID"></param>
        /// <param name="receiver"></param>
        internal static Dictionary<long, int> SetSentMessageReadAcked(Session session, long msgID, long receiver, long sentTime, bool savePremature = true)
        {
            // Acks from users who are not participants of the session are ignored and return null.
            if (!session.ParticipantList.Contains(receiver))
            {
                return null;
            }

            Dictionary<long, int> result = new Dictionary<long, int>();

            // An ack means the receiver has read everything up to sentTime. Only TEXT, MEDIA, RTF,
            // NCUSTOM and ADAPTIVE_CARD entries of this room qualify, sent no earlier than the
            // receiver's participation timestamp, not recalled and not scheduled. Example: joined
            // at 100, ack at 500: messages at 50 and 600 are skipped, those at 200 and 500 are
            // marked.
            if (RegistrationInfoStore.SelfUserID != receiver)
            {
                List<SentMessageEntry> targetEvents = new List<SentMessageEntry>();
                lock (_saveSentMessageLock)
                {
                    foreach (SentMessageEntry e in _sentMessageStorage.Values)
                    {
                        if( e.MessageType != MsgType.TEXT && e.MessageType != MsgType.MEDIA && e.MessageType != MsgType.RTF && e.MessageType != MsgType.NCUSTOM && e.MessageType != MsgType.ADAPTIVE_CARD)
                        {
                            continue;
                        }
                        long participateTimestamp = 0;
                        bool isExist = false;
                        // When the receiver has no timestamp the value stays 0, which leaves the
                        // lower bound open.
                        isExist = session.ParticipantMsgTimeStamp.TryGetValue(receiver, out participateTimestamp);
                        if ( e.ChatroomId == session._chatroomID 
                            && e.SentTime <= sentTime
                            && e.SentTime >= participateTimestamp)
                        {
                            if (!e.Recalled)
                            {
                                if (e.ReservedTime == 0)
                                {
                                    targetEvents.Add(e);
                                }
                            }
                        }
                    }
                }

                // Marking happens outside the lock. Each entry gets up to five attempts, 100 ms
                // apart, after which it is skipped silently. The result maps each newly acked
                // message id to its new acked-user count.
                foreach (var e in targetEvents)
                {
                    bool isFailed = false;
                    int tryCount = 0;
                    int tryTotal = 5;
                    do
                    {
                        isFailed = false;
                        try
                        {
                            if( !e.AckedUsers.Contains(receiver))
                            {
                                e.AckedUsers.Add(receiver);
                                e.PersistProperties();

                                result.Add(e.MessageId, e.AckedUsers.Count);
                            }
                        }
                        catch
                        {
                            AppLog.Debug("Accessing ReadAckedUsers Failed: Collection was modified");
                            //PersitProperties 과정에 쓰레드를 sleep으로 처리해서 collectionChangedEvent -> Serialize 과정에서 예외가 발생 될 수 있어 처리 
                            isFailed = true;
                            System.Threading.Thread.Sleep(100);
                        }
                    } while ( isFailed == true && ( ++tryCount < tryTotal ));
                }

                // Save paths pass false because they have just consumed the pending list and must
                // not queue the ack again.
                if (!savePremature)
                {
                    return result;
                }
                { 
                    // If msgID itself is not stored yet, the receiver is queued under that id so a
                    // later save applies it, and the result reports how many users are queued for
                    // it.
                    bool isExist = _sentMessageStorage.ContainsKey(msgID);
                    if( isExist == false)
                    {
                        lock (_prematureAckLock)
                        {
                            List<long> readAcks;
                            if (!_prematureAckStorage.TryGetValue(msgID, out readAcks))
                            {
                                readAcks = new List<long>();

                                _prematureAckStorage[msgID] = readAcks;
                            }

                            if (!readAcks.Contains(receiver))
                            {
                                readAcks.Add(receiver);
                            }

                            result[msgID] = readAcks.Count;
                        }
                    }
                }
            }
            else if (RegistrationInfoStore.SelfUserID == receiver)
            {
                // The user's own ack is about received messages, so it goes to the received path
                // and no count map is returned.
                SetReceivedMessageReadAcked(session, msgID, sentTime);
                return null;
            }

            return result;
        }

        /// <summary>
        /// Only flags a stored sent entry; an unknown id is not queued, unlike received recalls.
        /// </summary>
        internal static void SetSentMessageRecalled(long msgID)
        {
            SentMessageEntry entry = null;

            if (_sentMessageStorage.TryGetValue(msgID, out entry))
            {
                entry.Recalled = true;
                entry.PersistProperties();
            }
            
        }

        /// <summary>
        /// Soft-deleted entries are reported as missing, as in the sent-message lookup.
        /// </summary>
        internal static ReceivedMessageEntry GetReceivedMessage(long msgID)
        {
            ReceivedMessageEntry msg = null;

            if (_receivedMessageStorage.TryGetValue(msgID, out msg))
            {
                if (msg.Deleted)
                {
                    msg = null;
                }
            }

            return msg;
        }

        /// <summary>
        /// Same key rules as the sent-message variant: long.Parse throws on a non-numeric key, a
        /// nonzero found id must match key and not be deleted, otherwise a snapshot is scanned by
        /// key without the Deleted check.
        /// </summary>
        internal static ReceivedMessageEntry GetReceivedMessage(string messageKey, long messageId = 0)
        {
            ReceivedMessageEntry msg = null;
            long msgKey = long.Parse(messageKey);

            if (messageId != 0 && _receivedMessageStorage.TryGetValue(messageId, out msg))
            {
                if (msg.Deleted == false && msg.MsgKey == msgKey)
                {
                    //msg message is exsits.
                }
                else
                {
                    msg = null;
                }
            }
            else
            {
                msg = (from item
                       in _receivedMessageStorage.ToList()
                       where item.Value.MsgKey == msgKey
                       select item.Value).FirstOrDefault();
            }

            if (msg == null)
            {
                AppLog.Info("NULL Message : {0}", messageId);
            }

            return msg;
        }

        /// <summary>
        /// Received messages are searched first, then sent; with no id passed, both lookups scan by
        /// key, and a non-numeric key throws in the first call.
        /// </summary>
        internal static BaseMessageEntry GetMessageByMsgKey(string messageKey)
        {
            BaseMessageEntry result = null;
            result = GetReceivedMessage(messageKey);

            if( result == null)
            {
                result = GetSentMessage(messageKey);
            }
            return result;
        }
        /// <summary>
        /// 수신한 메시지를 저장
        /// </summary>
        /// <param name="chatroomID"></param>
        /// <param name="entry"></param>
        internal static void SaveReceivedMessage(long chatroomID, InboxEntry entry, IEnumerable<InternalMessage.ReactionCountEntry> reactions = null)
        {
            // Only these types are kept; anything else is logged and dropped.
            if (entry.MsgType != MsgType.NOTI
                && entry.MsgType != MsgType.VCHAT
                && entry.MsgType != MsgType.TEXT
                && entry.MsgType != MsgType.MEDIA
                && entry.MsgType != MsgType.RTF
                && entry.MsgType != MsgType.NCUSTOM
                && entry.MsgType != MsgType.APP
                && entry.MsgType != MsgType.WELCOME
                && entry.MsgType != MsgType.ADAPTIVE_CARD
                && entry.MsgType != MsgType.UPDATED_ADAPTIVE_CARD)
            {
                AppLog.Debug("Ignore saving Chat historty : Chat type : chatroomID[{0}], msgID[{1}], type[{2}]",
                   chatroomID, entry.MsgId, entry.MsgType);

                return;
            }

            // Always true in this method, so the later read-ack branch runs whenever a session
            // exists.
            bool messageSendSuccess = true;

            // VCHAT passes the type filter but is still never stored.
            if (entry.MsgType == MsgType.VCHAT)
            {
                return;
            }

            // Only the first notification in the payload is inspected; an unparseable payload is
            // not stored either.
            if (entry.MsgType == MsgType.NOTI)
            {
                NotificationChatMessageEntry notification = JSONString.ParseNotiMessage(entry.ChatMsg).FirstOrDefault();
                // Save Meesage when just Alram Noti is NotificationType that event is not supported;
                //      1. IMPORTANT_MESSAGE_REGIST
                //      2. IMPORTANT_MESSAGE_CANCEL
                //      3. IMPORTANT_MESSAGE_ALARM_REGIST
                //      4. IMPORTANT_MESSAGE_ALARM_CANCEL
                //      5. IMPORTANT_MESSAGE_ALARM_NOTI
                //      6. CUSTOM_MESSAGE
                if (notification == null
                    || notification.Type == NotificationChatMessageEntry.NotificationType.IMPORTANT_MESSAGE_REGIST
                    || notification.Type == NotificationChatMessageEntry.NotificationType.IMPORTANT_MESSAGE_CANCEL
                    || notification.Type == NotificationChatMessageEntry.NotificationType.IMPORTANT_MESSAGE_ALARM_REGIST
                    || notification.Type == NotificationChatMessageEntry.NotificationType.IMPORTANT_MESSAGE_ALARM_CANCEL
                    || notification.Type == NotificationChatMessageEntry.NotificationType.IMPORTANT_MESSAGE_ALARM_NOTI
                    || notification.Type == NotificationChatMessageEntry.NotificationType.CUSTOM_MESSAGE)
                {
                    return;
                }
            }

            // The user's own messages echoed back are stored as sent messages, not received ones.
            if (entry.Sender == RegistrationInfoStore.SelfUserID)
            {
                AppLog.Debug("Save Sent Message Received: chatroomID[{0}], msgID[{1}], type[{2}], sender[{3}]",
                    chatroomID, entry.MsgId, entry.MsgType, entry.Sender);

                SaveSentMessage(chatroomID, entry, messageSendSuccess, reactions);
            }
            else
            {
                // For a received message, an entry here, even an empty list, means the user's own
                // read ack came first; isExist later marks earlier messages of the room as read.
                List<long> premature = null;
                bool isExist = false;

                lock (_prematureAckLock)
                {
                    if (_prematureAckStorage.TryGetValue(entry.MsgId, out premature))
                    {
                        var tem = _prematureAckStorage.Remove(entry.MsgId);
                        isExist = true;
                    }
                }

                bool wasPrematurelyRecalled = false;

                // A recall that arrived first is taken out here and applied to the entry inside
                // the save lock below.
                lock (_prematureRecallLock)
                {
                    if (_prematureRecallStorage.TryGetValue(entry.MsgId, out long wasPrematurelyRecalled_))
                    {
                        var tem = _prematureRecallStorage.Remove(entry.MsgId);
                        wasPrematurelyRecalled = true;
                    }
                }

                var sessionItem = ChatroomStore.FindSession(chatroomID);

                ReceivedMessageEntry receivingMsg = null;
                var ackedMessages = new List<ReceivedMessageEntry>();
                lock (_saveReceivedMessageLock)
                {
                    AppLog.Debug("Save Received Message Received(Saving)");

                    // Updated adaptive cards are matched by MsgKey rather than MsgId and only
                    // replace the content of the first match; with no match nothing is stored.
                    if (entry.MsgType != MsgType.UPDATED_ADAPTIVE_CARD)
                    {
                        if (!_receivedMessageStorage.TryGetValue(entry.MsgId, out receivingMsg))
                        {
                            receivingMsg = new ReceivedMessageEntry(chatroomID, entry);

                            _receivedMessageStorage[entry.MsgId] = receivingMsg;
                            receivingMsg.ClearChangedProperty();
                            AppLog.Debug("Saving Received Message Success: chatroomID[{0}], msgID[{1}]",
                            chatroomID, entry.MsgId);
                        }
                        else
                        {
                            // A soft-deleted entry is replaced by a fresh one, so a re-delivered
                            // message reappears. A live duplicate is kept as it is, though
                            // reactions below are still applied to it.
                            if (receivingMsg.Deleted)
                            {
                                receivingMsg = new ReceivedMessageEntry(chatroomID, entry);

                                _receivedMessageStorage[entry.MsgId] = receivingMsg;
                                receivingMsg.ClearChangedProperty();
                                AppLog.Debug("Resaving Received Message Success: chatroomID[{0}], msgID[{1}]",
                                chatroomID, entry.MsgId);
                            }
                            else
                            {
                                AppLog.Debug("Recieved duplicated message : chatroomID[{0}], msgID[{1}]",
                                    chatroomID, entry.MsgId);
                            }
                        }

                        if (receivingMsg != null && reactions != null)
                        {
                            if (reactions.Count() > 0)
                            {
                                if (receivingMsg.ReactionJson != null)
                                {
                                    receivingMsg.ReactionJson.Clear();
                                }
                                else
                                {
                                    receivingMsg.ReactionJson = new ObservableCollection<ReactionEntry>();
                                }
                                foreach (InternalMessage.ReactionCountEntry reactCountEntry in reactions)
                                {
                                    ReactionEntry re = new ReactionEntry()
                                    {
                                        IncludeMe = reactCountEntry.IsMine,
                                        ReactionId = (int)reactCountEntry.Emoji,
                                        Count = reactCountEntry.Count
                                    };
                                    receivingMsg.ReactionJson.Add(re);
                                }
                                receivingMsg.PersistProperties();
                            }

                        }
                    }
                    else
                    {
                        var msgs = from m in _receivedMessageStorage.Values
                                   where m.MsgKey == entry.MsgKey
                                   select m;

                        receivingMsg = msgs.FirstOrDefault();
                        if( receivingMsg != null)
                        {
                            receivingMsg.Content = ZipHelper.UnZipMsg(entry.ChatMsg);
                            receivingMsg.PersistProperties();
                        }
                    }

                    // Every received message of the room sent no later than this one is marked
                    // Acked; those changed are collected and persisted after the lock is released.
                    if (isExist)
                    {
                        foreach (var m in _receivedMessageStorage.Values)
                        {
                            if (m.ChatroomId == chatroomID)
                            {
                                if (m.SentTime <= receivingMsg.SentTime)
                                {
                                    if (!m.Acked)
                                    {
                                        m.Acked = true;
                                        ackedMessages.Add(m);
                                    }
                                }
                            }
                        }
                    }

                    // Added to the same list only so that it is persisted together with the acked
                    // messages.
                    if (wasPrematurelyRecalled && receivingMsg != null)
                    {
                        receivingMsg.Recalled = true;
                        ackedMessages.Add(receivingMsg);
                    }

                    if (sessionItem != null)
                    {
                        // Recounted inside the lock, after the Acked flags change, so the count
                        // matches the store.
                        int unreadCount = sessionItem.UpdateUnreadCount();
                    }
                

                    AppLog.Debug("Save Received Message Done");
                }

                if (sessionItem != null)
                {
                    if (messageSendSuccess)
                    {
                        AppLog.Info("chatroomID[{0}], msgID[{1}]의 참가자 read ack 보냄",
                            sessionItem.ChatroomID, entry.MsgId);
                        // Receiving a message from a participant counts as that sender having read
                        // the user's messages up to its SentTime, so sent messages are acked
                        // without queuing.
                        var ackUsers = SetSentMessageReadAcked(sessionItem, entry.MsgId, entry.Sender, entry.SentTime, false);
                        if (ackUsers != null && ackUsers.Count > 0)
                        {
                            // Only one event is fired, for the newest acked sent message, carrying
                            // the whole map. Example: a result of {11: 2, 12: 2} with 12 sent
                            // later fires for 12.
                            long maxSentTime = 0;
                            SentMessageEntry maxMsg = null;
                            foreach (long msgID in ackUsers.Keys)
                            {
                                SentMessageEntry tempMsg = null;
                                if (ChatMessageStore.SentMessageStorage.TryGetValue(msgID, out tempMsg))
                                {
                                    if (tempMsg.SentTime > maxSentTime)
                                    {
                                        maxSentTime = tempMsg.SentTime;
                                        maxMsg = tempMsg;
                                    }
                                }
                            }
                            if (maxMsg != null)
                            {
                                sessionItem.FireInstantMessageReadAcked(entry.Sender, maxMsg.MessageId, maxMsg.SentTime, ackUsers);
                            }
                        }
                        else
                        {
                            AppLog.Info("No chatroom participant");
                        }
                    }
                }

                // Persistence runs outside the save lock, so the lock is held only while flags
                // change.
                foreach (var m in ackedMessages)
                {
                    m.PersistProperties();
                }

                if (sessionItem != null)
                {
                    // Fired whenever a session exists, whether or not any message was newly acked.
                    sessionItem.FireReadAckDone(entry.MsgId, true);
                }

                // Same background OpenGraph flow as the sent paths, using the session found
                // earlier.
                if (entry.MsgType == MsgType.TEXT)
                {
                    string plainMessage = RegexHelper.GetUrl(entry.ChatMsg, true);
                    if (!string.IsNullOrEmpty(plainMessage))
                    {
                        SquareApiManager.SafeTaskStart(() =>
                        {
                            OpenGraph openGraph = new OpenGraph(plainMessage);
                            openGraph.Excute();
                            AppLog.Debug("openGraph : {0} {1}", openGraph.Title, openGraph.Description);
                            if (openGraph.IsOpenGraph)
                            {
                                SetMessageOpenGraphInfo(entry.MsgId, openGraph.Title, openGraph.Description);
                                if (string.IsNullOrEmpty(openGraph.ImagePath))
                                {
                                    sessionItem.FireOpenGraphUpdated(entry.MsgId);
                                }
                                else
                                {
                                    OgFileDownloader downloader = sessionItem.DownloadOpenGraphImage(entry.ChatroomId, entry.MsgId, openGraph);
                                    
                                    downloader.ProgressChanged += FileDownloader_ProgressChanged;

                                }
                            }
                        }, TaskCreationOptions.None);
                    }
                }
            }
        }

        /// <summary>
        /// Ignores in-progress updates. On any other state it unsubscribes, so the handler runs to
        /// completion once per download, and asks the session to refresh the preview. The ids come
        /// as strings in the event args; parse errors land in the catch and are logged.
        /// </summary>
        private static void FileDownloader_ProgressChanged(object sender, OgFileDownloadEventhandlerArgs e)
        {
            try
            {
                OgFileDownloader downloader = sender as OgFileDownloader;
                AppLog.Debug("FileDownloader_ProgressChanged : {0} {1}", downloader.FilePath, downloader.OpenGraph);
                Session sentSession = ChatroomStore.FindSession(long.Parse(e.ChatRoomID));
                if (downloader != null)
                {
                    switch( downloader.State)
                    {
                        case DownloadState.InProgress:
                            return;
                    }
                    downloader.ProgressChanged -= FileDownloader_ProgressChanged;

                    if( sentSession != null)
                    {
                        sentSession.FireOpenGraphUpdated(long.Parse(e.MsgID));
                    }
                    
                }
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }
        /// <summary>
        /// 수신한 메시지를 누가 읽었는지 저장
        /// </summary>
        /// <param name="session"></param>
        /// <param name="msgID"></param>
        internal static void SetReceivedMessageReadAcked(Session session, long msgID, long sentTime)
        {
            // Handles the user's own read ack. Every received message of the session's room with
            // SentTime up to sentTime is marked Acked, the unread count is refreshed, and the
            // changed entries are persisted after the lock. Example: ack at 500 marks messages at
            // 200 and 500 but not 600.
            ReceivedMessageEntry targetEvent = null;
            var ackedMessages = new List<ReceivedMessageEntry>();

            lock (_saveReceivedMessageLock)
            {
                AppLog.Debug("Set Received Message Read Acked(Saving)");

                bool isExist = _receivedMessageStorage.TryGetValue(msgID, out targetEvent);

                if (session != null)
                {
                    foreach (var item in _receivedMessageStorage.Values)
                    {
                        if (item.ChatroomId == session.ChatroomID)
                        {
                            if (item.SentTime <= sentTime)
                            {
                                if (!item.Acked)
                                {
                                    item.Acked = true;
                                    ackedMessages.Add(item);
                                }
                            }
                        }
                    }

                    session.UpdateUnreadCount();

                }

                AppLog.Debug("Set Received Message Read Acked(Saved)");
            }

            foreach (var m in ackedMessages)
            {
                m.PersistProperties();
            }

            if (session != null)
            {
                session.FireReadAckDone(msgID, true);
            }

            // If the acked message is not stored yet, an empty list is left as a marker, so
            // SaveReceivedMessage marks earlier messages as read when it arrives.
            if (targetEvent == null)
            {
                lock (_prematureAckLock)
                {
                    List<long> readAcks;
                    if (!_prematureAckStorage.TryGetValue(msgID, out readAcks))
                    {
                        _prematureAckStorage[msgID] = new List<long>();
                    }
                }
            }
        }

        /// <summary>
        /// A stored MEDIA message also loses its content, file name, URL and size. An unknown id is
        /// queued so SaveReceivedMessage can mark the message recalled when it arrives.
        /// </summary>
        internal static void SetReceivedMessageRecalled(long msgID)
        {
            ReceivedMessageEntry entry = null;

            if (_receivedMessageStorage.TryGetValue(msgID, out entry))
            {
                entry.Recalled = true;
                if( entry.MessageType == MsgType.MEDIA)
                {
                    entry.Content = String.Empty;
                    entry.FileName = String.Empty;
                    entry.URL = String.Empty;
                    entry.Size = 0;
                }
                entry.PersistProperties();
            }
            else
            {
                lock (_prematureRecallLock)
                {
                    _prematureRecallStorage[msgID] = msgID;
                }
            }
        }

        /// <summary>
        /// The sender decides which store is updated: the user's own messages go to the sent store,
        /// all others to the received store.
        /// </summary>
        internal static void SetMessageRecalled(InboxEntry entry)
        {
            if (entry.Sender == RegistrationInfoStore.SelfUserID)
            {
                SetSentMessageRecalled(entry.MsgId);
            }
            else
            {
                SetReceivedMessageRecalled(entry.MsgId);
            }
        }

        /// <summary>
        /// Received messages are checked before sent ones. TryGetValue after ContainsKey still
        /// handles an entry removed in between, and an id found in neither store is ignored.
        /// </summary>
        internal static void SetMessageDownloaded(long msgID, string downloadPath)
        {
            BaseMessageEntry messageEntry = null;

            if (_receivedMessageStorage.ContainsKey(msgID))
            {
                ReceivedMessageEntry entry = null;
                if (_receivedMessageStorage.TryGetValue(msgID, out entry))
                {
                    messageEntry = entry;
                }
            }
            else if (_sentMessageStorage.ContainsKey(msgID))
            {
                SentMessageEntry entry = null;
                if (_sentMessageStorage.TryGetValue(msgID, out entry))
                {
                    messageEntry = entry;
                }
            }
            if (messageEntry == null)
            {
                return;
            }
            messageEntry.IsDownloaded = true;
            messageEntry.DownloadFullPath = downloadPath;
            messageEntry.PersistProperties();
        }

        /// <summary>
        /// Called from the background OpenGraph tasks; if the message is gone by then, the result
        /// is logged and dropped. Received entries are checked before sent ones.
        /// </summary>
        internal static void SetMessageOpenGraphInfo(long msgID, string ogTitle, string ogContent)
        {
            BaseMessageEntry messageEntry = null;

            if (_receivedMessageStorage.ContainsKey(msgID))
            {
                ReceivedMessageEntry entry = null;
                if (_receivedMessageStorage.TryGetValue(msgID, out entry))
                {
                    messageEntry = entry;
                }
            }
            else if (_sentMessageStorage.ContainsKey(msgID))
            {
                SentMessageEntry entry = null;
                if (_sentMessageStorage.TryGetValue(msgID, out entry))
                {
                    messageEntry = entry;
                }
            }
            if (messageEntry == null)
            {
                AppLog.Info("Message is null. msgID[{0}]", msgID.ToString());
                return;
            }
            messageEntry.IsOpenGraph = true;
            messageEntry.OpenGraphTitle = ogTitle;
            messageEntry.OpenGraphContent = ogContent;
            messageEntry.PersistProperties();
        }
        #endregion public function
    }
}
