/*
 * Applies server-pushed chatroom events to a session: invites, entries, leaves and expulsions of
 * participants, video chat status changes, last-message summaries, and title, nickname and
 * announcement updates. Most handlers follow the same order: they change the participant
 * collection or the LastMsg fields, save them with PersistProperties, and then fire the matching
 * event, so listeners see state that is already stored. The participant collection is shared state
 * and is changed under _participantCollectionLock in RemoveParticipant. VChatJoinStatus moves
 * between handlers: start sets JOINED or NOTJOINED, and cancel or end then turns NOTJOINED into
 * MISSED. The two SetLastMessage overloads compare the stored LastMsgId and LastMsgTime with new
 * data, so an older message never overwrites a newer summary.
 */
using Google.ProtocolBuffers;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.HtmlParser;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Resource;
using evlaVo.Messenger.Utility.Statistics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Xml.Serialization;
using evlaVo.Messenger.SquareApi;

namespace evlaVo.Messenger.SquareApi.Entity
{
    internal partial class Session : NotifyPropertyChangedImpl, IConference, ISession, IMonologue
    {
        #region Event from Chatroom Controller

        /// <summary>
        /// Sets, for each invitee, a history start time in milliseconds that depends on inviteCode:
        /// 0 is one hour before sentTime, 1 is six hours before, 2 is 48 hours before, and -1 or
        /// any other value is sentTime itself. For example, a sentTime of 12:00 with code 1 stores
        /// 06:00. It then adds the invitees and the inviter as participants, saves, and fires the
        /// invited event.
        /// </summary>
        internal void OnParticipantInvite(long inviterID,
            IEnumerable<long> inviteeIDs, int inviteCode, long sentTime)
        {
            // An empty invitee list returns before any timestamp, participant or event is touched.
            // Count() walks the sequence, and the sequence is walked again further down.
            if (inviteeIDs.Count() == 0)
            {
                return;
            }

            long timestamp;
            switch (inviteCode)
            {
                case 0:
                    {
                        DateTime timestampTime = Timestamp.TimestampToDateTime(sentTime);
                        // Converts the shifted time back to Unix milliseconds, the unit stored per
                        // invitee in ParticipantMsgTimeStamp.
                        timestamp = Timestamp.DateTimeToUnixTime(timestampTime.AddHours(-1), Timestamp.TimestampType.MiliSecond);
                        break;
                    }
                case 1:
                    {
                        DateTime timestampTime = Timestamp.TimestampToDateTime(sentTime);
                        timestamp = Timestamp.DateTimeToUnixTime(timestampTime.AddHours(-6), Timestamp.TimestampType.MiliSecond);
                        break;
                    }
                case 2:
                    {
                        DateTime timestampTime = Timestamp.TimestampToDateTime(sentTime);
                        timestamp = Timestamp.DateTimeToUnixTime(timestampTime.AddHours(-48), Timestamp.TimestampType.MiliSecond);
                        break;
                    }

                // -1 falls through to default, so no offset is applied.
                case -1:
                default: timestamp = sentTime; break;
            }

            foreach (var userID in inviteeIDs)
            {
                // Only invitees get a history timestamp; the inviter is added as a participant
                // below but gets no entry here.
                ParticipantMsgTimeStamp.AddItem(userID, timestamp);
            }
            // The inviter is appended so that an inviter who is not yet in the collection is added
            // together with the invitees.
            var newParticipantIDs = inviteeIDs.Concat(
                new List<long>() { inviterID });
            IEnumerable<Participant> newParticipants =
                AddMultipleParticipant(newParticipantIDs, true);

            // Saves the enlarged collection before the lookups and the event, so listeners see the
            // stored membership.
            PersistProperties();

            Participant inviter = FindParticipant(inviterID);
            // The lookups depend on AddMultipleParticipant having just added every invitee.
            List<Participant> invitees = inviteeIDs.Select(inviteeID =>
                this.FindParticipant(inviteeID))
                .ToList();

            // When any invitee is a bot, a statistic is written keyed by the first bot's user ID.
            if (invitees.Where(x => x.Contact.IsBot).Count() > 0)
                AppStatistics.Write((AppStatisticsKey)invitees.Where(x => x.Contact.IsBot).First().Contact.UserID, "");

            FireConferenceParticipantInvited(inviter, invitees, inviteCode, sentTime);
        }

