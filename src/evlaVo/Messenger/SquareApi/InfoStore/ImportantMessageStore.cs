/*
 * Keeps a shared, process-wide cache of important messages for chat rooms, keyed by message ID in
 * a persistent concurrent dictionary, with every field static so all instances see the same state.
 * Server pages arrive through Save, which appends each page's entries to ImportantMessageInfos and
 * moves a paging offset forward by 50 while the server reports more. SaveToRepository then
 * reconciles the storage with the collected list: it removes stored IDs the server no longer lists
 * and rebuilds each listed entry through SaveImportantMessage. SaveImportantMessage builds an
 * entry from a local sent message, else a local received message, else the server's JSON payload,
 * else a placeholder text. The query methods copy stored entries into Message objects, newest
 * registration first.
 */
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.ChangedInterface;
using evlaVo.Messenger.SquareApi.TcpMessage;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Helper.StringRegex;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Resource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    /// <summary>
    /// 전체공지 데이터를 관리한다.
    /// </summary>
    public class ImportantMessageStore : BaseHttpInfoStore<GetImportantMessageListResponseEntry>
    {
        #region Private constant member
        /// <summary>
        /// Taken by SaveImportantMessage's sent and received branches, by both
        /// DeleteImportantMessage overloads, by the alarm methods and by SaveToRepository. This
        /// keeps each check-then-modify sequence on the storage together. The lock is re-entrant
        /// for the same thread, so SaveToRepository can call SaveImportantMessage while already
        /// holding it.
        /// </summary>
        private static readonly object _importantMessageLock = new object();
        #endregion

        #region Public, Internal, Protected member
        /// <summary>
        /// 서버에서 받아온 전체공지 데이터
        /// </summary>
        public static IEnumerable<ImportantMessageInfoEntry> ImportantMessageInfos = null;
        /// <summary>
        /// 전체공지로 등록한 메시지
        /// </summary>
        static PersistanceConcurrentDictionary<long, ImportantMessageEntry> _importantMessageStorage = new PersistanceConcurrentDictionary<long, ImportantMessageEntry>();
        /// <summary>
        /// Holds the server's raw hasmore text while another page is pending. An empty string means
        /// no further page, and HasMoreImportantMessageInfo is derived from that.
        /// </summary>
        static string _hasmore = string.Empty;
        /// <summary>
        /// Offset of the next page to request. It grows by 50 for each page that reports more, and
        /// Save, SaveToRepository and both clear methods reset it to 0.
        /// </summary>
        static int _nextStartIdx = 0;

        public static List<long> remainImportantMessageInfos = null;

        internal static PersistanceConcurrentDictionary<long, ImportantMessageEntry> ImportantMessageStorage
        {
            get
            {
                return _importantMessageStorage;
            }
        }

        
        internal static string HasMore
        {
            get
            {
                return _hasmore;
            }
        }

        /// <summary>
        /// Exposes the offset as text for a request. For example, after two pages that both
        /// reported more, it returns "100".
        /// </summary>
        internal static string NextStartIdx
        {
            get
            {
                return _nextStartIdx.ToString();
            }
        }

        /// <summary>
        /// True exactly while _hasmore is non-empty, which Save only allows after a page whose
        /// hasmore parsed as true.
        /// </summary>
        internal static bool HasMoreImportantMessageInfo
        {
            get
            {
                return !string.IsNullOrEmpty(_hasmore);
            }
        }

        public static event EventHandler<TableStaticPropertyChangedEventArgs> TableStaticPropertyChanged;

        /// <summary>
        /// Raised with a null sender because the store is static and has no instance to pass.
        /// </summary>
        public static void OnTableStaticPropertyChanged(TableStaticPropertyChangedEventArgs e)
        {
            if (TableStaticPropertyChanged != null)
            {
                TableStaticPropertyChanged(null, e);
            }
        }
        #endregion

        #region Internal member functions
        /// <summary>
        /// 데이터를 클리어한다.
        /// </summary>
        internal static void Clear()
        {
            // Resets the pending server list and the paging cursor along with the storage. Any
            // exception is logged and not rethrown, so callers cannot tell whether the reset
            // finished.
            try
            {
                ImportantMessageInfos = null;
                _importantMessageStorage.Clear();
                _hasmore = string.Empty;
                _nextStartIdx = 0;
            }
            catch (Exception e) { AppLog.Error(e.ToString()); }
        }

        /// <summary>
        /// Does the same as Clear, except that it calls the storage's ClearAll instead of Clear.
        /// </summary>
        internal static void ClearAll()
        {
            try
            {
                ImportantMessageInfos = null;
                _importantMessageStorage.ClearAll();
                _hasmore = string.Empty;
                _nextStartIdx = 0;
            }
            catch (Exception e) { AppLog.Error(e.ToString()); }
        }

        /// <summary>
        /// 메시지 ID로 해당 메시지가 등록되어있는지 확인
        /// </summary>
        /// <param name="messageId">meassge ID</param>
        /// <returns></returns>
        internal static bool IsMessageSaved(long messageId)
        {
            bool retVal = false;
            if (_importantMessageStorage.ContainsKey(messageId))
            {
                retVal = true;
            }
            else
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Adds or replaces the storage entry for one important message. An existing entry under
        /// the same key is overwritten and is not merged. The alarm time is kept only in the
        /// branches that use a local message or the parsed payload; the placeholder branches always
        /// store 0.
        /// </summary>
        internal static void SaveImportantMessage(
            long chatroomID
          , long msgId
          , long alarmTime
          , long registTime
          , string msgInfo = ""
        ) {
            SentMessageEntry sent = ChatMessageStore.GetSentMessage(msgId);
            // A past alarm is dropped to 0, which the alarm-cancel path also uses for "no alarm".
            // For example, an alarm timestamp one minute before DateTime.Now becomes 0.
            if (DateTime.Now > Timestamp.TimestampToDateTime(alarmTime)) {
                alarmTime = 0;
            }

            // A locally known sent message takes precedence. If the same ID is also a received
            // message, the sent copy is the one used.
            if (sent == null)
            {
                ReceivedMessageEntry received = ChatMessageStore.GetReceivedMessage(msgId);
                if (received == null)
                {
                    // When there is no local message and no server payload, a TEXT placeholder is
                    // stored under msgId. It uses a localized resource string, a 0 alarm time and
                    // the given registration time, and the method returns early.
                    if (string.IsNullOrEmpty(msgInfo))
                    {
                        ImportantMessageEntry importantMessage = null;
                        importantMessage =
                            new ImportantMessageEntry(chatroomID
                            , msgId
                            , MsgType.TEXT
                            , AppResource.Multilingual[Presence2.StringResources.ReadPrefixedString(37277)]
                            , 0
                            , false
                            , registTime);
                        _importantMessageStorage[msgId] = importantMessage;
                        // Resets the new entry's changed-property tracking right after it is
                        // placed in the storage. The same step follows every insertion in this
                        // method.
                        importantMessage.ClearChangedProperty();
                        AppLog.Debug(Presence2.StringResources.ReadPrefixedString(37314), chatroomID, msgId);
                        return;
                    }

                    // Any exception from parsing the payload or from unzipping a FILE body falls
                    // into the catch below. That catch stores the same placeholder as the
                    // empty-payload case, so a bad payload never leaves the ID missing.
                    try
                    {
                        ImportantMessageContentsEntry ic = JSONString.ParseImportantMessageContentEntry(msgInfo);
                        // FILE contents keep their command prefix and have the remainder unzipped.
                        if (ic.MsgType == (int)MsgType.FILE)
                        {
                            ic.Content = RegexHelper.GetMsgCommand(ic.Content) + ZipHelper.UnZipText(RegexHelper.GetOriginalMsg(ic.Content));
                        }
                        
                        ImportantMessageEntry importantMessage = null;
                        importantMessage = new ImportantMessageEntry(chatroomID, ic, alarmTime, registTime);
                        // The parsed entry is keyed by the msgId argument rather than by an ID
                        // read from the payload.
                        _importantMessageStorage[msgId] = importantMessage;
                        importantMessage.ClearChangedProperty();
                    }
                    catch
                    {
                        ImportantMessageEntry importantMessage = null;
                        importantMessage =
                            new ImportantMessageEntry(chatroomID
                            , msgId
                            , MsgType.TEXT
                            , AppResource.Multilingual[Presence2.StringResources.ReadPrefixedString(37277)]
                            , 0
                            , false
                            , registTime);
                        _importantMessageStorage[msgId] = importantMessage;
                        importantMessage.ClearChangedProperty();
                        AppLog.Debug(Presence2.StringResources.ReadPrefixedString(37314), chatroomID, msgId);
                    }
                }
                else
                {
                    ImportantMessageEntry importantMessage = null;
                    lock (_importantMessageLock)
                    {
                        AppLog.Debug(Presence2.StringResources.ReadPrefixedString(37538));
                        importantMessage = new ImportantMessageEntry(chatroomID, received, alarmTime, registTime);
                        // Local-message branches key the entry by the resolved message's own
                        // MessageId.
                        _importantMessageStorage[received.MessageId] = importantMessage;
                        importantMessage.ClearChangedProperty();
                        AppLog.Debug(Presence2.StringResources.ReadPrefixedString(37682), chatroomID, received.MessageId);
                        AppLog.Debug(Presence2.StringResources.ReadPrefixedString(37882));
                    }
                }
            }
            else
            {
                ImportantMessageEntry importantMessage = null;
                lock (_importantMessageLock)
                {
                    AppLog.Debug(Presence2.StringResources.ReadPrefixedString(37538));
                    importantMessage = new ImportantMessageEntry(chatroomID, sent, alarmTime, registTime);
                    _importantMessageStorage[sent.MessageId] = importantMessage;
                    importantMessage.ClearChangedProperty();
                    AppLog.Debug(Presence2.StringResources.ReadPrefixedString(37682), chatroomID, sent.MessageId);
                    AppLog.Debug(Presence2.StringResources.ReadPrefixedString(37882));
                }
            }
        } //SaveImportantMessage

        /// <summary>
        /// 전체공지 삭제
        /// </summary>
        /// <param name="chatroomID">방 ID</param>
        /// <param name="messageId">메시지 ID</param>
        internal static void DeleteImportantMessage(long chatroomID, long messageId)
        {
            AppLog.Debug(Presence2.StringResources.ReadPrefixedString(38022));
            lock (_importantMessageLock)
            {
                // The lookup uses only messageId. The CANCEL push is raised with the chatroom and
                // message IDs read from the stored entry, so it has to happen before the removal
                // below. An unknown ID does nothing beyond the log line.
                if (_importantMessageStorage.ContainsKey(messageId))
                {
                    SingletonLazy<SquareApiManager>.Instance.RaiseImportantMessagePush(
                        ImportantMessageRequestType.CANCEL, _importantMessageStorage[messageId].ChatroomId, _importantMessageStorage[messageId].MessageId, "", 0, 0);

                    // This overload also passes the entry to RemoveImportantMessage before removal; the
                    // single-argument overload does not.
                    Presence2.DelegateHooks.RemoveImportantMessage(_importantMessageStorage[messageId]);
                    _importantMessageStorage.Remove(messageId);
                }

            }
        } //DeleteImportantMessage

        /// <summary>
        /// 전체공지 삭제
        /// </summary>
        /// <param name="messageId">메시지 ID</param>
        internal static void DeleteImportantMessage(long messageId)
        {
            AppLog.Debug(Presence2.StringResources.ReadPrefixedString(38022));
            lock (_importantMessageLock)
            {
                // Raises the same CANCEL push as the two-argument overload and then removes the
                // entry. An ID that is not stored is ignored.
                if (_importantMessageStorage.ContainsKey(messageId))
                {
                    SingletonLazy<SquareApiManager>.Instance.RaiseImportantMessagePush(
                        ImportantMessageRequestType.CANCEL, _importantMessageStorage[messageId].ChatroomId, _importantMessageStorage[messageId].MessageId, "", 0, 0);

                    _importantMessageStorage.Remove(messageId);
                }

            }
        } //DeleteImportantMessage

        /// <summary>
        /// Removes an entry without raising any push or hook. SaveToRepository uses it to drop IDs
        /// the server no longer lists.
        /// </summary>
        internal static void DeleteImportantMessageFromDB(long messageId)
        {
            lock (_importantMessageStorage)
            {
                _importantMessageStorage.Remove(messageId);
            }
        } //DeleteImportantMessageFromDB

        /// <summary>
        /// Updates the alarm on an existing entry and persists that property change; an ID that is
        /// not stored is ignored. Unlike SaveImportantMessage, this method does not turn a past
        /// time into 0.
        /// </summary>
        internal static void ImportantMessageAlarmRegist(long messageId, long alarmTime)
        {

            ImportantMessageEntry importantMessage = null;
            lock (_importantMessageLock)
            {
                AppLog.Debug(Presence2.StringResources.ReadPrefixedString(37538));
                if (_importantMessageStorage.TryGetValue(messageId, out importantMessage))
                {
                    importantMessage.AlarmTime = alarmTime;
                    // The indexer returns the same object that TryGetValue produced, so this
                    // persists the AlarmTime just assigned.
                    _importantMessageStorage[importantMessage.MessageId].PersistProperties();
                }

            }
        } //ImportantMessageAlarmRegist

        internal static void ImportantMessageAlarmCancel(long messageId)
        {
            ImportantMessageEntry importantMessage = null;
            lock (_importantMessageLock)
            {
                AppLog.Debug(Presence2.StringResources.ReadPrefixedString(37538));
                if (_importantMessageStorage.TryGetValue(messageId, out importantMessage))
                {
                    // Sets 0 as the "no alarm" value, which matches how SaveImportantMessage
                    // treats expired alarms.
                    importantMessage.AlarmTime = 0;
                    _importantMessageStorage[importantMessage.MessageId].PersistProperties();
                }
            }
        } //ImportantMessageAlarmCancel

        /// <summary>
        /// Removes every entry whose chatroom matches and then raises a single chatroom-level
        /// delete notification. The notification is raised outside the lock, and it is raised even
        /// when nothing matched.
        /// </summary>
        internal static void DeleteChatroomImportantMessageFromDB(long chatroomID)
        {
            lock (_importantMessageStorage)
            {
                // IDs are collected first so that removals happen after the enumeration over
                // Values has finished, not during it.
                List<long> deleteMessageIDs = new List<long>();
                foreach (var item in _importantMessageStorage.Values)
                {
                    if (item.ChatroomId == chatroomID)
                    {
                        deleteMessageIDs.Add(item.MessageId);
                    }
                }
                foreach (var item in deleteMessageIDs)
                {
                    _importantMessageStorage.Remove(item);
                }
            }
            SingletonLazy<SquareApiManager>.Instance.RaiseDeleteImportantMessageByChatroomId(chatroomID);
        } //DeleteChatroomImportantMessageFromDB

        
        /// <summary>
        /// Returns a room's visible important messages, leaving out deleted and recalled entries,
        /// ordered by RegistTime with the newest first. ToList materializes the query at once, so
        /// GetContact runs for each match now and later storage changes do not affect the returned
        /// list.
        /// </summary>
        internal static IEnumerable<Message> GetSessionImportantMessage(long chatroomId)
        {
            IEnumerable<Message> retVal = null;
            retVal =
                (from m in ImportantMessageStore.ImportantMessageStorage.Values
                 where (!m.Deleted) && (!m.Recalled) && m.ChatroomId == chatroomId
                 orderby m.RegistTime descending
                 select new Message
                 {
                     ChatroomId = m.ChatroomId,
                     Sender = GroupAndContactStore.GetContact(m.Sender, string.Empty, true),
                     Content = m.Content,
                     Type = m.MessageType,
                     MediaType = m.MediaType,
                     Url = m.URL,
                     FileName = m.FileName,
                     Size = m.Size,
                     SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                     Recalled = m.Recalled,
                     Direction = (m.Sender == RegistrationInfoStore.SelfUserID) ? MessageDirection.SENT : MessageDirection.RECEIVED,
                     MessageId = m.MessageId,
                     IsDownloaded = m.IsDownloaded,
                     DownloadFullPath = m.DownloadFullPath,
                     IsOpenGraph = m.IsOpenGraph,
                     OpenGraphTitle = m.OpenGraphTitle,
                     OpenGraphContent = m.OpenGraphContent,
                     Caption = m.Caption,
                     Success = m.Success,
                     AlarmTime = m.AlarmTime,
                     RegistTime = m.RegistTime
                 }).ToList<Message>();

            return retVal;
        }

        /// <summary>
        /// Uses the same projection and ordering as GetSessionImportantMessage but across all
        /// rooms, still without deleted or recalled entries.
        /// </summary>
        internal static IEnumerable<Message> GetAllImportantMessage()
        {
            IEnumerable<Message> retVal = null;
            retVal =
            (from m in ImportantMessageStore.ImportantMessageStorage.Values
             where (!m.Deleted) && (!m.Recalled)
             orderby m.RegistTime descending
             select new Message
             {
                 ChatroomId = m.ChatroomId,
                 Sender = GroupAndContactStore.GetContact(m.Sender, string.Empty, true),
                 Content = m.Content,
                 Type = m.MessageType,
                 MediaType = m.MediaType,
                 Url = m.URL,
                 FileName = m.FileName,
                 Size = m.Size,
                 SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                 Recalled = m.Recalled,
                 Direction = (m.Sender == RegistrationInfoStore.SelfUserID) ? MessageDirection.SENT : MessageDirection.RECEIVED,
                 MessageId = m.MessageId,
                 IsDownloaded = m.IsDownloaded,
                 DownloadFullPath = m.DownloadFullPath,
                 IsOpenGraph = m.IsOpenGraph,
                 OpenGraphTitle = m.OpenGraphTitle,
                 OpenGraphContent = m.OpenGraphContent,
                 Caption = m.Caption,
                 Success = m.Success,
                 AlarmTime = m.AlarmTime,
                 RegistTime = m.RegistTime
             }).ToList<Message>();
            
            return retVal;
        }

        /// <summary>
        /// Matches on the entry's MessageId and applies no deleted or recalled filter. It can
        /// therefore return an entry that the list queries hide, and it returns null when nothing
        /// matches.
        /// </summary>
        internal static Message GetImportantMessageById(long msgId)
        {
            List<Message> queryResult =
             (from m in ImportantMessageStore.ImportantMessageStorage.Values
              where m.MessageId == msgId
              orderby m.RegistTime descending
              select new Message
              {
                  ChatroomId = m.ChatroomId,
                  Sender = GroupAndContactStore.GetContact(m.Sender, string.Empty, true),
                  Content = m.Content,
                  Type = m.MessageType,
                  MediaType = m.MediaType,
                  Url = m.URL,
                  FileName = m.FileName,
                  Size = m.Size,
                  SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                  Recalled = m.Recalled,
                  Direction = (m.Sender == RegistrationInfoStore.SelfUserID) ? MessageDirection.SENT : MessageDirection.RECEIVED,
                  MessageId = m.MessageId,
                  IsDownloaded = m.IsDownloaded,
                  DownloadFullPath = m.DownloadFullPath,
                  IsOpenGraph = m.IsOpenGraph,
                  OpenGraphTitle = m.OpenGraphTitle,
                  OpenGraphContent = m.OpenGraphContent,
                  Caption = m.Caption,
                  Success = m.Success,
                  AlarmTime = m.AlarmTime,
                  RegistTime = m.RegistTime
              }).ToList<Message>();


            return queryResult.FirstOrDefault<Message>();
        }

        #endregion

        #region Implementation of BaseInfoStore

        /// <summary>
        /// 전체공지 데이터를 저장한다.
        /// </summary>
        /// <param name="resultEntry">서버에서 받아온 전체공지 데이터</param>
        internal override void Save(GetImportantMessageListResponseEntry resultEntry)
        {
            // A null response is replaced by an empty entry and is not logged.
            if (resultEntry == null)
            {
                resultEntry = new GetImportantMessageListResponseEntry();
            }
            else
            {
                AppLog.Debug(resultEntry.ToString());
            }

            // When the manager's state is 0, the page is discarded before any paging state or the
            // pending list is touched.
            if (SquareApiManager.CurrentState == 0)
                return;

            CancellationToken token = SingletonLazy<SquareApiManager>.Instance.CancelTaskToken;
            // On cancellation the cursor is reset before ThrowIfCancellationRequested throws
            // OperationCanceledException. Entries already gathered in ImportantMessageInfos stay
            // in place.
            if (token.IsCancellationRequested)
            {
                _hasmore = string.Empty;
                _nextStartIdx = 0;
            }
            SingletonLazy<SquareApiManager>.Instance.CancelTaskToken.ThrowIfCancellationRequested();

            if (ImportantMessageInfos == null)
            {
                ImportantMessageInfos = resultEntry.ImportantMessageInfoEntryList;
            }
            else
            {
                // Concat is deferred, so successive pages build up a chain of enumerables. Nothing
                // is copied until SaveToRepository enumerates the chain.
                ImportantMessageInfos = ImportantMessageInfos.Concat(resultEntry.ImportantMessageInfoEntryList);
            }
            
            // bool.Parse accepts only "True" or "False", ignoring case and surrounding whitespace,
            // and throws on anything else, including null. For example, pages reporting "true",
            // "true" and then "false" move the offset 0 to 50 to 100 and then reset it to 0 with
            // _hasmore empty.
            if (!bool.Parse(resultEntry.hasmore))
            {
                _hasmore = string.Empty;
                _nextStartIdx = 0;
            }
            else
            {
                _hasmore = resultEntry.hasmore;
                _nextStartIdx += 50;
            }
        }// Save(resultEntry)

        /// <summary>
        /// Must run after the pages have been gathered by Save. When the list is null it returns
        /// without touching the storage. A non-null but empty list deletes every stored entry,
        /// because no stored ID is found among the server IDs.
        /// </summary>
        internal static void SaveToRepository()
        {
            AppLog.Debug(Presence2.StringResources.ReadPrefixedString(38113));
            if (ImportantMessageInfos == null) { return; }

            lock (_importantMessageLock)
            {
                var serverImportantMessageIDs = from info in ImportantMessageInfos select info.msgId;
                // Stale IDs are found by comparing storage keys against the server list. For
                // example, with storage {1,2,3} and server IDs {2,4}, entries 1 and 3 are deleted,
                // then 2 is rebuilt and 4 is added. The server-ID query is deferred, so it is
                // re-enumerated for each key.
                var deleteMessageIDs = _importantMessageStorage.Keys.Where(importantMessageID => !serverImportantMessageIDs.Contains(importantMessageID)).ToList();

                foreach (var item in deleteMessageIDs)
                {
                    DeleteImportantMessageFromDB(item);
                }
                // Every listed message is rebuilt through SaveImportantMessage, even one already
                // stored, so server alarm and registration times replace the local values.
                foreach (var info in ImportantMessageInfos)
                {
                    SaveImportantMessage(info.chatroomId, info.msgId, info.alarmTime, info.createTime, info.msgInfo);
                }
                // Clears the pending list and the paging state so the next fetch cycle starts
                // again from offset 0.
                ImportantMessageInfos = null;
                _hasmore = string.Empty;
                _nextStartIdx = 0;
            }
            AppLog.Debug(Presence2.StringResources.ReadPrefixedString(38188));
        }

        #endregion

    } //class ImportantMessageStore
} //namespace evlaVo.Messenger.SquareApi.InfoStore
