/*
 * Runs a chat room's operations for Session: file, emoticon and Open Graph image downloads, read
 * acknowledgements, recall, sending, clearing and searching stored messages, the session's life
 * cycle, invitations, titles, typing state and announcements. Most methods pass the room ID to
 * SquareApiManager.Instance or to a request or task object, and read or mark entries in
 * InfoStore.ChatMessageStore. The download methods report failure by throwing an exception whose
 * message is a DownloadState name. Their catch blocks parse that name back into the downloader's
 * State. ClearChatRecordOfPeriod and ClearChatRecordAfterTime first mark matching local entries
 * deleted and then ask the server to delete the same time range.
 */
using Google.ProtocolBuffers;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using InfoStore = evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Helper.StringRegex;
using evlaVo.Messenger.Utility.OpenGraph;
using Presence2;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using Context = evlaVo.Messenger.Utility;

namespace evlaVo.Messenger.SquareApi.Entity
{
    partial class Session : NotifyPropertyChangedImpl, IConference, ISession, IMonologue
    {
        /// <summary>
        /// Fetches an emoticon with retries. A failed request, or anything thrown while running it,
        /// ends up as a state on fileDownloader; nothing is returned or rethrown.
        /// </summary>
        public void DownloadFileBySHA(string url, string downloadPath, FileDownloader fileDownloader)
        {
            try
            {
                   if (!new EmoticonDownloadRequest(url, downloadPath, fileDownloader).ExecuteWithRetry())
                        throw new Exception(DownloadState.WebException.ToString());

            }
            catch (Exception ex)
            {
                // A message that parses as a DownloadState name is kept as that state. Any other
                // exception message, such as one from the request itself, becomes WebException.
                DownloadState state;
                if (!Enum.TryParse(ex.Message, out state))
                    state = DownloadState.WebException;
                fileDownloader.State = state;

            }


        }
        
        /// <summary>
        /// Downloads a full file rather than a thumbnail.
        /// </summary>
        public void DownloadFile(long chatroomID, string url, string downloadPath, FileDownloader fileDownloader, long msgID, string fileName)
        {

            DownloadFile(chatroomID, url, downloadPath, fileDownloader, msgID, fileName, false);

        }
        public void DownloadFile(long chatroomID, string url, string downloadPath, FileDownloader fileDownloader, long msgID, string fileName, bool isThumbnail)
        {

            try
            {
                string filename = string.Empty;
                // For a thumbnail, the local name is the last path part of the URL, for example
                // "a/b/c.png" gives "c.png". That name is also pushed to the downloader. For a
                // full file the local filename stays empty, and only the fileName parameter
                // reaches the request.
                if (isThumbnail)
                {
                    filename = Path.GetFileName(url);
                    fileDownloader.FileName = filename;
                }

                // A thumbnail goes into the room's download folder from the store. A full file is
                // written exactly at the caller's downloadPath.
                string path = isThumbnail ? InfoStore.FileDownloadStore.GetDownloadFilePath(chatroomID, filename) : downloadPath;
                // A null or empty path is reported as CannotCreateDownloadFolder. An existing file
                // at the path stops the download before any network call.
                if (string.IsNullOrEmpty(path))
                    throw new Exception(DownloadState.CannotCreateDownloadFolder.ToString());

                if (InfoStore.FileDownloadStore.IsFileExist(path))
                    throw new Exception(DownloadState.FileAlreadyExist.ToString());
                string timeStamp = Timestamp.StringValue;
                // The text after the last '/' of the URL is the key asked for. For "x/y/abc" the
                // request is made for "abc". A URL without '/' uses the whole string.
                string[] filepath = url.Split('/');
                var ee = filepath[filepath.Length - 1];
                string ff = ee;
                
                ServerKeyRequest fileSha256 = new ServerKeyRequest(ff);
                // If the key request fails, the state is reported as WebException.
                if (fileSha256.ExecuteWithRetry())
                {
                    // The server time and the key from the key request are handed to the download
                    // request, so the key request must succeed first.
                    FileDownloadRequest fileDownloadTask = new FileDownloadRequest(
                        chatroomID,
                         msgID,
                         url,
                         fileName,
                         path,
                         isThumbnail,
                         fileDownloader,
                         fileSha256.ServerTime.ToString(),
                         fileSha256.encrytKey
                    );

                    if (!fileDownloadTask.ExecuteWithRetry())
                        throw new Exception(DownloadState.WebException.ToString());
                }
                else
                    throw new Exception(DownloadState.WebException.ToString());

            }
            catch (Exception ex)
            {
                // Same mapping as in DownloadFileBySHA: known state names from the throws above
                // are kept, and every other failure becomes WebException.
                DownloadState state;
                if (!Enum.TryParse(ex.Message, out state))
                    state = DownloadState.WebException;
                fileDownloader.State = state;

            }
        }

