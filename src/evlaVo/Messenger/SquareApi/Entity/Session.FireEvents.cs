/*
 * Creates and deduplicates chat-room Session objects, starts file, emoticon and OpenGraph
 * downloads, finds participants, and raises the session's events. Each Create factory fills a new
 * Session from its source and then registers it in ChatroomStore; if the store already holds that
 * room ID, the stored instance is returned instead, so callers share one object per room. Download
 * methods hand back a downloader already marked InProgress, and the work updates its state later,
 * either inline or on a background task. Event raisers build argument objects and pass them
 * through DelegateExpansion.CrossInvoke; some first update last-message state, reaction data or
 * persisted flags. OnChatMessageReceived ties these together under _notiLock: it resolves the
 * sender, updates the last message, raises the incoming-session notice when needed, and then
 * raises the message event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.Helper;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.OpenGraph;
using evlaVo.Messenger.Utility.Resource;
using Presence2;
using AllowChatReply = evlaVo.Messenger.SquareApi.TcpMessage.Gpb.AllowChatReply;

namespace evlaVo.Messenger.SquareApi.Entity
{
    internal partial class Session : NotifyPropertyChangedImpl, IConference, ISession, IMonologue
    {
        /// <summary>
        /// Builds a session from explicit values; the ChatType maps to a SessionType through
        /// GetSessionType, and alarms default to on.
        /// </summary>
        internal static Session Create(ChatType type, long chatroomID, IEnumerable<long> memberIDs, long ownerID,
            int openChatType, string openChatName,string openCode,string openChatDescription = "",bool isAlramOn = true)
        {
            Session session = new Session
            {
                ChatroomType = type,
                Type = GetSessionType(type),
                ChatroomID = chatroomID,
                Owner = ownerID,
                IsFavorite = false,
                OriginTitle = openChatName,
                OpenChatId = openCode,
                OpenChatDescription = openChatDescription,
                OpenChatType = openChatType,
                IsUseAlarm = isAlramOn
            };

            if (memberIDs != null)
            {
                // Duplicate and zero IDs are dropped before participants are added, so an input of
                // [5, 5, 0, 7] adds participants 5 and 7.
                List<long> participantIds =
                    memberIDs.Distinct().Select(id => id).Where(id => id != 0).ToList();
                IEnumerable<Participant> participantList = session.AddMultipleParticipant(participantIds, true);
            }

            // A session with room ID 0 is not registered and is returned on its own.
            if (session.ChatroomID != 0)
            {
                // AddChatroom returning false means the room is already stored; the new object is
                // discarded and the stored one is returned without the values set above.
                if (!ChatroomStore.AddChatroom(session))
                {
                    session = ChatroomStore.FindSession(session.ChatroomID);
                }
            }

            return session;
        }

        /// <summary>
        /// Builds a session from an HTTP room-info entry, then switches to the stored broadcast or
        /// room instance when one exists.
        /// </summary>
        internal static Session Create(ChatRoomInfoEntry entry)
        {
            Session session = new Session();

            // The alarm flag comes from persisted settings rather than the entry, and it is read
            // before MergeInfo runs.
            GetAlarmFlag(session, entry.ServerChatRoomId);

            session.MergeInfo(entry, true);

            if (session.IsReceivingBroadcastChatroom)
            {
                // http response로 받는 경우, 브로드캐스트는 현재 로비 1개만 받기 때문에 고정
                Session sessionInCache = ChatroomStore.FindSession(100L);

                if (sessionInCache != null)
                {
                    // The stored broadcast session replaces the new one, so the info merged above
                    // is not applied to it.
                    session = sessionInCache;
                }
                else
                {
                    // With no stored broadcast session, the new object takes the server's room ID
                    // so that it can be registered below.
                    session.ChatroomID = entry.ServerChatRoomId;
                }

                // Takes the newest cached message up to now (a limit of 1) to restore the room's
                // last-message preview.
                ISquareMessage lastBroadcastMessage = session.GetCachedMessages(DateTime.Now, 1).FirstOrDefault();

                // NOTI and VCHAT messages do not become the preview; in that case the existing
                // last-message fields are kept.
                if (lastBroadcastMessage != null && lastBroadcastMessage.Type != MsgType.NOTI && lastBroadcastMessage.Type != MsgType.VCHAT)
                {
                    session.LastMsgId = lastBroadcastMessage.MessageId;
                    session.LastMsgBody = lastBroadcastMessage.Content;
                    session.LastMsgType = lastBroadcastMessage.Type;
                    session.LastMsgMediaType = lastBroadcastMessage.MediaType;
                    session.LastMsgUrl = lastBroadcastMessage.Url;
                    session.LastMsgFileName = lastBroadcastMessage.FileName;
                    session.LastCpaasMsgType = lastBroadcastMessage.CpaasType;
                    // Stored as UTC Unix time in milliseconds, so 1970-01-01 00:00:01 UTC becomes
                    // 1000.
                    session.LastMsgTime = lastBroadcastMessage.SentTime.ToUniversalTime().DateTimeToUnixTime(Timestamp.TimestampType.MiliSecond);
                }
            }

            if (session.ChatroomID != 0)
            {
                // As in the other Create, a room the store already holds is returned as cached.
                if (!ChatroomStore.AddChatroom(session))
                {
                    session = ChatroomStore.FindSession(session.ChatroomID);
                }
            }

            return session;
        }

        /// <summary>
        /// Builds a session from a TCP AllowChatReply. The alarm flag comes from the reply, unlike
        /// the HTTP path, and the caller decides whether member info is merged.
        /// </summary>
        internal static Session Create(ChatType chatType, AllowChatReply reply, bool mergeMemberInfo)
        {
            Session session = new Session();
            session.IsUseAlarm = reply.IsAlarmOn;
            session.ChatroomType = chatType;
            session.MergeInfo(reply, mergeMemberInfo);

            if (session.IsReceivingBroadcastChatroom)
            {
                // broadcast receiving lobby, 고정식 1개만 하니까.
                Session sessionInCache = ChatroomStore.FindSession(100L);

                if (sessionInCache != null)
                {
                    session = sessionInCache;
                }
                else
                {
                    session.ChatroomID = reply.ChatroomId;
                }

                ISquareMessage lastBroadcastMessage = session.GetCachedMessages(DateTime.Now, 1).FirstOrDefault();

                if (lastBroadcastMessage != null && lastBroadcastMessage.Type != MsgType.NOTI && lastBroadcastMessage.Type != MsgType.VCHAT)
                {
                    session.LastMsgId = lastBroadcastMessage.MessageId;
                    session.LastMsgBody = lastBroadcastMessage.Content;
                    session.LastMsgType = lastBroadcastMessage.Type;
                    session.LastMsgMediaType = lastBroadcastMessage.MediaType;
                    session.LastMsgUrl = lastBroadcastMessage.Url;
                    session.LastMsgFileName = lastBroadcastMessage.FileName;
                    session.LastCpaasMsgType = lastBroadcastMessage.CpaasType;
                    session.LastMsgTime = lastBroadcastMessage.SentTime.ToUniversalTime().DateTimeToUnixTime(Timestamp.TimestampType.MiliSecond);
                }
            }

            // The && short-circuits, so AddChatroom is only tried for a nonzero room ID; on a
            // duplicate, the stored instance wins.
            if (session.ChatroomID != 0 && !(ChatroomStore.AddChatroom(session)))
            {
                session = ChatroomStore.FindSession(session.ChatroomID);
            }
            return session;
        }

        /// <summary>
        /// Writes the backing field directly, so the persisted value is loaded without going
        /// through the IsUseAlarm setter.
        /// </summary>
        private static void GetAlarmFlag(Session s, long chatroomID)
        {
            s._isUseAlarm = SessionPersistence.IsAlarmEnabled(chatroomID);
        }

        /// <summary>
        /// Returns the downloader at once. Its State becomes Success or WebException when the
        /// helper finishes.
        /// </summary>
        internal FileDownloader DownloadEmoticonFile(string url, string fileName, string downloadPath, bool sync = false)
        {
            AppLog.Debug("[{0}] Download Emoticon. url={1}", fileName, url);

            FileDownloader fileDownloader = new FileDownloader(this, fileName, downloadPath);
            // Set before the work starts so the caller never sees an unset state, even on the
            // async path.
            fileDownloader.State = DownloadState.InProgress;

            var task =
                new Action(() => fileDownloader.State = EmoticonHelper.DownloadEmoticonDataAndMetaData(url, fileName, downloadPath) ? DownloadState.Success : DownloadState.WebException);

            // With sync the download runs on the caller's thread and State is final on return;
            // otherwise the returned object may still be InProgress.
            if (sync) task();
            else SquareApiManager.SafeTaskStart(task, TaskCreationOptions.None);

            return fileDownloader;
        }

        /// <summary>
        /// Delegates the transfer to DownloadFileStore, which receives the downloader and reports
        /// progress and result through it.
        /// </summary>
        internal FileDownloader DownloadFile(long chatroomID, long msgID, string url, string fileName, long size, string downloadPath, bool isThumbnail, bool sync = false)
        {
            AppLog.Debug("[{0},{1}] Download {2} file. url={3}, sync={4}", msgID, isThumbnail ? "Thumbnail" : "data", fileName, url, sync);

            FileDownloader fileDownloader = new FileDownloader(this, fileName, size);
            fileDownloader.State = DownloadState.InProgress;

            var task =
                new Action(() =>
                    SquareApiManager.DownloadFileStore.DownloadFile(chatroomID, msgID, url, fileName, downloadPath, isThumbnail,
                        fileDownloader));

            if (sync) task();
            else SquareApiManager.SafeTaskStart(task, TaskCreationOptions.None);

            return fileDownloader;
        }

        /// <summary>
        /// ISession takes a message ID; the size comes from the stored message when there is one.
        /// </summary>
        FileDownloader ISession.DownloadFile(string url, string fileName, long msgID, string downloadPath, bool isThumbnail)
        {
            // When the message is not in the store, the expected size passed on is 0.
            ISquareMessage message = GetMessageById(msgID);
            return DownloadFile(_chatroomID, msgID, url, fileName, message == null ? 0 : message.Size, downloadPath, isThumbnail);
        }

        FileDownloader ISession.DownloadFile(string url, string fileName, long msgID, string downloadPath)
        {
            // This overload always downloads the full file, not the thumbnail.
            return ((ISession)this).DownloadFile(url, fileName, msgID, downloadPath, false);
        }

        /// <summary>
        /// IConference and IMonologue take the file size and no message ID.
        /// </summary>
        FileDownloader IConference.DownloadFile(string url, string fileName, long size, string downloadPath, bool isThumbnail)
        {
            // Message ID 0 is passed because these interfaces identify the file by size only.
            return DownloadFile(_chatroomID, 0, url, fileName, size, downloadPath, isThumbnail);
        }

        FileDownloader IMonologue.DownloadFile(string url, string fileName, long size, string downloadPath, bool isThumbnail)
        {
            return DownloadFile(_chatroomID, 0, url, fileName, size, downloadPath, isThumbnail);
        }

        FileDownloader ISession.DownloadEmoticonFile(string url, string fileName, string downloadPath)
        {
            // Always asynchronous through this interface.
            return DownloadEmoticonFile(url, fileName, downloadPath, false);
        }

        OgFileDownloader ISession.DownloadFile(OpenGraph og, long msgID)
        {
            return DownloadOpenGraphImage(_chatroomID, msgID, og);
        }

        /// <summary>
        /// OpenGraph images always download on a background task; unlike the file paths, there is
        /// no sync option.
        /// </summary>
        internal OgFileDownloader DownloadOpenGraphImage(long chatroomID, long msgID, OpenGraph og)
        {
            AppLog.Debug("[{0}] Download OpenGraph img. path={1}", msgID, og.ImagePath);

            // The room and message IDs are passed as their decimal strings.
            OgFileDownloader ogFileDownloader =
                new OgFileDownloader(this, chatroomID.ToString(), msgID.ToString());
            ogFileDownloader.State = DownloadState.InProgress;

            var task =
                new Action(() => SquareApiManager.ImageDownloadStore.DownloadImage(chatroomID, msgID, og, ogFileDownloader));
            SquareApiManager.SafeTaskStart(task, TaskCreationOptions.None);

            return ogFileDownloader;
        }

        /// <summary>
        /// Linear search of Participants by user ID; entries that are not Participant instances are
        /// skipped.
        /// </summary>
        internal Participant FindParticipant(long userID)
        {
            foreach (IParticipant participant in Participants)
            {
                var pa = (participant as Participant);
                if (pa != null && pa._userID == userID)
                {
                    return participant as Participant;
                }
            }

            // An unknown user ID does not return null here; a Participant is created for this
            // session and returned.
            var p = Participant.Create(userID, this);

            AppLog.Info("Session:{0}, Participant[{1}] Cached.", ChatroomID, p._userID);
            return p;
        }

        /// <summary>
        /// Returns participants in the order of the requested IDs, skipping IDs with no match.
        /// </summary>
        internal IEnumerable<Participant> FindMultipleParticipant(IEnumerable<long> userIDs)
        {
            List<Participant> participantList = new List<Participant>();
            List<IParticipant> copiedParticipantCollection;
            // The collection is copied under the lock so that the nested loops run on a stable
            // snapshot.
            lock (_participantCollectionLock)
            {
                copiedParticipantCollection = ParticipantCollection.ToList();
            }

            foreach (long userID in userIDs)
            {
                foreach (IParticipant participant in copiedParticipantCollection)
                {
                    if (((Contact)participant.Contact)._userID == userID)
                    {
                        participantList.Add(participant as Participant);
                        // Removing the match from the snapshot shortens later searches and yields
                        // each participant at most once, so [3, 3, 9] with only user 3 present
                        // returns one participant.
                        bool b = copiedParticipantCollection.Remove(participant);
                        break;
                    }
                }
            }

            return participantList;
        }
        #region [] Session Internal (@Type OnEvent)
        /// <summary>
        /// Raises the end-session-initiated event with the result and an optional reason code.
        /// </summary>
        internal void FireEndImSessionInitiated(bool success, ResultCode reason = ResultCode.None)
        {
            object ret = DelegateExpansion.CrossInvoke(endImSessionInitiatedHandler, this,
                                     new EndImSessionEventHandlerArgs(this, reason, success));
        }

        internal void FireEndImSessionDone(bool success, int code, string answerMessage)
        {
            // The end-session result is raised first, before the leave event specific to the room
            // type.
            DelegateExpansion.CrossInvoke(endImSessionDoneHandler, this,
                                          new EndImSessionEventHandlerArgs(this, code, answerMessage, success));

            // Leaving or destroying a group or memo room also ends here, so their own done events
            // are raised too.
            if (Type == SessionType.Conference)
                DelegateExpansion.CrossInvoke(leaveConferenceDoneHandler, this, new ConferenceEventArgs(this, success, code, null));
            else if (Type == SessionType.Monologue)
                DelegateExpansion.CrossInvoke(leaveMonologueDoneHandler, this, new MonologueEventArgs(this, success, code));
        }

        /// <summary>
        /// Raises a forwarded unread message after setting it as the room's last message.
        /// </summary>
        internal void FireForwardUnreadMessageReceived(InboxEntry entry)
        {
            IParticipant sender = FindParticipant(entry.Sender);

            SetLastMessage(entry, sender);

            bool forLeaveAck = false;
            ReceivedMessageEntry rm = ChatMessageStore.GetReceivedMessage(entry.MsgId);

            if (rm != null)
            {
                // A message found in the received-message store that is already acked sets
                // forLeaveAck, and the event then gets false; unknown or unacked messages give
                // true.
                forLeaveAck = rm.Acked;
            }

            DelegateExpansion.CrossInvoke(forwardUnreadMessageReceivedHandler, this, new ForwardUnreadMessageEventArgs(entry, sender, !forLeaveAck));
        }

        internal void FireIncomingImSessionAccepted()
        {
            string participantUri = string.Empty;

            // If RemoteParticipant cannot be resolved, the error is logged and the accepted event
            // still fires with an empty URI.
            try
            {
                participantUri = ((ISession)this).RemoteParticipant.Uri;
            }
            catch (Exception e)
            {
                AppLog.Error(e.ToString());
            }

            AppLog.Info("ChatroomID:{0}, Session Accepted.", _chatroomID);

            DelegateExpansion.CrossInvoke(incomingImSessionAcceptedHandler, this,
                new IncomingImSessionEventHandlerArgs(participantUri, this, true));
        }

        internal void FireIncomingImSessionRequested(IParticipant inviter)
        {
            // Group, broadcast and open rooms are raised as conference invites; all other room
            // types go out as a one-to-one incoming session.
            if (ChatroomType == ChatType.GROUP || ChatroomType == ChatType.BROADCAST || ChatroomType == ChatType.OPEN)
            {
                SingletonLazy<SquareApiManager>.Instance.OnIncomingConferenceInvite(this, inviter);
                return;
            }

            SingletonLazy<SquareApiManager>.Instance.RaiseIncomingImSession(this, inviter, true);
        }

        /// <summary>
        /// Handles one incoming chat message for this room. The returned flag is not set anywhere
        /// in this method.
        /// </summary>
        internal bool OnChatMessageReceived(long chatroomID, InboxEntry entry)
        {
            AppLog.Debug("ChatroomID:{0}, MSGID:{1}, SenderID:{2}, Time:{3}, Msg:{4}"
                                             , entry.ChatroomId, entry.MsgId, entry.Sender, entry.SentTime, entry.ChatMsg.ToSecureString());

            Participant sender = FindParticipant(entry.Sender);

            bool updateToCurrentTime = false;

            // Holding _notiLock makes the last-message update, the incoming notice and the message
            // event one step per session, so concurrent messages cannot interleave them.
            lock (_notiLock)
            {
                SetLastMessage(entry, sender);

                // The incoming-session notice is raised when the flag is set or when no message
                // handler is attached yet.
                if (NeedIncomingSesssionNoti || instantMessageReceivedHandler == null)
                {
                    _incomingSessionMessage = entry;

                    // Only a message from another user clears and persists the flag; messages from
                    // the signed-in user leave it set.
                    if (entry.Sender != RegistrationInfoStore.SelfUserID)
                    {
                        NeedIncomingSesssionNoti = false;
                        PersistProperties();
                    }

                    // The room is set back to Normal before the incoming notice is raised.
                    ChatroomState = ChatroomState.Normal;

                    FireIncomingImSessionRequested(sender);
                }

                if (LastMsgKeywordNoti)
                {
                    // Records a keyword hit under this room and the last message ID that
                    // SetLastMessage just stored.
                    KeywordNotiHitCache.Add(ChatroomID, LastMsgId);
                }

                _incomingSessionMessage = entry;

                FireInstantMessageReceived(entry, sender);
            }

            return updateToCurrentTime;
        }

        /// <summary>
        /// Applies one reaction add or remove to a stored message and raises the change; returns
        /// false when the message key is not in the store.
        /// </summary>
        internal bool OnReactionEmojiChanged(long senderId, long msgKey, int emojiType, bool isAdd)
        {
            bool isSelf = (senderId == SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID);

            var msg = ChatMessageStore.GetMessageByMsgKey(msgKey.ToString());

            if (msg != null)
            {
                // Both a null and an empty collection are replaced with a new one before the
                // lookup.
                if (msg.ReactionJson == null || msg.ReactionJson.Count == 0)
                {
                    msg.ReactionJson = new ObservableCollection<ReactionEntry>();
                }

                var re = msg.ReactionJson.Where(p => p.ReactionId == emojiType).FirstOrDefault();
                // First reaction of this type: the entry starts with the sender, and its count is
                // 1 for an add.
                if (re == null)
                {
                    re = new ReactionEntry();
                    re.UserIds.Add(senderId);
                    re.ReactionId = emojiType;
                    re.IncludeMe = (SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID == senderId) ? true : false;
                    if(isAdd)
                        re.Count = 1;
                }
                else
                {
                    // The entry is taken out and added again after the update, so observers of the
                    // ObservableCollection get remove and add notifications.
                    var removeObj = msg.ReactionJson.Remove(re);

                    if (isAdd)
                    {
                        // A repeat add from the same user does not count twice: with users {1, 2}
                        // and a count of 2, an add from user 2 leaves 2, and an add from user 3
                        // gives 3.
                        if (!re.UserIds.Contains(senderId))
                        {
                            re.UserIds.Add(senderId);
                            re.Count++;
                        }

                        if(isSelf)
                        {
                            re.IncludeMe = true;
                        }
                    }
                    else
                    {
                        var removed = re.UserIds.Remove(senderId);
                        // The count is floored at 0. An entry that reaches 0 is still added back
                        // below.
                        if (re.Count > 0)
                            re.Count--;

                        if(isSelf)
                        {
                            re.IncludeMe = false;
                        }
                    }
                }

                msg.ReactionJson.Add(re);

                // The updated reactions are persisted before the event is raised.
                msg.PersistProperties();

                FireReactionEmojiChanged(msg.MessageId, emojiType, isAdd,isSelf, msgKey, re.UserIds);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises the received-message event. For a conference, a display string is built for the
        /// notification.
        /// </summary>
        internal void FireInstantMessageReceived(InboxEntry entry, IParticipant sender)
        {
            string participantString = string.Empty;

            if (Type == SessionType.Conference)
            {
                // OriginTitle wins over Title, and a non-empty Nickname overrides both.
                participantString = !String.IsNullOrEmpty(OriginTitle) ? OriginTitle : !String.IsNullOrEmpty(Title) ? Title : String.Empty;

                if (!string.IsNullOrEmpty(Nickname)) participantString = Nickname;

                if (string.IsNullOrEmpty(participantString))
                {
                    // With no title or nickname, other members' display names are joined, and the
                    // signed-in user is excluded.
                    IEnumerable<long> except =
                                            ParticipantList.Where(c => c != SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID);

                    var cnt = 0;
                    foreach (long userId in except)
                    {
                        IContact contact =
                            SingletonLazy<SquareApiManager>.Instance.GetContact(userId);

                        if (contact != null)
                        {
                            // No comma is added after the last expected name, so other members A
                            // and B give "A, B".
                            if (cnt < except.Count() - 1)
                                participantString += contact.DisplayName + ", ";
                            else
                                participantString += contact.DisplayName;


                            cnt++;
                        }
                    }
                }
            }

            ReceiveImMessageDoneEventHandlerArgs args = new ReceiveImMessageDoneEventHandlerArgs(entry, MessageType.Text, sender != null ? sender.Uri : string.Empty, true, participantString, LastMsgKeywordNoti);

            // Nothing is raised when no handler is attached; OnChatMessageReceived raises the
            // incoming-session notice in that case.
            if (instantMessageReceivedHandler != null)
            {
                AppLog.Info("ChatroomID:{0}, MSG:{1} NOTI INVOKE", _chatroomID, entry.MsgId);

                DelegateExpansion.CrossInvoke(instantMessageReceivedHandler, this, args);
            }
        }

        internal void FireInstantMessageReadAcked(InboxEntry entry, Dictionary<long, int> ackedSet)
        {
            FireInstantMessageReadAcked(entry.Receiver, entry.MsgId, entry.SentTime, ackedSet);
        }

        /// <summary>
        /// Raises read-ack events only for messages in the sent-message store; acks for other
        /// message IDs are ignored.
        /// </summary>
        internal void FireInstantMessageReadAcked(long receiver, long msgId, long timestamp, Dictionary<long, int> ackedSet)
        {
            Participant sender = FindParticipant(receiver);
            // The server timestamp is converted to a DateTime for the event arguments.
            DateTime ackTime = (Timestamp.TimestampToDateTime(timestamp));

            SentMessageEntry sm = ChatMessageStore.GetSentMessage(msgId);
            if (sm != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var ackedItem in ackedSet)
                {
                    // Logs each acked entry as "[rid:key,value]" for diagnostics.
                    sb.AppendFormat("[rid:{0},{1}] ", ackedItem.Key, ackedItem.Value);
                }

                AppLog.Info("UserID:{0}, MsgID:{1}, ACKED chatroomIds:{2}", receiver, msgId, sb.ToString());

                DelegateExpansion.CrossInvoke(instantMessageReadAckHandler, this,
                                         new InstantMessageReadAckEventHandlerArgs(sender, msgId, ackTime, ackedSet));
                // A second event carries just the acked set's keys for listeners that only need to
                // know what changed.
                DelegateExpansion.CrossInvoke(messageReadAckChangedHandler, this,
                                         new MessageReadAckChangedEventHandlerArgs(ackedSet.Keys.ToList()));
            }
        }

        internal void FireOpenGraphUpdated(long msgID)
        {
            DelegateExpansion.CrossInvoke(openGraphHandler, this,
                new OpenGraphEventHandlerArgs(this, msgID));
        }

        internal void FireSendEdmLinkFailed(string errorCode, string errorMsg)
        {
            DelegateExpansion.CrossInvoke(sendEdmLinkFailedHandler, this,
                                     new SendEdmLinkFailedEventHandlerArgs(this, errorCode, errorMsg));
        }

        internal void FireUnreadCountChanged()
        {
            // Raised with this session as the argument, so listeners read the current unread count
            // from it.
            object ret = DelegateExpansion.CrossInvoke(unreadCountChangedHandler, this, new UnreadCountChangedEventHandlerArgs(this));
        }

        internal void FireNotificationChanged()
        {
            object ret = DelegateExpansion.CrossInvoke(notificationChangedHandler, this, new NotificationChangedEventHandlerArgs(this));
        }

        internal void FireTitleUpdated(string title, Contact changer, bool success)
        {
            object ret = DelegateExpansion.CrossInvoke(titleUpdatedHandler, this,
                                     new TitleUpdatedEventHandlerArgs(this, title, changer, success));
        }

        internal void FireNotiUpdated(string notiMsg, string notiMsgTrans, long regTime, Contact changer)
        {
            object ret = DelegateExpansion.CrossInvoke(notiUpdatedHandler, this,
                         new NotiUpdatedEventHandlerArgs(this, notiMsg, notiMsgTrans, changer, regTime));
        }

        internal void FireProfileUpdated(string profileColor, string profileIcon, string profileText)
        {
            DelegateExpansion.CrossInvoke(profileUpdatedHandler, this,
                                     new ProfileUpdatedEventHandlerArgs(this, profileColor, profileIcon, profileText));
        }

        internal void FireLastMessageUpdated(string sender)
        {
            // Built from the current LastMsg* properties, so it must be called after those fields
            // are updated.
            DelegateExpansion.CrossInvoke(lastMessageUpdatedHandler, this, new LastMessageUpdatedEventHandlerArgs(this, LastMsgType, LastMsgMediaType, LastMsgBody, LastMsgUrl, LastMsgFileName, LastMsgTime, LastCpaasMsgType, sender)
                );
        }

        internal void FireParticipantComposing(string participant, string contentType)
        {
            DelegateExpansion.CrossInvoke(participantComposingHandler, this, new ParticipantInputStateEventHandlerArgs(participant, contentType));
        }

        internal void FireParticipantIdle(string participant, string contentType)
        {
            DelegateExpansion.CrossInvoke(participantIdleHandler, this, new ParticipantInputStateEventHandlerArgs(participant, contentType));
        }

        internal void FireReadAckDone(long msgID, bool success)
        {
            object ret = DelegateExpansion.CrossInvoke(readAckDoneHandler, this, new ReadAckDoneEventHandlerArgs(this, msgID, success));
        }

        internal void FireRecallMessageDone(bool success, long msgID, long sentTime, bool isReserve)
        {
            // A recall requested here reports the local participant as the sender.
            object ret = DelegateExpansion.CrossInvoke(recallMessageDoneHandler, this, new RecallMessageEventArgs(msgID, sentTime, ((ISession)this).LocalParticipant as Participant, isReserve, success));
        }

        internal void FireReceivedMessageRecalled(long msgID, long sentTime, long senderID)
        {
            // A recall received from someone else resolves that sender and always reports success
            // with isReserve false.
            Participant sender = FindParticipant(senderID);

            object ret =
                DelegateExpansion.CrossInvoke(recallMessageSecondaryHandler, this,
                    new RecallMessageEventArgs(msgID, sentTime, sender, false, true));
        }

        internal void FireRemoteParticipantConnected(IParticipant participant, bool success)
        {
            // The null checks guard only the log line; the event below is still raised.
            if (participant != null)
            {
                if (participant.Contact != null)
                {
                    AppLog.Info("ChatroomID:{0}, added UserID:{1} Participant.", _chatroomID,
                        ((Contact)participant.Contact)._userID);
                }
            }

            object ret =
                DelegateExpansion.CrossInvoke(remoteParticipantConnectedHandler, this,
                    new SessionParticipantEventHandlerArgs(participant, participant.Uri, ParticipantLeaveCause.None, success, false));
        }

        internal void FireSendImMessageInitiated(bool success, string msg, long msgID, MessageType msgType, int errorCode, string statusText)
        {
            object ret =
                DelegateExpansion.CrossInvoke(sendImMessageInitiatedHandler, this,
                                         new SendImMessageEventHandlerArgs(this, msg, msgID, msgType, errorCode, statusText,
                                                                           success, 0));
        }

        // 메세지가 다 전송되었을때 이벤트를 보내줌
        internal void FireSendImMessageDone(bool success, string msg, long msgID, MessageType msgType, int errorCode, string statusText, long sentTime, string additionalTxt = "")
        {
            // Raised once the message has been fully sent, with the sent time and any extra text.
            DelegateExpansion.CrossInvoke(sendImMessageDoneHandler, this,
                                          new SendImMessageEventHandlerArgs(this, msg, msgID, msgType, errorCode, statusText,
                                                                            success, sentTime, additionalTxt));
        }

        internal void FireStartImSessionDone(bool success, TcpResultCode statusCode)
        {
            DelegateExpansion.CrossInvoke(startImSessionDoneHandler, this,
                                          new StartImSessionEventHandlerArgs(this, success, (int)statusCode));

            // Typing status is only subscribed after the session has started successfully.
            if (success)
                ((ISession)this).SubscribeTypingStatus();
        }

        internal void FireConferenceSendMessageDone(string msg, long msgID, MessageType msgType, bool success, int errorCode, string statusText, long sentTime, string additionalTxt = "")
        {
            // One result per remote participant, keyed by URI; all share the outcome of the send.
            var results = new Dictionary<string, SendConferenceMessageResult>();
            foreach (IParticipant p in GetRemoteParticipants())
            {
                // A null URI is keyed as an empty string, so all such participants share one
                // entry.
                results[p.Uri ?? string.Empty] = new SendConferenceMessageResult(errorCode, statusText, success);
            }

            DelegateExpansion.CrossInvoke(conferenceSendImMessageDoneHandler, this,
                new SendConferenceMessageEventHandlerArgs(this, msg, msgID, msgType, results, sentTime, additionalTxt));
        }

        internal void FireMonologueSendMessageDone(bool success, string msg, long msgID, MessageType msgType, int errorCode, string statusText, long sentTime, string additionalTxt = "")
        {
            DelegateExpansion.CrossInvoke(monologueMessageDoneHandler, this,
                new SendMonologueMessageEventHandlerArgs(this, msg, msgID, msgType, errorCode, statusText, success, sentTime, additionalTxt));
        }

        internal void FireConferenceParticipantAdded(List<Participant> participants, List<Participant> blockedUsers, List<string> uris, bool success, bool isNewParticipant)
        {
            DelegateExpansion.CrossInvoke(conferenceParticipantAddedHandler, this,
                new SessionParticipantEventHandlerArgs(participants, blockedUsers, uris, success, isNewParticipant));
        }

        internal void FireConferenceParticipantInvited(Participant inviter, IEnumerable<Participant> invitees, int inviteCode, long sentTime)
        {
            DelegateExpansion.CrossInvoke(conferenceParticipantInvitedHandler, this,
                new ConferenceParticipantEventHandlerArgs(inviter, invitees, inviteCode, sentTime));
        }

        internal void FireConferenceParticipantRemoved(Participant participant, ParticipantLeaveCause cause, bool success)
        {
            // The URI is read through the IParticipant interface of the removed participant.
            DelegateExpansion.CrossInvoke(conferenceParticipantRemovedHandler, this,
                new SessionParticipantEventHandlerArgs(participant, ((IParticipant)participant).Uri, cause, success, false));
        }

        internal void FireConferenceParticipantExpelled(long requestUserID, Participant participant)
        {
            DelegateExpansion.CrossInvoke(conferenceParticipantExpelledHandler, this,
                new SessionParticipantExpelledEventHandlerArgs(requestUserID, participant));
        }

        internal void FireConferenceInviteFailed(List<string> inviteeUris)
        {
            DelegateExpansion.CrossInvoke(conferenceInviteFailedHandler, this,
                new ConferenceInviteFailedEventHandlerArgs(inviteeUris));
        }

        #endregion
    }
}