        /// <summary>
        /// Splits the IDs into users already in the room and new users. New users are added and
        /// saved. In GROUP, BROADCAST and OPEN rooms, the added event fires for both sets, so
        /// existing members raise it again. In other room types, new users are still added, but no
        /// event fires.
        /// </summary>
        internal void OnParticipantEnter(IEnumerable<long> userIDs)
        {
            List<long> pureSyncUserIdCollection = new List<long>();
            List<long> aloneSyncUserIdCollection = new List<long>();

            foreach (long userId in userIDs)
            {
                // Membership is checked before anything is added, so an ID that appears twice
                // lands in the same list both times.
                if (this.HasParticipant(userId))
                {
                    pureSyncUserIdCollection.Add(userId);
                }
                else
                {
                    aloneSyncUserIdCollection.Add(userId);
                }
            }

            if (aloneSyncUserIdCollection.Count > 0)
            {
                IEnumerable<Participant> newParticipants =
                    AddMultipleParticipant(aloneSyncUserIdCollection, true);

                // Saves only on this path, because the collection changes only when new users are
                // added.
                PersistProperties();

                List<string> newParticipantUris = newParticipants.Select(p => p.Uri).ToList();

                if (this.ChatroomType == ChatType.GROUP ||
                    this.ChatroomType == ChatType.BROADCAST ||
                    this.ChatroomType == ChatType.OPEN)
                {
                    this.FireConferenceParticipantAdded(
                        newParticipants.ToList(), null, newParticipantUris, true, true);
                }
            }

            if (pureSyncUserIdCollection.Count > 0)
            {
                if (this.ChatroomType == ChatType.GROUP ||
                    this.ChatroomType == ChatType.BROADCAST ||
                    this.ChatroomType == ChatType.OPEN)
                {
                    IEnumerable<Participant> pureSyncParticipants =
                        this.FindMultipleParticipant(pureSyncUserIdCollection);
                    List<string> pureSyncParticipantUris = pureSyncParticipants.Select(p => p.Uri).ToList();

                    this.FireConferenceParticipantAdded(
                        pureSyncParticipants.ToList(), null, pureSyncParticipantUris, true, true);
                }
            }
        }