        public void DownloadOpenGraphImage(OgFileDownloader ogFileDownloader, long chatroomID, long msgID, OpenGraph og)
        {
            try
            {
                // A synchronous GET on the calling thread. GetResponse throws a WebException for
                // error statuses, which goes to the catch below.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(og.ImagePath);
                HttpWebResponse webrespone = (HttpWebResponse)webrequest.GetResponse();

                // Only a 200 reply is decoded and saved. The body must be an image System.Drawing
                // can read, or FromStream throws into the catch.
                if (webrespone.StatusCode == HttpStatusCode.OK)
                {
                    using (Stream stream = webrespone.GetResponseStream())
                    {
                        System.Drawing.Image webImg = System.Drawing.Image.FromStream(stream);

                        // The name depends only on the message ID, for example msgID 42 gives
                        // "42_OpenGraph". The image is always written in JPEG format under that
                        // name in the room's folder.
                        string filename = msgID + "_OpenGraph";
                        Context.Log.AppLog.Debug("openGraph down filename :{0}", filename);
                        string path = InfoStore.FileDownloadStore.GetDownloadFilePath(chatroomID, filename);
                        
                        webImg.Save(path, ImageFormat.Jpeg);
                        ogFileDownloader.State = DownloadState.Success;
                        ogFileDownloader.FilePath = path;
                        ogFileDownloader.OpenGraph = og;
                        // Listeners are told of the result both here and in the catch, after
                        // State, FilePath and OpenGraph are set.
                        ogFileDownloader.OnProgresChanged();
                    }
                    webrespone.Close();
                }
                
            }
            catch (Exception ex)
            {
                // A WebException's message is not a state name, so network failures end as the
                // WebException state.
                DownloadState state;
                if (!Enum.TryParse(ex.Message, out state))
                    state = DownloadState.WebException;
                ogFileDownloader.State = state;
                ogFileDownloader.OnProgresChanged();

            }

            
        }

        /// <summary>
        /// Returns the Count of the first reaction entry whose ReactionId equals emojiType. Returns
        /// 0 when the list is empty or nothing matches.
        /// </summary>
        public int EmojiCount(int emojiType)
        {
            if (ReactionList.Count < 1)
            {
                return 0;
            }
            InfoStore.ReactionEntry reactionEntry = ReactionList.FirstOrDefault(item => item.ReactionId == emojiType);

            if (reactionEntry != null)
            {
                return reactionEntry.Count;
            }
           
            return 0;
        }

        /// <summary>
        /// Each contact is expected to be a Contact, because its _userID is what is sent. The
        /// projection is lazy and is evaluated wherever RemoveMember enumerates it.
        /// </summary>
        public void RemoveMembers(IEnumerable<IContact> removedUri)
        {
            SquareApiManager.Instance.RemoveMember(ChatroomID, removedUri.Select(c => (c as Contact)._userID));
        }

        /// <summary>
        /// newOwner is expected to be a Participant, whose _userID is sent.
        /// </summary>
        public void ChangeOwner(IParticipant newOwner)
        {
            // The result of the server call is not reported back.
            SquareApiManager.Instance.ChangeOwner(_chatroomID, (newOwner as Participant)._userID);
        }

