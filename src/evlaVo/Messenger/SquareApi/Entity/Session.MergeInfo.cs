/*
 * Merges server chatroom data into a session and raises the session's notification events. Replies
 * from room creation, room-info entries, allow-chat replies and room-detail entries are copied
 * onto session properties, and member lists are reconciled with the participant collection under
 * _participantCollectionLock. Reconciliation snapshots the current user IDs, sends IDs missing
 * from the server list to OnParticipantLeave, refreshes profiles, then passes newly listed IDs to
 * OnParticipantEnter. Notification handlers for profile, title, owner, type and invite changes
 * update state and then call the Fire methods, which raise subscribed handlers through
 * CrossInvoke.
 */
namespace evlaVo.Messenger.SquareApi.Entity
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Diagnostics;

    using evlaVo.Messenger.Utility.Log;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.Persistance;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

    using evlaVo.Messenger.Utility.Helper.Pattern;

    using Presence2;

    internal partial class Session : NotifyPropertyChangedImpl, IConference, ISession, IMonologue
    {
        #region -- internal methods --
        /// <summary>
        /// Each Fire method does nothing when no handler is subscribed, because of the
        /// null-conditional call; otherwise it builds event args from its parameters and raises
        /// them through CrossInvoke with this session as sender.
        /// </summary>
        internal void FireOwnerChanged(Participant oldOwner, Participant newOwner, bool success, int code) => this.ownerChangedHandler?.CrossInvoke(this, new OwnerChangedEventHandlerArgs(this, oldOwner, newOwner, success, code));

        internal void FireVChatStatusUpdated(long chatroomId) => this.vChatStatusUpdateHandler?.CrossInvoke(this, new VChatStatusUpdatedEventArgs(chatroomId));

        internal void FireVChatStart(long userId, long chatroomId, string channelId, long sentTime, bool isReserved, bool isInstantStart) =>
            this.vChatStart?.CrossInvoke(this, new VChatStartEventArgs(userId, chatroomId, channelId, sentTime, isReserved, isInstantStart));

        internal void FireVChatCancel(long chatroomId, long sentTime) => this.vChatCancel?.CrossInvoke(this, new VChatCancelEventArgs(chatroomId, sentTime));

        internal void FireVChatEnd(long chatroomId, long sentTime) => this.vChatEnd?.CrossInvoke(this, new VChatEndEventArgs(chatroomId, sentTime));

        /// <summary>
        /// No data is passed; subscribers receive EventArgs.Empty.
        /// </summary>
        internal void FireVChatEnterMirrorDevice() => this.vChatEnterMirrorDevice?.CrossInvoke(this, EventArgs.Empty);

        internal void FireVChatReject(long userId, string rejectMsg, bool isAutoReject, long sentTime) =>
            this.vChatReject?.CrossInvoke(this, new VChatRejectEventArgs(userId, rejectMsg, isAutoReject, sentTime));

        internal void FireVChatChange(long chatroomId, long senderId, string channelId, long sentTime, long prevChatroomId) =>
            this.vChatChange?.CrossInvoke(this, new VChatChangeEventArgs(chatroomId, senderId, channelId, sentTime, prevChatroomId));

        /// <summary>
        /// Raises the chatroom-notified handler with empty args, so neither chatroomId nor sentTime
        /// reaches subscribers.
        /// </summary>
        internal void FireVChatVCStatusUpdated(long chatroomId, long sentTime) => this.chatroomNotifiedHandler?.CrossInvoke(this, EventArgs.Empty);

        /// <summary>
        /// On success only the one-to-one types are promoted: SINGLE becomes GROUP with a
        /// Conference session type, BROADCAST_SINGLE becomes BROADCAST with a BroadCast type, and
        /// any other type is left as is. The backing fields are written directly rather than
        /// through the ChatroomType and Type properties. The handler is raised whether or not the
        /// change succeeded.
        /// </summary>
        internal void FireChatRoomTypeChanged(bool success)
        {
            if (success)
            {
                if (this._chatroomType == ChatType.SINGLE)
                {
                    this._chatroomType = ChatType.GROUP;
                    this._type = SessionType.Conference;
                }
                else if (this._chatroomType == ChatType.BROADCAST_SINGLE)
                {
                    this._chatroomType = ChatType.BROADCAST;
                    this._type = SessionType.BroadCast;
                }
            }

            this.chatRoomTypeChangedHandler?.CrossInvoke(this, new ChatRoomTypeChangedDoneEventArgs(success));
        }

        internal void FireImportantMsgRequestDone(ImportantMessageRequestType reqType, long chatroomId, long msgId, string msgInfo, long alarmTime, long registTime) =>
            this.importantMsgRequestDoneHandler?.CrossInvoke(this, new ImportantMessageEventHandlerArgs(reqType, chatroomId, msgId, msgInfo, alarmTime, registTime));

        internal void FireReactionEmojiChanged(long msgId, int emojiType, bool isAdded, bool isMine, long msgKey, List<long> userIds) =>
            this.reactionEmojiChangedHandler?.CrossInvoke(this, new ReactionEmojiChangedEventHandlerArgs(msgId, emojiType, isAdded, isMine, msgKey, userIds));
        #endregion

        #region -- private methods --
        /// <summary>
        /// One-to-one rooms (SINGLE, BROADCAST_SINGLE) keep every listed member; other rooms keep
        /// only members flagged InSession. For example, a group entry with members 1 (in session)
        /// and 2 (not) yields only member 1.
        /// </summary>
        private static IEnumerable<ChatRoomMemberInfoEntry> GetMemberInfosFrom(ChatRoomInfoEntry entry)
        {
            if (entry.ChatType == ChatType.SINGLE || entry.ChatType == ChatType.BROADCAST_SINGLE)
                return entry.ChatRoomMemberInfos.Select(m => m);
            else 
                return entry.ChatRoomMemberInfos.Where(m => m.InSession);
        }

        /// <summary>
        /// Maps the server chat type to the session type; any ChatType not listed falls back to
        /// InstantMessasing, the same value as SINGLE.
        /// </summary>
        private static SessionType GetSessionType(ChatType chatType)
        {
            switch (chatType)
            {
                case ChatType.SINGLE:
                case ChatType.BROADCAST_SINGLE:
                    return SessionType.InstantMessasing;

                case ChatType.MONOLOGUE:
                    return SessionType.Monologue;

                case ChatType.GROUP:
                case ChatType.BROADCAST:
                    return SessionType.Conference;

                case ChatType.PA:
                    return SessionType.PersonalAssistant;
                case ChatType.CPAAS_SINGLE:
                    return SessionType.CpaasSingle;
                case ChatType.CPAAS_GROUP:
                    return SessionType.CpaasGroup;
                case ChatType.OPEN:
                    return SessionType.OpenChat;
            }

            return SessionType.InstantMessasing;
        }
        #endregion

        #region -- internal methods --
        /// <summary>
        /// Returns the existing participant, or creates one through AddMultipleParticipant and
        /// returns the first result, which is null if that call yields nothing.
        /// </summary>
        internal Participant GetParticipant(long userID)
        {
            Participant retValue = null;
            if (this.HasParticipant(userID))
            {
                retValue = this.FindParticipant(userID);
            }
            else
            {
                var us = new List<long>();
                us.Add(userID);
                retValue = this.AddMultipleParticipant(us, true).FirstOrDefault();
            }

            return retValue;
        }

        /// <summary>
        /// Every participant except the local user, copied under the participant lock.
        /// </summary>
        internal List<Participant> GetRemoteParticipants()
        {
            // ToList builds a new list while the lock is held, so callers can iterate the result
            // after the lock is released.
            lock (this._participantCollectionLock)
            {
                return this.ParticipantCollection.OfType<Participant>()
                    .Where(p => p._userID != RegistrationInfoStore.SelfUserID).ToList();
            }
        }

        /// <summary>
        /// Linear scan over Participants; every element is cast to Participant, and the participant
        /// lock is not taken here.
        /// </summary>
        internal Boolean HasParticipant(long userID)
        {
            foreach (var p in this.Participants)
                if ((p as Participant)._userID == userID)
                    return true;

            return false;
        }

        /// <summary>
        /// Applies a creation reply: the owner is overwritten only when the reply carries a nonzero
        /// owner ID, so a 0 keeps the existing owner.
        /// </summary>
        internal void MergeInfo(CreateChatroomReply reply)
        {
            this.ChatroomID = reply.ChatroomId;
            if (reply.OwnerUserId != 0)
                this.Owner = reply.OwnerUserId;

            this.CreateTime = reply.CreateTimeMillis;

            // Registration happens after ChatroomID is assigned, so the store receives the session
            // with the server-assigned ID.
            ChatroomStore.AddChatroom(this);

            // Receivers the server rejected are dropped from the collection, so connection events
            // below are only raised for accepted participants.
            var failedUserIDs = TcpMessageHelper.GetAllReceiverIds(reply.Result.WrongReceiverDetail);
            lock (this._participantCollectionLock)
            {
                foreach (var failedUserID in failedUserIDs)
                {
                    // The loop runs over the failed IDs, not over the collection, so removing
                    // inside it is allowed; an ID with no matching participant is skipped. For
                    // failed IDs {5, 9} with only 5 present, only 5 is removed.
                    var failedParticipant = this.ParticipantCollection.FirstOrDefault(p => (p as Participant)._userID == failedUserID);
                    if (failedParticipant != null)
                        this.ParticipantCollection.Remove(failedParticipant);
                }
            }

            // Runs after the lock block ends; each participant other than the local user gets a
            // connected event.
            var remoteParticipants = this.GetRemoteParticipants();
            foreach (var p in remoteParticipants)
                this.FireRemoteParticipantConnected(p, true);
        }

        /// <summary>
        /// Applies a room-info entry to the session's ID, type, profile, owner and creation time,
        /// optionally reconciles members, and then sets the last-message preview.
        /// </summary>
        internal void MergeInfo(ChatRoomInfoEntry entry, bool mergeMember)
        {
            this.ChatroomID = entry.ServerChatRoomId;
            this.ChatroomType = entry.ChatType;

            this.Nickname = entry.Nickname;
            this.ProfileIcon = entry.ProfileIcon;
            this.ProfileText = entry.ProfileText;
            this.ProfileColor = entry.ProfileColor;
            this.ProfileTime = entry.ProfileTime;
            this.SharedProfile = entry.SharedProfile;

            this.Owner = entry.OwnerUserId;
            this.Type = GetSessionType(entry.ChatType);
            this.CreateTime = entry.CreateTime;

            // Only status code 1 counts as participating; every other code maps to
            // NotParticipating.
            this.VChatJoinStatus = entry.VChatStatusCode == 1 ? VChatJoinStatus.Participating : VChatJoinStatus.NotParticipating;

            if (mergeMember)
            {
                AppLog.Debug("Do Merge");
                lock (this._participantCollectionLock)
                {
                    // The ID snapshot is materialised before any leave or enter call, so changes
                    // those calls make to the collection do not alter the differences computed
                    // below.
                    var existingUserIDs = this.ParticipantCollection.Select(p => (p as Participant)._userID).ToList();
                    var memberInfos = GetMemberInfosFrom(entry);
                    var participatingUserIDs = memberInfos.Select(info => info.Id);

                    // find to remove
                    var membersToRemove = existingUserIDs.Except(participatingUserIDs);
                    // Example: existing {1, 2, 3} and listed {2, 3, 4} give a Deregistered leave
                    // for 1 here and an enter for 4 below. Removal from the collection is not done
                    // in this method; it is left to OnParticipantLeave.
                    foreach (var userID in membersToRemove)
                        this.OnParticipantLeave(userID, ParticipantLeaveCause.Deregistered);

                    this.UpdateParticipantProfile();

                    // find to add
                    var membersToAdd = participatingUserIDs.Except(existingUserIDs);
                    // membersToAdd is a deferred query, evaluated when OnParticipantEnter
                    // enumerates it, still against the snapshot taken above.
                    this.OnParticipantEnter(membersToAdd);
                }

                AppLog.Debug("Done Merge");
            }


            // An ID of 0 means no last message; the parameterless SetLastMessage overload is used
            // for that case.
            if (entry.LastMessageId == 0)
                SetLastMessage();
            else
            {
                // Only these six message types produce a preview built from the entry; any other
                // type falls to the parameterless overload.
                if (entry.LastMessageType == (int)MsgType.SYSTEM_QUIT ||
                    entry.LastMessageType == (int)MsgType.TEXT ||
                    entry.LastMessageType == (int)MsgType.TEXT_AS_RICH ||
                    entry.LastMessageType == (int)MsgType.LOCAL_ASSET_FILE ||
                    entry.LastMessageType == (int)MsgType.CPAAS_TEXT ||
                    entry.LastMessageType == (int)MsgType.CPAAS_MEDIA)
                {
                    // A message already deleted locally is not shown as the preview; the method
                    // ends here.
                    if (ChatMessageStore.IsMessageDeleted(entry.LastMessageId))
                    {
                        SetLastMessage();
                        return;
                    }
                    InboxEntry msg = null;
                    // An empty CPaaS type marks an ordinary message (NONE_CPAAS_MSG); otherwise
                    // the string is parsed with int.Parse, which throws on non-numeric text.
                    if (string.IsNullOrEmpty(entry.LastCpaasMessageType))
                    {
                        msg = InboxEntry.CreateBuilder()
                            .SetChatroomId(entry.ServerChatRoomId)
                            .SetMsgId(entry.LastMessageId)
                            .SetMsgType((MsgType)entry.LastMessageType)
                            .SetChatMsg(entry.LastMessageBody)
                            .SetSentTime(entry.LastMessageTimestamp)
                            .SetSender(entry.LastMessageSenderId)
                            .SetCpaasMsgType(TcpMessage.Gpb.CpaasMsgType.NONE_CPAAS_MSG)
                            .Build();
                    }
                    else
                    {
                        msg = InboxEntry.CreateBuilder()
                            .SetChatroomId(entry.ServerChatRoomId)
                            .SetMsgId(entry.LastMessageId)
                            .SetMsgType((MsgType)entry.LastMessageType)
                            .SetChatMsg(entry.LastMessageBody)
                            .SetSentTime(entry.LastMessageTimestamp)
                            .SetSender(entry.LastMessageSenderId)
                            .SetCpaasMsgType((TcpMessage.Gpb.CpaasMsgType)int.Parse(entry.LastCpaasMessageType))
                            .Build();
                    }

                    // The sender is looked up among this session's participants and passed with
                    // the message.
                    var lastMessageSenderParticipant = this.FindParticipant(msg.Sender);
                    this.SetLastMessage(msg, lastMessageSenderParticipant);
                }
                else
                    this.SetLastMessage();
            }
        }

        /// <summary>
        /// Reconciles the participant collection with a member list. Unlike the room-info merge,
        /// this removes participants itself and reports them with the Leave cause.
        /// </summary>
        private void MergeMember(IEnumerable<SessionMemberInfo> memberInfos)
        {
            AppLog.Debug("Do Merge");

            lock (this._participantCollectionLock)
            {
                var existingUserIDs = this.ParticipantCollection.Select(p => (p as Participant)._userID).ToList();

                // ToList evaluates the caller's lazy Select once, so the member list is not
                // rebuilt on each Except.
                var participatingUserIDs = memberInfos.Select(m => m.UserID).ToList();

                // One-to-one rooms never lose participants here; only additions apply. In a group
                // with existing {1, 2} and listed {2, 3}, participant 1 is removed and left, and 3
                // enters.
                if (this._chatroomType != ChatType.SINGLE && this._chatroomType != ChatType.BROADCAST_SINGLE)
                {
                    var membersToRemove = existingUserIDs.Except(participatingUserIDs);
                    foreach (var userID in membersToRemove)
                    {
                        // The collection is copied to a List to use Find; a participant already
                        // gone yields null and is skipped.
                        var p = this.ParticipantCollection.ToList().Find(m => (m as Participant)._userID == userID);
                        if (p != null)
                        {
                            this.ParticipantCollection.Remove(p);
                            this.OnParticipantLeave((p as Participant)._userID, ParticipantLeaveCause.Leave);
                        }
                    }
                }

                this.UpdateParticipantProfile();


                var membersToAdd = participatingUserIDs.Except(existingUserIDs);
                this.OnParticipantEnter(membersToAdd);
            }

            AppLog.Debug("Done Merge");
        }

        /// <summary>
        /// Dispatches on the exact runtime type, so subclasses of either type are not matched; a
        /// null or unrecognised reply only reaches PersistProperties at the end.
        /// </summary>
        internal void MergeInfo(object reply, bool mergeMemberInfo)
        {
            if (reply != null)
            {
                if (reply.GetType() != null)
                {
                    if (reply.GetType() == typeof(AllowChatReply))
                    {
                        AllowChatReply replyAllow = (AllowChatReply)reply;

                        this.ChatroomID = replyAllow.ChatroomId;

                        this.Owner = replyAllow.OwnerUserId;

                        // merge title
                        this.OriginTitle = replyAllow.Title;

                        // Members merge when the flag is set or the reply lists members. With the
                        // flag set and an empty list, MergeMember receives no IDs and, in a group
                        // room, removes every existing participant.
                        if (mergeMemberInfo || (replyAllow.OrderedChatroomMemberListList != null && replyAllow.OrderedChatroomMemberListCount > 0))
                        {
                            var memberInfos = replyAllow.OrderedChatroomMemberListList.Select(member =>
                            {
                                var mi = new SessionMemberInfo();
                                mi.UserID = member.UserId;
                                mi.Name = member.Name;
                                return mi;
                            });
                            this.MergeMember(memberInfos);
                        }
                    }
                    else if (reply.GetType() == typeof(ChatRoomDetailEntry))
                    {
                        // Unlike the allow-chat branch, this branch also merges the room profile
                        // fields.
                        var replyDetail = (ChatRoomDetailEntry)reply;

                        this.ChatroomID = replyDetail.chatroomid;

                        this.Owner = replyDetail.owneruserid;

                        // merge title
                        this.OriginTitle = replyDetail.title;

                        // merge profile
                        this.ProfileColor = replyDetail.profilecolor;
                        this.ProfileIcon = replyDetail.profileicon;
                        this.ProfileText = replyDetail.profiletext;
                        this.ProfileTime = replyDetail.profiletimestamp;
                        this.SharedProfile = replyDetail.sharedprofile;

                        if (mergeMemberInfo || (replyDetail.chatmemberdetails != null && replyDetail.chatmemberdetails.Count() > 0))
                        {
                            var memberInfos = replyDetail.chatmemberdetails.Select(member =>
                            {
                                var mi = new SessionMemberInfo();
                                mi.UserID = member.userid;
                                mi.Name = member.name;
                                return mi;
                            });
                            this.MergeMember(memberInfos);
                        }
                    }
                }
            }

            // Persists even when nothing above was merged.
            this.PersistProperties();
        }

        /// <summary>
        /// Applies the new profile, raises the profile event, then logs; userID is not used and
        /// ProfileTime is not updated here.
        /// </summary>
        internal void OnChatroomProfileUpdated(long userID, string profileColor, string profileIcon, string profileText)
        {
            this.ProfileColor = profileColor;
            this.ProfileIcon = profileIcon;
            this.ProfileText = profileText;
            this.FireProfileUpdated(profileColor, profileIcon, profileText);

            AppLog.Debug("PROFILE UPDATED", this.ChatroomID, profileColor, profileIcon, profileText);
        }

        /// <summary>
        /// Empty values are skipped, so an empty title or nickname never clears the current one.
        /// </summary>
        internal void OnChatroomTitleUpdated(long userID, string title, string nickname)
        {
            if (!string.IsNullOrEmpty(title))
                this.SetTitle(title, userID);

            if (!string.IsNullOrEmpty(nickname))
                this.SetNickname(nickname, userID);
        }

        internal void OnChatroomNotiUpdated(long userID, long regTime, string notiMsg, string notiMsgTrans)
        {
            this.SetNoti(userID, regTime, notiMsg, notiMsgTrans);
        }

        /// <summary>
        /// Only the store entry for this room's ID is removed; userID is not used.
        /// </summary>
        internal void OnChatroomDestroyedByOwner(long userID)
        {
            ChatroomStore.RemoveChatroom(this.ChatroomID);
        }

        /// <summary>
        /// The new owner is stored and persisted only on success; the event is raised in either
        /// case, with participants looked up by both IDs.
        /// </summary>
        internal void OnOwnerChanged(long previousOwnerID, long newOwnerID, bool success, int code)
        {
            if (success)
            {
                this.Owner = newOwnerID;
                this.PersistProperties();
            }

            var oldOwner = this.FindParticipant(previousOwnerID);
            var newOwner = this.FindParticipant(newOwnerID);
            this.FireOwnerChanged(oldOwner, newOwner, success, code);
        }

        internal void OnChatRoomTypeChanged(bool success)
        {
            this.FireChatRoomTypeChanged(success);
        }

        internal void OnParticipantInvite(long inviterID, IEnumerable<long> inviteeIDs, long sentTime)
        {
            // An empty invitee list ends the call before any timestamp, participant or event
            // change.
            if (inviteeIDs.Count() == 0)
                return;

            // Each invitee's invite time is recorded in ParticipantMsgTimeStamp before the
            // participants are added.
            foreach (var inviteeID in inviteeIDs)
               this.ParticipantMsgTimeStamp.AddItem(inviteeID, sentTime);

            // The inviter is appended so it is also added if not yet present; invitees {7, 8} from
            // inviter 3 add {7, 8, 3}.
            var userIDs = inviteeIDs.Concat(new List<long> { inviterID });
            this.AddMultipleParticipant(userIDs, true);

            this.PersistProperties();

            var inviter = this.FindParticipant(inviterID);
            // inviteeIDs is enumerated again here; each invitee is looked up after being added
            // above, and -1 is passed as the third event argument.
            var inviteeParticipants = inviteeIDs.Select(inviteeID => this.FindParticipant(inviteeID)).ToList();
            this.FireConferenceParticipantInvited(inviter, inviteeParticipants, -1, sentTime);
        }
        #endregion
    }
}