        /// <summary>
        /// Ignores users who are not in the room. For MONOLOGUE, any leave removes the room. For
        /// SINGLE, BROADCAST_SINGLE and PA, only the user's own leave removes it; other leaves
        /// change nothing. For group-like rooms, the user's own leave removes the room, and anyone
        /// else is removed from the participants and from the read lists.
        /// </summary>
        internal void OnParticipantLeave(long userID, ParticipantLeaveCause cause)
        {
            if (!this.HasParticipant(userID))
            {
                return;
            }

            switch (this.ChatroomType)
            {
                case ChatType.MONOLOGUE:
                    {
                        ChatroomStore.RemoveChatroom(this.ChatroomID);
                        break;
                    }

                case ChatType.SINGLE:
                case ChatType.BROADCAST_SINGLE:
                case ChatType.PA:
                    {
                        if (userID == RegistrationInfoStore.SelfUserID)
                        {
                            ChatroomStore.RemoveChatroom(this.ChatroomID);
                        }

                        break;
                    }

                case ChatType.GROUP:
                case ChatType.BROADCAST:
                case ChatType.OPEN:
                    {
                        if (userID == RegistrationInfoStore.SelfUserID)
                        {
                            ChatroomStore.RemoveChatroom(this.ChatroomID);
                        }
                        else
                        {
                            // RemoveParticipant checks membership again under the lock and can
                            // return null, so the removed event fires only for a participant that
                            // was actually taken out.
                            Participant removed = this.RemoveParticipant(userID);

                            if (removed != null)
                            {
                                this.FireConferenceParticipantRemoved(removed, cause, true);
                            }

                            // 탈퇴 유저 이후 메시지에 읽음 방지
                            this.RemoveAckedUser(userID);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Acts only in GROUP, BROADCAST and OPEN rooms; other types ignore expulsions. Unlike a
        /// leave, expelling the user themselves does not remove the room. The participant is
        /// removed and the event carries the requester's ID. Read lists are cleaned only for other
        /// users.
        /// </summary>
        internal void OnParticipantExpell(long requestUserID, long userID)
        {
            if (!this.HasParticipant(userID))
            {
                return;
            }

            switch (this.ChatroomType)
            {
                case ChatType.GROUP:
                case ChatType.BROADCAST:
                case ChatType.OPEN:
                    {
                        Participant removed = this.RemoveParticipant(userID);

                        if (removed != null)
                        {
                            this.FireConferenceParticipantExpelled(requestUserID, removed);
                        }

                        if (userID != RegistrationInfoStore.SelfUserID)
                        {
                            // 탈퇴 유저 이후 메시지에 읽음 방지
                            this.RemoveAckedUser(userID);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// The status becomes JOINED only when the user started the call and it is not reserved.
        /// Every other start, including the user's own reserved one, sets NOTJOINED. The event gets
        /// this room's ID.
        /// </summary>
        internal void OnVChatStart(long userId, string channelId, long sentTime, bool isReserved, bool isInstantStart)
        {
            if (SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID.Equals(userId) && !isReserved)
            {
                VChatJoinStatus = VChatJoinStatus.JOINED;
            }
            else
            {
                VChatJoinStatus = VChatJoinStatus.NOTJOINED;
            }

            FireVChatStart(userId, _chatroomID, channelId, sentTime, isReserved, isInstantStart);
        }

        internal void OnVChatCancel(long sentTime)
        {
            // A call that ends while the status is still NOTJOINED counts as MISSED. Any other
            // status, such as JOINED, resets to NONE.
            if (VChatJoinStatus == VChatJoinStatus.NOTJOINED)
            {
                VChatJoinStatus = VChatJoinStatus.MISSED;
            }
            else
            {
                VChatJoinStatus = VChatJoinStatus.NONE;
            }

            FireVChatCancel(_chatroomID, sentTime);
        }

        internal void OnVChatEnd(long sentTime)
        {
            // Same transition as on cancel: NOTJOINED becomes MISSED, and anything else becomes
            // NONE.
            if (VChatJoinStatus == VChatJoinStatus.NOTJOINED)
            {
                VChatJoinStatus = VChatJoinStatus.MISSED;
            }
            else
            {
                VChatJoinStatus = VChatJoinStatus.NONE;
            }

            FireVChatEnd(_chatroomID, sentTime);
        }

        internal void OnVChatEnterMirrorDevice()
        {
            // Sets JOINED without firing an event, so a later cancel or end resets to NONE instead
            // of MISSED.
            VChatJoinStatus = VChatJoinStatus.JOINED;
        }

        internal void OnVChatReject(long userId, string rejectMsg, bool isAutoReject, long sentTime)
        {
            // Only the user's own rejection changes the status. It becomes AUTOREJECTED or
            // REJECTED depending on isAutoReject. Other users' rejections only fire the event.
            if (SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID.Equals(userId))
            {
                VChatJoinStatus = isAutoReject ? VChatJoinStatus.AUTOREJECTED : VChatJoinStatus.REJECTED;
            }

            FireVChatReject(userId, rejectMsg, isAutoReject, sentTime);
        }

        internal void OnVChatChange(long chatroomId, long senderId, string channelId, long sentTime)
        {
            // Any change resets the status to NONE. The event receives both the chatroomId
            // argument and this session's own ID.
            VChatJoinStatus = VChatJoinStatus.NONE;

            FireVChatChange(chatroomId, senderId, channelId, sentTime, _chatroomID);
        }

        internal void OnVChatVCStatusUpdated(long sentTime)
        {
            FireVChatVCStatusUpdated(_chatroomID, sentTime);
        }

        internal void OnUnreadMessageReceived()
        {
        }

        #endregion

        #region Event from GroupAndContactStore

        /// <summary>
        /// Under the collection lock, takes out the first participant whose UserID matches and
        /// saves. Returns null when the user is not a member. The debug logs sit outside the lock.
        /// </summary>
        internal Participant RemoveParticipant(long userID)
        {
            Participant removed = null;

            AppLog.Debug("RemoveParticipant Cession Enter");
            lock (this._participantCollectionLock)
            {
                if (this.HasParticipant(userID))
                {
                    removed = this.ParticipantCollection.FirstOrDefault(p => p.UserID == userID) as Participant;
                    this.ParticipantCollection.Remove(removed);
                    this.PersistProperties();
                }
            }
            AppLog.Debug("RemoveParticipant Cession Leave");
            return removed;
        }

        /// <summary>
        /// Takes a departed user out of the read lists of this room's sent messages.
        /// </summary>
        internal void RemoveAckedUser(long userID)
        {
            // ToList takes a snapshot of the matching sent messages before any entry is changed.
            // An entry is saved only when its RemoveAckedUser reports a change, so untouched
            // messages are not rewritten.
            foreach (SentMessageEntry entry in ChatMessageStore.SentMessageStorage.Values.Where(IsSentActiveInChatroom).ToList())
            {
                if (entry.RemoveAckedUser(userID))
                    entry.PersistProperties();
            }
        }

        #endregion

        #region IChatroom

        /// <summary>
        /// Rebuilds the summary from the message store. When the store has no last message, a
        /// placeholder is used with id 0, Timestamp 0 and empty text fields. If the latest sent
        /// reserved message has a nonzero ReserveTime, the placeholder takes its id, its sent time
        /// and the user as sender. The body is then derived by type, every LastMsg field is copied,
        /// the result is saved, the unread count is refreshed and the event fires.
        /// </summary>
        internal void SetLastMessage(bool noCondition = true, bool includeNotiMsg = false)
        {
            // Have to consider offline case: Cannot get messages from message store
            Message lastMsg = ChatMessageStore.GetLastMessage(this._chatroomID, includeNotiMsg).FirstOrDefault();
            if (lastMsg == null)
            {
                lastMsg = new Message();
                lastMsg.MessageId = 0;
                lastMsg.Content = string.Empty;
                lastMsg.Type = MsgType.TEXT;
                lastMsg.MediaType = string.Empty;
                lastMsg.Url = string.Empty;
                lastMsg.FileName = string.Empty;
                lastMsg.CpaasType = 0;

                // In every placeholder branch Timestamp stays 0, so LastMsgTime is set to 0
                // further down.
                Message lastSentReserveMessage = ChatMessageStore.GetLastSentReserveMessage(this._chatroomID).FirstOrDefault();
                if (lastSentReserveMessage != null)
                {
                    if (lastSentReserveMessage.ReserveTime != 0)
                    {
                        lastMsg.MessageId = lastSentReserveMessage.MessageId;
                        lastMsg.SentTime = lastSentReserveMessage.SentTime;
                        lastMsg.Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact;
                        lastMsg.Timestamp = 0;
                    }
                    else
                    {
                        lastMsg.Timestamp = 0;
                        lastMsg.Sender = null;
                    }
                }
                else
                {
                    lastMsg.Timestamp = 0;
                    lastMsg.Sender = null;
                }
            }

            // This guard applies only when noCondition is false. For example, with a stored
            // LastMsgTime of 500 and a store timestamp of 400 the method returns and keeps the
            // newer summary. A matching id also returns.
            if (noCondition == false)
            {
                if (this.LastMsgId == lastMsg.MessageId || this.LastMsgTime > lastMsg.Timestamp)
                {
                    return;
                }
            }


            if (this.LastMsgTime > lastMsg.Timestamp)
            {
                var tempString = string.Empty;
                for (int i = 0; i < LastMsgBody.Length; i++)
                {
                    tempString += "";
                }
                LastMsgBody = tempString;
                PersistProperties();
            }

            // VCHAT gets an empty body, NOTI is rebuilt below, and every other type uses the raw
            // content.
            if (lastMsg.Type == MsgType.VCHAT)
            {
                this.LastMsgBody = string.Empty;
            }
            else if (lastMsg.Type == MsgType.NOTI)
            {
                try
                {
                    // Only the first parsed entry decides the type, and only JOIN rewrites the
                    // body. For other notification types LastMsgBody keeps its earlier value,
                    // while the remaining LastMsg fields are still overwritten below.
                    List<NotificationChatMessageEntry> messageEntries = JSONString.ParseNotiMessage(lastMsg.Content);
                    NotificationChatMessageEntry messageEntry = messageEntries.FirstOrDefault<NotificationChatMessageEntry>();

                    if (messageEntry.Type == NotificationChatMessageEntry.NotificationType.JOIN)
                    {
                        string beforeDate = string.Empty;
                        string beforeInviteTime = messageEntry.MsgBeforeInviteCode;

                        // A code outside the three known values leaves beforeDate empty. A code
                        // that does not parse throws, the catch logs it, and execution continues
                        // to copy the other fields.
                        switch (Int32.Parse(beforeInviteTime))
                        {
                            case (int)NotificationChatMessageEntry.InviteTime.ONE_HOUR:
                                beforeDate = lastMsg.SentTime.AddHours(-1).ToLocalTime().ToString("yyyy.MM.dd");
                                break;
                            case (int)NotificationChatMessageEntry.InviteTime.SIX_HOUR:
                                beforeDate = lastMsg.SentTime.AddHours(-6).ToLocalTime().ToString("yyyy.MM.dd");
                                break;
                            case (int)NotificationChatMessageEntry.InviteTime.TWO_DAY:
                                beforeDate = lastMsg.SentTime.AddHours(-48).ToLocalTime().ToString("yyyy.MM.dd");
                                break;
                        }

                        string inviteReplace = string.Empty;
                        // The template receives the sender's display name, the comma-joined
                        // display names of every entry's user, and the date.
                        inviteReplace = string.Format(AppResource.Multilingual["STRING_CHATROOM_WELCOME_USER"],
                            lastMsg.Sender.DisplayName, string.Join(", ", messageEntries.Select(i => SingletonLazy<SquareApiManager>.Instance.GetContact(i.UserId).DisplayName).ToArray()), beforeDate);

                        // Strips line-break tags from the localized text, so the summary stays on
                        // one line.
                        LastMsgBody = inviteReplace.Replace("<br />", "");
                    }
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                }
            }
            else
            {
                this.LastMsgBody = lastMsg.Content;
            }

            this.LastMsgTime = lastMsg.Timestamp;
            this.LastMsgId = lastMsg.MessageId;
            this.LastMsgType = lastMsg.Type;
            this.LastMsgMediaType = lastMsg.MediaType;
            this.LastMsgUrl = lastMsg.Url;
            this.LastMsgFileName = lastMsg.FileName;
            this.LastCpaasMsgType = lastMsg.CpaasType;

            this.PersistProperties();

            // Recounts unread messages after saving, so the count matches the new last message.
            var count = this.UpdateUnreadCount();

            // The placeholder has no sender, so the event then gets an empty URI.
            this.FireLastMessageUpdated(
                lastMsg.Sender == null ? string.Empty : lastMsg.Sender.Uri);

            AppLog.Debug("SetLastMessage: {0}, {1}, {2}, {3}", this.ChatroomID, this.LastMsgId, this.LastMsgTime, LastMsgBody.RemoveEmoji());
        }

        /// <summary>
        /// Updates the summary from one inbox entry. It skips entries that are deleted, already
        /// shown, older than the stored time, or reserved. The body is derived by type: TEXT is
        /// used as is, RTF, NCUSTOM, APP and card types are unzipped, and MEDIA is parsed from
        /// JSON. Any exception is logged, and fields set before the failure may stay unsaved.
        /// </summary>
        internal void SetLastMessage(InboxEntry inboxEntry, IParticipant sender)
        {
            try
            {
                if (ChatMessageStore.IsMessageDeleted(inboxEntry.MsgId))
                    return;

                // For example, with a stored LastMsgTime of 1000 an entry sent at 900 is ignored.
                if (this.LastMsgId == inboxEntry.MsgId || this.LastMsgTime > inboxEntry.SentTime || inboxEntry.ReservedTime != 0)
                {
                    return;
                }

                if (inboxEntry.MsgType == MsgType.VCHAT)
                {
                    // For VCHAT, only a start or invite notification is accepted, and only while
                    // the room has no last message yet (LastMsgId is 0). Every other VCHAT entry
                    // is dropped.
                    var message = JSONString.ParseNotiMessage(inboxEntry.ChatMsg);
                    var notiMesg = message.FirstOrDefault();

                    if (notiMesg.Type == NotificationChatMessageEntry.NotificationType.VCHATSTART ||
                        notiMesg.Type == NotificationChatMessageEntry.NotificationType.VCHATINVITE)
                    {
                        if (LastMsgId != 0)
                            return;
                    }
                    else
                    {
                        return;
                    }
                }

                // The type is written before the body. For types no branch below handles,
                // LastMsgBody and the media fields keep their previous values, but the time and id
                // still advance.
                LastMsgType = inboxEntry.MsgType;

                if (inboxEntry.MsgType == MsgType.TEXT)
                {
                    LastMsgBody = inboxEntry.ChatMsg;
                    LastMsgMediaType = string.Empty;
                    LastMsgUrl = string.Empty;
                    LastMsgFileName = string.Empty;

                    // LastCpaasMsgType is set only for TEXT and MEDIA; other types keep the
                    // previous value.
                    if (inboxEntry.HasCpaasMsgType)
                    {
                        LastCpaasMsgType = inboxEntry.CpaasMsgType;
                    }
                    else
                    {
                        LastCpaasMsgType = 0;
                    }
                }
                else if (inboxEntry.MsgType == MsgType.RTF)
                {
                    LastMsgBody = ZipHelper.UnZipMsg(inboxEntry.ChatMsg);
                    LastMsgMediaType = string.Empty;
                    LastMsgUrl = string.Empty;
                    LastMsgFileName = string.Empty;
                }
                else if (inboxEntry.MsgType == MsgType.MEDIA)
                {
                    var media = JSONString.ParseMediaMessage(inboxEntry.ChatMsg);

                    LastMsgBody = media.Media.Text;
                    LastMsgMediaType = media.Media.Type;
                    LastMsgUrl = media.Media.Url;
                    // Info is shown when present; otherwise the file name is used.
                    LastMsgFileName = (string.IsNullOrEmpty(media.Media.Info) == true) ? media.Media.FileName : media.Media.Info;
                    if (inboxEntry.HasCpaasMsgType)
                    {
                        LastCpaasMsgType = inboxEntry.CpaasMsgType;
                    }
                    else
                    {
                        LastCpaasMsgType = 0;
                    }
                }
                else if (inboxEntry.MsgType == MsgType.NCUSTOM)
                {
                    LastMsgBody = ZipHelper.UnZipMsg(inboxEntry.ChatMsg);
                    LastMsgMediaType = string.Empty;
                    LastMsgUrl = string.Empty;
                    LastMsgFileName = string.Empty;
                }
                else if (inboxEntry.MsgType == MsgType.APP || inboxEntry.MsgType == MsgType.ADAPTIVE_CARD || inboxEntry.MsgType == MsgType.UPDATED_ADAPTIVE_CARD)
                {
                    LastMsgBody = ZipHelper.UnZipMsg(inboxEntry.ChatMsg);
                    LastMsgMediaType = string.Empty;
                    LastMsgUrl = string.Empty;
                    LastMsgFileName = string.Empty;
                }
                else if (inboxEntry.MsgType == MsgType.VCHAT)
                {
                    LastMsgBody = string.Empty;
                    LastMsgMediaType = string.Empty;
                    LastMsgUrl = string.Empty;
                    LastMsgFileName = string.Empty;
                }

                LastMsgTime = inboxEntry.SentTime;
                LastMsgId = inboxEntry.MsgId;

                PersistProperties();

                // Only messages from other users trigger an unread recount.
                if (inboxEntry.Sender != RegistrationInfoStore.SelfUserID)
                {
                    var count = this.UpdateUnreadCount();
                }

                // keyword check
                string pattern = @"(\$firstselect\$(.*?)\$firstselect\$)|(\$namecard\$(.*?)\$namecard\$)";
                // The flag is reset first and becomes true if any keyword appears in any segment.
                // Because the pattern has capture groups, Regex.Split also returns the captured
                // marker blocks and their inner text as segments, so those are searched too.
                LastMsgKeywordNoti = false;
                IEnumerable<string> keywordSet = SyncSettingStore.KeywordInfos.Select(x => x.Value);
                string[] lines = System.Text.RegularExpressions.Regex.Split(LastMsgBody, pattern);
                foreach (string line in lines)
                {
                    // Each segment is reduced to plain text and HTML-decoded before the ordinal,
                    // case-sensitive Contains check.
                    var msg = HttpUtility.HtmlDecode(HtmlParser.GetPlainMessage(line));
                    foreach (var findKeyword in keywordSet)
                    {
                        if (msg.Contains(findKeyword))
                        {
                            LastMsgKeywordNoti = true;
                            // Leaves only the keyword loop. The outer loop keeps going, but the
                            // flag stays true.
                            break;
                        }
                    }
                }

                // Without a sender, a profile fetch for the sender ID is requested and the contact
                // is looked up in the store. If no contact is found, the event gets an empty URI.
                if (sender == null)
                {
                    SingletonLazy<SquareApiManager>.Instance.GetProfile(inboxEntry.Sender);
                    Contact getContact = GroupAndContactStore.GetContact(inboxEntry.Sender, "", true);
                    if (getContact != null)
                    {
                        this.FireLastMessageUpdated(getContact.Uri);
                    }
                    else
                    {
                        this.FireLastMessageUpdated(string.Empty);
                    }
                }
                else
                {
                    this.FireLastMessageUpdated(sender.Uri);
                }
                AppLog.Debug("SetLastUnreadMessage: {0}, {1}, {2}, {3}", this.ChatroomID, this.LastMsgId, this.LastMsgTime, LastMsgBody.RemoveEmoji());
            }
            catch (Exception ex)
            {
                AppLog.Error(ex.ToString());
            }
        }

        /// <summary>
        /// OriginTitle changes only when success is true. The save and the event happen either way,
        /// so a failed change is still reported, along with the changer's contact and the current
        /// OriginTitle.
        /// </summary>
        internal void SetTitle(string title, long changerID, bool success = true)
        {
            var oldTitle = this.Title;

            if (success == true)
            {
                this.OriginTitle = title;
            }

            PersistProperties();
            Contact contact = GroupAndContactStore.GetContact(changerID, "", true);
            FireTitleUpdated(OriginTitle, contact, success);

            AppLog.Debug("SetTitle: {0} => {1}, {2}, {3}, {4}",
                oldTitle, this.Title, success ? "O" : "X", this._chatroomID, contact.DisplayName);
        }

        /// <summary>
        /// Nickname changes only on success. The event then fires with the current Title and no
        /// contact, so a nickname change is reported as a title update.
        /// </summary>
        internal void SetNickname(string nickname, long changerID, bool success = true)
        {
            var oldtitle = this.Nickname;

            if (success == true)
            {
                this.Nickname = nickname;
            }

            PersistProperties();
            FireTitleUpdated(Title, null, success);

            AppLog.Debug("SetNickname: {0} => {1}, {2}, {3}",
                oldtitle, this.Nickname, success ? "O" : "X", this._chatroomID);
        }

        /// <summary>
        /// The last message as plain text: markup is stripped and entities decoded; a media
        /// message without text shows its file name.
        /// </summary>
        public string GetDisplayLastMessage()
        {
            // A media message with no text returns the raw file name, without the HTML decoding
            // applied to bodies.
            if (LastMsgType == MsgType.MEDIA && string.IsNullOrEmpty(LastMsgBody))
                return LastMsgFileName;

            // A null body is treated as empty before markup is stripped.
            return HttpUtility.HtmlDecode(HtmlParser.GetPlainMessage(LastMsgBody ?? string.Empty));
        }

        public bool IsContainLastMessage(string searchString, StringComparison comparisonType = StringComparison.OrdinalIgnoreCase)
        {
            // Matches against the displayed form, so markup in the body and the file-name fallback
            // are handled the same way as on screen. The default comparison ignores case.
            return ContainsText(GetDisplayLastMessage(), searchString, comparisonType);
        }

        /// <summary>
        /// Stores the announcement with its translation in ChatroomAnnouncementInfoStore, saves the
        /// session, resolves the changer's contact, and then fires the event with both texts and
        /// the registration time.
        /// </summary>
        internal void SetNoti(long changerID, long regTime, string notiMsg, string notiMsgTrans)
        {
            ChatroomAnnouncementInfoStore.AddChatroomAnnouncement(this.ChatroomID, changerID, regTime, notiMsg, notiMsgTrans);
            PersistProperties();
            Contact contact = GroupAndContactStore.GetContact(changerID, "", true);
            FireNotiUpdated(notiMsg, notiMsgTrans, regTime, contact);
        }

        #endregion
    }
}