        /// <summary>
        /// Acknowledges a received message. It first acknowledges, oldest first, the newest
        /// unacknowledged message from each other sender in this room within the last two days. For
        /// example, for a message from C with A's newest at t=9 and B's newest at t=7, it acks B's,
        /// then A's, then msgID.
        /// </summary>
        public void ReadAck(long msgID)
        {
            InfoStore.ReceivedMessageEntry entry = InfoStore.ChatMessageStore.GetReceivedMessage(msgID);

            // An ID missing from the store sends nothing.
            if (entry == null)
            {
                Context.Log.AppLog.Debug("<LeaveChatroom>!ReceivedMessage! ,chatroomID:{0},msgID{1}", ChatroomID, msgID);
                return;
            }
            // An already acknowledged message is never acked to the server again. It is only
            // re-marked locally, and only while the room still has unread messages.
            if (entry.Acked)
            {
                if (UnreadCount != 0)
                {
                    InfoStore.ChatMessageStore.SetReceivedMessageReadAcked(this, msgID, entry.SentTime);

                }
                return;
            }
            // Room 100 is only marked read locally; no acknowledgement goes to the server.
            if (ChatroomID == 100L)
            {
                InfoStore.ChatMessageStore.SetReceivedMessageReadAcked(this, msgID, entry.SentTime);

                return;
            }

            // The two-day cut-off is taken from the local clock in milliseconds. Only messages
            // sent after it are considered.
            long serverStoredTime = Timestamp.DateTimeToUnixTime(DateTime.Now.AddDays(-2), Timestamp.TimestampType.MiliSecond);
            IEnumerable<InfoStore.ReceivedMessageEntry> result = from m in InfoStore.ChatMessageStore.ReceivedMessageStorage.Values
                                                                 where m.SentTime > serverStoredTime && m.ChatroomId == this.ChatroomID && (entry.Sender != m.Sender)
                                                                 select m;

            if (result != null)
            {
                // Groups the window's messages by sender and keeps each sender's newest.
                IEnumerable<InfoStore.ReceivedMessageEntry> destinationResult = result.GroupBy(m => m.Sender).Select(u => u.OrderByDescending(
            m => m.SentTime).FirstOrDefault());
            
                if (destinationResult == null)
                    return;
                // Sending in ascending send time keeps the acks in message order. Entries already
                // acked are skipped.
                foreach (var v in destinationResult.OrderBy(m => m.SentTime))
                {
                    if (v != null && v.Acked == false)
                    {
                        SquareApiManager.Instance.ReadAck(this.ChatroomID, v.MessageId);
                    }
                }
                    
            }
            // The requested message is acked last, after the other senders' newest messages.
            SquareApiManager.Instance.ReadAck(this.ChatroomID, msgID);
        }
        /// <summary>
        /// An ID not in the sent store raises the done event with failure at once, and the server
        /// is not asked. Otherwise the recall goes out with its flag false.
        /// </summary>
        public void RecallMessage(long msgID)
        {
            InfoStore.SentMessageEntry sentMessage = InfoStore.ChatMessageStore.GetSentMessage(msgID);

            if (sentMessage == null)
            {
                FireRecallMessageDone(false, msgID, 0, false);
                return;
            }

            SquareApiManager.Instance.RecallMessage(this.ChatroomID, msgID, false);
        }

        /// <summary>
        /// Sends the same request as RecallReserveMessage without first looking the message up in
        /// the sent store.
        /// </summary>
        public void UnSendMessage(long msgID)
        {
            SquareApiManager.Instance.RecallMessage(this.ChatroomID, msgID, true);
        }

        /// <summary>
        /// Returns the value from Chat when it succeeds. When Chat throws, the error is logged, no
        /// initiated event is raised, and msgID comes back unchanged.
        /// </summary>
        public long SendImMessage(

            string msg,
            MessageType msgType,
            long msgID,
            long botUserId,
            List<long> mentionList,
            string additionalTxt)
        {
            try
            {
                long result = SquareApiManager.Instance.Chat(
                    this.ChatroomID, msg, msgID, botUserId, msgType, mentionList,additionalTxt);

                // The initiated event is raised only after Chat returned without throwing, always
                // with code 0 and "OK".
                this.FireSendImMessageInitiated(true, msg, msgID, msgType, 0, "OK");
                return result;
            }
            catch (System.Exception e)
            {
                Context.Log.AppLog.Error(e.ToString());
            }
            // Reached only after an exception, so callers get back their own msgID.
            return msgID;
        }

        /// <summary>
        /// Same flow as the overload above, but it carries a reserved time instead of additional
        /// text.
        /// </summary>
        public long SendImMessage(

            string msg,
            MessageType msgType,
            long msgID,
            long botUserId,
            long reservedTime,
            List<long> mentionList
            )
        {
            try
            {
                long result = SquareApiManager.Instance.Chat(this.ChatroomID, msg, msgID, botUserId, reservedTime, msgType, mentionList);

                this.FireSendImMessageInitiated(true, msg, msgID, msgType, 0, "OK");
                return result;
            }
            catch (System.Exception e)
            {
                Context.Log.AppLog.Error(e.ToString());
            }
            return msgID;
        }

        /// <summary>
        /// Both bounds are inclusive. Sent entries of this room in the range that are not yet
        /// deleted are marked deleted. Received entries must also have Success set.
        /// </summary>
        public void ClearChatRecordOfPeriod(long fromTimestamp, long toTimestamp)
        {
            var sentMessageToDeleted = InfoStore.ChatMessageStore.SentMessageStorage.Values.Where(
                m =>
                {
                    bool matched =
                        m.SentTime >= fromTimestamp &&
                        m.SentTime <= toTimestamp &&
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted;
                    return matched;
                });

            var receivedMessageToDeleted = InfoStore.ChatMessageStore.ReceivedMessageStorage.Values.Where(
                m =>
                {
                    bool matched =
                        m.SentTime >= fromTimestamp &&
                        m.SentTime <= toTimestamp &&
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted &
                        m.Success;
                    return matched;
                });

            foreach (var m in sentMessageToDeleted)
            {
                InfoStore.ChatMessageStore.SetSentMessageDeleted(this.ChatroomID, m.MessageId, true);
            }

            foreach (var m in receivedMessageToDeleted)
            {
                InfoStore.ChatMessageStore.SetReceivedMessageDeleted(this.ChatroomID, m.MessageId, true);
            }

            // long.MinValue and long.MaxValue mean open ends. They are clamped to 0 and to now in
            // milliseconds only for the server request, after the local marking used the raw
            // values. For example, (long.MinValue, long.MaxValue) clears everything locally and
            // asks the server for 0..now.
            if (fromTimestamp == long.MinValue)
            {
                fromTimestamp = 0;
            }
            if (toTimestamp == long.MaxValue)
            {
                toTimestamp = DateTime.Now.GetTimestampInMiliSecond();
            }

            SquareApiManager.Instance.DeleteMessage(this.ChatroomID, fromTimestamp, toTimestamp);
        }

        /// <summary>
        /// Marks deleted the entries of this room sent strictly before timestamp. Received entries
        /// must also have Success set.
        /// </summary>
        public void ClearChatRecordAfterTime(long timestamp)
        {
            long start = long.MinValue;

            var sentMessageToDeleted = InfoStore.ChatMessageStore.SentMessageStorage.Values.Where(
                m =>
                {
                    bool matched =
                        m.SentTime < timestamp &&
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted;
                    return matched;
                });

            var receivedMessageToDeleted = InfoStore.ChatMessageStore.ReceivedMessageStorage.Values.Where(
                m =>
                {
                    bool matched =
                        m.SentTime < timestamp &&
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted &
                        m.Success;
                    return matched;
                });

            foreach (var m in sentMessageToDeleted)
            {
                InfoStore.ChatMessageStore.SetSentMessageDeleted(this.ChatroomID, m.MessageId, true);
            }

            foreach (var m in receivedMessageToDeleted)
            {
                InfoStore.ChatMessageStore.SetReceivedMessageDeleted(this.ChatroomID, m.MessageId, true);
            }

            // The server range starts at long.MinValue as is; it is not clamped to 0 as in
            // ClearChatRecordOfPeriod.
            SquareApiManager.Instance.DeleteMessage(this.ChatroomID, start, timestamp);
        }


        /// <summary>
        /// Changes only the local store; no server request is made here. Sent entries are matched
        /// by two queries that mix send time against timestamp and ReservedTime against
        /// timestamp_reserve.
        /// </summary>
        public void ClearChatRecordBeforeTime(long timestamp, long timestamp_reserve)
        {
            var sentMessageToDeleted = InfoStore.ChatMessageStore.SentMessageStorage.Values.Where(
                m =>
                {
                    // Matches an unreserved entry sent before timestamp, or a reserved entry due
                    // at or before timestamp_reserve. When timestamp_reserve is positive, it also
                    // matches an unreserved entry sent at or after timestamp. With
                    // timestamp_reserve 0 the middle case cannot match, because it needs
                    // ReservedTime both above 0 and at most 0.
                    bool matched =
                        ((m.ReservedTime == 0 && m.SentTime < timestamp) || (m.ReservedTime > 0 && m.ReservedTime <= timestamp_reserve) || (timestamp_reserve > 0 && m.ReservedTime == 0 && m.SentTime >= timestamp)) &&
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted;
                    return matched;
                });

            // Received entries sent before timestamp that were not recalled and were delivered
            // successfully.
            var receivedMessageToDeleted = InfoStore.ChatMessageStore.ReceivedMessageStorage.Values.Where(
                m =>
                {
                    bool matched =
                        m.SentTime < timestamp &&
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted &
                        !m.Recalled &&
                        m.Success;
                    return matched;
                });

            var sentMessageToDeletedForReserved = InfoStore.ChatMessageStore.SentMessageStorage.Values.Where(
                m =>
                {

                    // With timestamp_reserve 0, this matches anything sent at or after timestamp
                    // or any reserved entry. So with the first query it covers unreserved entries
                    // of every time and all entries with a positive ReservedTime. With a positive
                    // timestamp_reserve, it matches entries reserved for exactly that time sent at
                    // or after timestamp, or reserved for later.
                    bool matched =
                        ((timestamp_reserve == 0 && (m.SentTime >= timestamp || m.ReservedTime > timestamp_reserve)) ||
                        (timestamp_reserve > 0 && ((m.ReservedTime == timestamp_reserve && m.SentTime >= timestamp) || m.ReservedTime > timestamp_reserve))) &&
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted;
                    return matched;
                });

            var receivedMessageToDeletedForRecallAfter = InfoStore.ChatMessageStore.ReceivedMessageStorage.Values.Where(
                m =>
                {
                    bool matched =
                        m.SentTime >= timestamp &&
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted &&
                        !m.Recalled &&
                        m.Success;
                    return matched;
                });

            foreach (var m in sentMessageToDeletedForReserved)
            {
                InfoStore.ChatMessageStore.SetSentMessageDeleted(this.ChatroomID, m.MessageId, true);
            }

            foreach (var m in sentMessageToDeleted)
            {
                InfoStore.ChatMessageStore.SetSentMessageDeleted(this.ChatroomID, m.MessageId, true);
            }

            foreach (var m in receivedMessageToDeleted)
            {
                InfoStore.ChatMessageStore.SetReceivedMessageDeleted(this.ChatroomID, m.MessageId, true);
            }
        }




        /// <summary>
        /// Returns a lazy query. It is evaluated against the store each time the caller enumerates
        /// it.
        /// </summary>
        public IEnumerable<SentMessageEntry> SearchSentMessage(string keyword)
        {
            var sentMessageToDeleted = InfoStore.ChatMessageStore.SentMessageStorage.Values.Where(
                m =>
                {
                    // && binds tighter than ||, so there are two alternatives. The first: the
                    // content, case-insensitively, contains the keyword, and the message is TEXT
                    // or an NCUSTOM file message. The second: the file name contains the
                    // HTML-decoded keyword, and the message is MEDIA or an NCUSTOM file message.
                    // keyword must not be null.
                    bool matched =
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted &&
                        (
                                RegexHelper.GetOriginalMsgForSearchKeyword(m.Content).ToUpper().Contains(keyword.ToUpper()) &&
                            (m.MessageType == evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.TEXT ||
                             m.MessageType == evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.NCUSTOM && m.Content.Contains(FileMessgeStartingKeywordsPattern ))
                            ||
                           RegexHelper.GetOriginalMsgForSearchKeyword(m.FileName).ToUpper().Contains(System.Web.HttpUtility.HtmlDecode(keyword).ToUpper()) &&
                            (m.MessageType == evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.MEDIA ||
                            m.MessageType == evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.NCUSTOM && m.Content.Contains(FileMessgeStartingKeywordsPattern))
                        );
                    return matched;
                });

            return sentMessageToDeleted;
        }

        /// <summary>
        /// Same matching as SearchSentMessage, over received entries.
        /// </summary>
        public IEnumerable<ReceivedMessageEntry> SearchReceivedMessage(string keyword)
        {
            var receivedMessageToDeleted = InfoStore.ChatMessageStore.ReceivedMessageStorage.Values.Where(
                m =>
                {
                    bool matched =
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted &&
                        (
                                RegexHelper.GetOriginalMsgForSearchKeyword(m.Content).ToUpper().Contains(keyword.ToUpper()) &&
                            (m.MessageType == evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.TEXT ||
                             m.MessageType == evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.NCUSTOM && m.Content.Contains(FileMessgeStartingKeywordsPattern ))
                            ||
                           RegexHelper.GetOriginalMsgForSearchKeyword(m.FileName).ToUpper().Contains(System.Web.HttpUtility.HtmlDecode(keyword).ToUpper()) &&
                            (m.MessageType == evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.MEDIA ||
                            m.MessageType == evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.NCUSTOM && m.Content.Contains(FileMessgeStartingKeywordsPattern))
                        );
                    return matched;
                });

            return receivedMessageToDeleted;
        }

        /// <summary>
        /// Despite clearing nothing itself, this returns a lazy query of this room's undeleted sent
        /// entries sent before baseTime. The stored timestamps are converted to DateTime for the
        /// comparison.
        /// </summary>
        public IEnumerable<SentMessageEntry> ClearSentMessage(DateTime baseTime)
        {
            var sentMessageToDeleted = InfoStore.ChatMessageStore.SentMessageStorage.Values.Where(
                m =>
                {
                    bool matched =
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted &&
                        (Timestamp.TimestampToDateTime(m.SentTime) < baseTime);
                    return matched;
                });

            return sentMessageToDeleted;
        }

        /// <summary>
        /// Same as ClearSentMessage, over received entries; nothing is marked deleted here.
        /// </summary>
        public IEnumerable<ReceivedMessageEntry> ClearReceivedMessage(DateTime baseTime)
        {
            var receivedMessageToDeleted = InfoStore.ChatMessageStore.ReceivedMessageStorage.Values.Where(
                m =>
                {
                    bool matched =
                        m.ChatroomId == this.ChatroomID &&
                        !m.Deleted &&
                        (Timestamp.TimestampToDateTime(m.SentTime) < baseTime);
                    return matched;
                });

            return receivedMessageToDeleted;
        }


        public void ChangeAlramOn(bool isUseAlram)
        {
            SquareApiManager.Instance.ChangeAlramOn(_chatroomID, isUseAlram);

        }

        /// <summary>
        /// Marks NCUSTOM message content that carries a file, so searches match it by file name.
        /// </summary>
        private const string FileMessgeStartingKeywordsPattern = "$file$";

        /// <summary>
        /// Monologue sends carry no bot (0) and no mentions. Passing additional text selects the
        /// overload with it.
        /// </summary>
        long IMonologue.SendImMessage(string msg, MessageType msgType, long msgId, string additionalTxt)
        {
            return SendImMessage(msg, msgType, msgId, 0, null, additionalTxt);
        }

        /// <summary>
        /// A reserved time selects the overload that carries one, with no bot and no mentions.
        /// </summary>
        long IMonologue.SendImMessage(string msg, MessageType msgType, long msgId, long reservedTime)
        {
            return SendImMessage(msg, msgType, msgId, 0, reservedTime, null);
        }

        /// <summary>
        /// Acknowledges the newest received message; false when the room has none.
        /// </summary>
        public bool ReadAck()
        {
            ISquareMessage last = GetLastReceivedMessage();
            if (last == null)
                return false;

            // Goes through the full ReadAck path, so an already acknowledged message sends nothing
            // to the server, yet true is still returned.
            ReadAck(last.MessageId);
            return true;
        }

        /// <summary>
        /// Same recall request as RecallMessage, flagged as a reserved message.
        /// </summary>
        public void RecallReserveMessage(long msgID)
        {
            if (InfoStore.ChatMessageStore.GetSentMessage(msgID) == null)
            {
                FireRecallMessageDone(false, msgID, 0, true);
                return;
            }

            SquareApiManager.Instance.RecallMessage(this.ChatroomID, msgID, true);
        }

        /// <summary>
        /// The state change is persisted before the accepted event is raised, so handlers see the
        /// stored values.
        /// </summary>
        public void AcceptIncomingSession()
        {
            ChatroomState = ChatroomState.Normal;
            NeedIncomingSesssionNoti = false;
            PersistProperties();
            FireIncomingImSessionAccepted();
        }

        /// <summary>
        /// Rejecting is ending the session. The reason only decides the result code in the
        /// initiated event.
        /// </summary>
        public void RejectIncomingSession(RejectOrTerminateReason reason)
        {
            EndImSession(reason);
        }

        /// <summary>
        /// Announces the end with its reason, then leaves the room on the server; the reply raises
        /// EndImSessionDone.
        /// </summary>
        public void EndImSession(RejectOrTerminateReason reason = RejectOrTerminateReason.NotSpecified)
        {
            FireEndImSessionInitiated(true, ToResultCode(reason));
            SquareApiManager.Instance.EndChat(_chatroomID);
        }

        /// <summary>
        /// Decline and DeclineEverywhere both give Decline. NotSpecified and any other value give
        /// None.
        /// </summary>
        private static ResultCode ToResultCode(RejectOrTerminateReason reason)
        {
            switch (reason)
            {
                case RejectOrTerminateReason.Busy: return ResultCode.BusyHere;
                case RejectOrTerminateReason.Decline:
                case RejectOrTerminateReason.DeclineEverywhere: return ResultCode.Decline;
                case RejectOrTerminateReason.Forwarded: return ResultCode.SeeOther;
                case RejectOrTerminateReason.NotAcceptable: return ResultCode.NotAcceptableHere;
                case RejectOrTerminateReason.Timeout: return ResultCode.RequestTimeout;
                case RejectOrTerminateReason.Unavailable: return ResultCode.TemporarilyUnavailable;
                default: return ResultCode.None;
            }
        }

        /// <summary>
        /// Leaving sends the same EndChat as EndImSession, but raises no initiated event.
        /// </summary>
        public void LeaveImSession()
        {
            SquareApiManager.Instance.EndChat(_chatroomID);
        }

        public void LeaveConference()
        {
            SquareApiManager.Instance.EndChat(_chatroomID);
        }

        public void LeaveMonologue()
        {
            SquareApiManager.Instance.EndChat(_chatroomID);
        }

        /// <summary>
        /// DestroyChatroom, unlike EndChat, is used by all three Destroy methods for every room
        /// type.
        /// </summary>
        public void DestroyImSession()
        {
            SquareApiManager.Instance.DestroyChatroom(_chatroomID);
        }

        public void DestroyConference()
        {
            SquareApiManager.Instance.DestroyChatroom(_chatroomID);
        }

        public void DestroyMonologue()
        {
            SquareApiManager.Instance.DestroyChatroom(_chatroomID);
        }

        /// <summary>
        /// The view of the room is closed: typing updates stop, and the next AllowChat asks the
        /// server again.
        /// </summary>
        public void Close()
        {
            ((ISession)this).UnsubscribeTypingStatus();
            AllowChatRequested = false;
        }

        /// <summary>
        /// Accepts by default. false rejects with Decline.
        /// </summary>
        public void Accept(bool isAccept = true)
        {
            if (isAccept)
                AcceptIncomingSession();
            else
                RejectIncomingSession(RejectOrTerminateReason.Decline);
        }

        public void Reject(RejectOrTerminateReason reason)
        {
            RejectIncomingSession(reason);
        }

        /// <summary>
        /// Invites into this room; inviting into a one-to-one room turns it into a group on the
        /// server. The bot IDs, the backdating code, the video-chat channel and the users to call
        /// travel in the same request.
        /// </summary>
        public void Invite(string[] inviteeUri, long[] botId, int msgBeforeInviteCode, string vchatChannelId, IEnumerable<long> acCallList)
        {
            // A null bot list is sent as an empty array.
            var task = new ConferenceInviteTask(this, inviteeUri, botId ?? new long[0], msgBeforeInviteCode, vchatChannelId, acCallList);
            task.TrySend(false);
        }

        /// <summary>
        /// The room becomes a group by inviting more people into it; it keeps its ID and records
        /// the escalation.
        /// </summary>
        public void EscalateToConference(string localConferenceID, string[] invitees)
        {
            LocalConferenceID = localConferenceID;
            OriginalChatroomID = _chatroomID;
            IsEscalation = true;
            PersistProperties();

            // No bots, a backdating code of -1, an empty video-chat channel and no call list; the
            // escalation fields are already persisted when this is sent.
            Invite(invitees, null, -1, string.Empty, null);
        }

        public void Remove(IEnumerable<IContact> removedUri)
        {
            RemoveMembers(removedUri);
        }

        /// <summary>
        /// Only the owner of a group room may remove someone, and never the owner.
        /// </summary>
        public bool CanRemoveParticipant(string removedParticipantUri)
        {
            if (!IsOwner || !(ChatroomType == ChatType.GROUP || ChatroomType == ChatType.BROADCAST || ChatroomType == ChatType.OPEN))
                return false;

            // The participant is found by exact Uri. An unknown Uri, or one that isn't a
            // Participant, gives false, as does the owner's own user ID.
            var target = Participants.FirstOrDefault(p => p.Uri == removedParticipantUri) as Participant;
            return target != null && target._userID != _owner;
        }

        /// <summary>
        /// Sends a title change and a nickname change, each only when it differs from the current
        /// one.
        /// </summary>
        public void ChangeTitle(string newTitle, string newMyNickname)
        {
            if (!string.IsNullOrEmpty(newTitle) && newTitle != OriginTitle)
                new ChatroomTitleHandler(_chatroomID, newTitle).TrySend(false);

            // Only null skips the nickname; an empty string that differs from Nickname is still
            // sent. The title, by contrast, skips empty values and compares against OriginTitle.
            if (newMyNickname != null && newMyNickname != Nickname)
                new ChatroomTitleHandler(_chatroomID, newMyNickname, true).TrySend(false);
        }

        public void SendComposingState()
        {
            SendTypingState(TcpMessageConstants.ActionComposing);
        }

        public void SendIdleState()
        {
            SendTypingState(TcpMessageConstants.ActionPaused);
        }

        private void SendTypingState(string state)
        {
            // Rooms 0 and 100 have no server room, as in SubscribeTypingStatus.
            if (_chatroomID == INVALID_CHATROOM_ID || _chatroomID == 100)
                return;

            new TypingNotifyTask(_chatroomID, state, IsTypingContentType.CONTENT_TEXT, 0).TrySend(false);
        }

        public void ChangeAlramStatus(bool isUseAlram)
        {
            ChangeAlramOn(isUseAlram);
        }

        public void AddAnnouncement(string notiMsg, string notiMsgTrans)
        {
            new ChatroomAnnouncementHandler(_chatroomID, notiMsg, notiMsgTrans).TrySend(false);
        }

        public void ChangeAnnouncementVisible(bool isVisible)
        {
            ChatroomAnnouncementInfoStore.ChangeChatroomAnnouncementVisible(_chatroomID, isVisible);
        }

        /// <summary>
        /// The stored announcement; when none is stored it is fetched from the server first.
        /// </summary>
        public ChatroomAnnouncementPersistanceEntry GetAnnouncement()
        {
            var announcement = ChatroomAnnouncementInfoStore.GetChatroomAnnouncement(_chatroomID);
            // The store is read again only when the fetch succeeded. If it still has nothing, null
            // is returned.
            if (announcement == null && new GetChatAnnouncementRequest(_chatroomID).ExecuteWithRetry())
                announcement = ChatroomAnnouncementInfoStore.GetChatroomAnnouncement(_chatroomID);

            return announcement;
        }

        public void RemoveAnnouncement()
        {
            ChatroomAnnouncementInfoStore.RemoveChatroomAnnouncemet(_chatroomID);
        }

        /// <summary>
        /// The status is stored before listeners are told, so they read the new value.
        /// </summary>
        public void UpdateVChatStatus(VChatJoinStatus status)
        {
            VChatJoinStatus = status;
            FireVChatStatusUpdated(_chatroomID);
        }
    }
}
