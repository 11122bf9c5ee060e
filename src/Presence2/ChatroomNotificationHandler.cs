/*
 * Applies one package of chatroom notification entries, delivered with a push message, to a chat
 * session and the local stores. The single entry point runs a fixed sequence of handlers: destroy,
 * profile and title changes, invite, leave, deregister, expel, owner and type changes,
 * important-message events, self-invite forwarding and custom messages. Each handler filters the
 * package by notification type, and most act only on the first matching entry. Invite, leave,
 * deregister and expel instead walk every matching entry. Handlers share no fields; they
 * communicate only through the session, the static stores and the SquareApiManager singleton.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Helper;

namespace Presence2
{
    /// <summary>
    /// Stateless static dispatcher. Every method takes the session and the notification package as
    /// arguments, so calls for different sessions share nothing here except the static stores they
    /// write to.
    /// </summary>
    internal class ChatroomNotificationHandler
    {
        /// <summary>
        /// Runs every handler against the same package in a fixed order, so one package can carry
        /// several kinds of change at once. Destroy runs first and custom messages run last. A
        /// long.Parse, int.Parse or Enum.Parse failure anywhere throws out of this method, and
        /// every step after it is skipped for that package.
        /// </summary>
        internal static void ProcessChatroomNotifications(Session session, IEnumerable<NotificationChatMessageEntry> notifPackage, InboxEntry pushMessage)
        {
            // The push message's sender decides whether a destroy is reported as an owner action
            // or treated as the room having vanished.
            DestroyChatroom(session, pushMessage.Sender, notifPackage);

            // Only the first profile entry is applied. Data2, Data3 and Data4 are passed on as
            // colour, icon and text, and any later profile entries in the same package are
            // ignored.
            var notifPackageContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.CHATROOM_PROFILE_UPDATED);
            if (notifPackageContents.Select(x => new { Changer = x.UserId, ProfileColor = x.Data2, ProfileIcon = x.Data3, ProfileText = x.Data4 }).Count() > 0)
            {
                var updateInfo = notifPackageContents.Select(x => new { Changer = x.UserId, ProfileColor = x.Data2, ProfileIcon = x.Data3, ProfileText = x.Data4 }).First();
                session.OnChatroomProfileUpdated(updateInfo.Changer, updateInfo.ProfileColor, updateInfo.ProfileIcon, updateInfo.ProfileText);
            }

            // Title and nickname changes share OnChatroomTitleUpdated. The title path passes an
            // empty nickname, and the nickname path passes an empty title, so the callback can
            // tell which one changed.
            UpdateChatroomTitle(session, notifPackage);

            var titleUpdateContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.CHATROOM_NICKNAME_UPDATED);
            if (titleUpdateContents.Select(x => new { Changer = x.UserId, NewNickname = x.Data2 }).Count() > 0)
            {
                var updateInfo = titleUpdateContents.Select(x => new { Changer = x.UserId, NewNickname = x.Data2 }).First();
                session.OnChatroomTitleUpdated(updateInfo.Changer, "", updateInfo.NewNickname);
            }

            // Data1 must be a numeric string, because it is parsed to a long registration time;
            // null or non-numeric text throws here.
            var notiUpdateContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.CHATROOM_NOTI_UPDATED);
            if (notiUpdateContents.Select(x => new { Changer = x.UserId, RegTime = x.Data1, NotiMsg = x.Data2, NotiMsgTrans = x.Data3 }).Count() > 0)
            {
                var updateInfo = notiUpdateContents.Select(x => new { Changer = x.UserId, RegTime = x.Data1, NotiMsg = x.Data2, NotiMsgTrans = x.Data3 }).First();
                session.OnChatroomNotiUpdated(updateInfo.Changer, long.Parse(updateInfo.RegTime), updateInfo.NotiMsg, updateInfo.NotiMsgTrans);
            }

            // Invite runs before leave, deregister and expel. A package that both adds and removes
            // a user therefore ends with the removal applied.
            InviteParticipant(session, pushMessage.Sender, notifPackage, pushMessage.SentTime);

            LeaveParticipants(session, notifPackage);

            // The sender is passed so the handler can tell this device's own deregistration from
            // one made on another device.
            DeregisterParticipants(session, pushMessage.Sender, notifPackage);

            ExpelParticipants(session, pushMessage.Sender, notifPackage);

            // Enabled and disabled entries only produce debug log lines. Each name in Data1 is
            // formatted into one string with a resource format, and session state is not changed.
            var enabledContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.Enabled)
                .Select(x => new { UserID = x.UserId, Name = x.Data1 });

            if (enabledContents.Count() > 0)
            {
                var enabledNames = enabledContents.Select(x => x.Name);

                var sb = new StringBuilder();
                foreach (var name in enabledNames)
                {
                    sb.AppendFormat(StringResources.ReadPrefixedString(34686), name);
                }
                AppLog.Debug(StringResources.ReadPrefixedString(51218), session._chatroomID, sb.ToString());
            }

            var disabledContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.Disabled)
                .Select(x => new { UserID = x.UserId, Name = x.Data1 });

            if (disabledContents.Count() > 0)
            {
                var disabledNames = disabledContents.Select(x => x.Name);

                var sb = new StringBuilder();
                foreach (var name in disabledNames)
                {
                    sb.AppendFormat(StringResources.ReadPrefixedString(34686), name);
                }
                AppLog.Debug(StringResources.ReadPrefixedString(51319), session._chatroomID, sb.ToString());
            }

            // Owner changes are applied after all membership changes, so the new owner is already
            // known to the session when it is set.
            SetChatRoomRelatedValue(session, notifPackage);

            // Any CHATROOM_TYPE_CHANGED_TO_GROUP entry switches the session to group with a fixed
            // true, whatever Data1 holds.
            var chatroomTypeContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.CHATROOM_TYPE_CHANGED_TO_GROUP)
                .Select(x => new { Changer = x.UserId, ChatroomType = x.Data1 });

            if (chatroomTypeContents.Count() > 0)
            {
                var typeInfo = chatroomTypeContents.First();
                session.OnChatRoomTypeChanged(true);
            }

            // Read once and shared by the four important-message branches below, so register,
            // cancel and alarm events from one package carry the same server time.
            long currentServerTime = SingletonLazy<SquareApiManager>.Instance.GetMsgServerCurrentTime();

            // Important-message entries all use the same layout: Data1 is the chatroom id, Data2
            // the message id, Data3 the message info and Data4 the alarm time. All but Data3 must
            // parse as long.
            var importantMessageContentsRegist = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.IMPORTANT_MESSAGE_REGIST);
            if (importantMessageContentsRegist.Select(x => new { Msgtype = x.Type, RegUserId = x.UserId, ChatroomId = x.Data1, MsgId = x.Data2, MsgInfo = x.Data3, AlarmTime = x.Data4 }).Count() > 0)
            {
                var updateInfo = importantMessageContentsRegist.Select(x => new { Msgtype = x.Type, RegUserId = x.UserId, ChatroomId = x.Data1, MsgId = x.Data2, MsgInfo = x.Data3, AlarmTime = x.Data4 }).First();
                // The local store is written before the push event is raised, so listeners that
                // read ImportantMessageStore already see the new entry.
                ImportantMessageStore.SaveImportantMessage(long.Parse(updateInfo.ChatroomId), long.Parse(updateInfo.MsgId), long.Parse(updateInfo.AlarmTime), currentServerTime, "");
                SingletonLazy<SquareApiManager>.Instance.RaiseImportantMessagePush(ImportantMessageRequestType.REGIST, long.Parse(updateInfo.ChatroomId), long.Parse(updateInfo.MsgId), updateInfo.MsgInfo, long.Parse(updateInfo.AlarmTime), currentServerTime);
            }

            // Cancel deletes by chatroom and message id together, then raises the push event with
            // the same fields as registration.
            var importantMessageContentsCancel = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.IMPORTANT_MESSAGE_CANCEL);
            if (importantMessageContentsCancel.Select(x => new { Msgtype = x.Type, RegUserId = x.UserId, ChatroomId = x.Data1, MsgId = x.Data2, MsgInfo = x.Data3, AlarmTime = x.Data4 }).Count() > 0)
            {
                var updateInfo = importantMessageContentsCancel.Select(x => new { Msgtype = x.Type, RegUserId = x.UserId, ChatroomId = x.Data1, MsgId = x.Data2, MsgInfo = x.Data3, AlarmTime = x.Data4 }).First();
                ImportantMessageStore.DeleteImportantMessage(long.Parse(updateInfo.ChatroomId), long.Parse(updateInfo.MsgId));
                SingletonLazy<SquareApiManager>.Instance.RaiseImportantMessagePush(ImportantMessageRequestType.CANCEL, long.Parse(updateInfo.ChatroomId), long.Parse(updateInfo.MsgId), updateInfo.MsgInfo, long.Parse(updateInfo.AlarmTime), currentServerTime);
            }

            // Alarm registration is stored by message id and alarm time only; the chatroom id is
            // used only in the raised event.
            var importantMessageContentsAlarmRegist = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.IMPORTANT_MESSAGE_ALARM_REGIST);
            if (importantMessageContentsAlarmRegist.Select(x => new { Msgtype = x.Type, RegUserId = x.UserId, ChatroomId = x.Data1, MsgId = x.Data2, MsgInfo = x.Data3, AlarmTime = x.Data4 }).Count() > 0)
            {
                var updateInfo = importantMessageContentsAlarmRegist.Select(x => new { Msgtype = x.Type, RegUserId = x.UserId, ChatroomId = x.Data1, MsgId = x.Data2, MsgInfo = x.Data3, AlarmTime = x.Data4 }).First();
                ImportantMessageStore.ImportantMessageAlarmRegist(long.Parse(updateInfo.MsgId), long.Parse(updateInfo.AlarmTime));
                SingletonLazy<SquareApiManager>.Instance.RaiseImportantMessagePush(ImportantMessageRequestType.ALARM_REGIST, long.Parse(updateInfo.ChatroomId), long.Parse(updateInfo.MsgId), updateInfo.MsgInfo, long.Parse(updateInfo.AlarmTime), currentServerTime);
            }

            var importantMessageContentsAlarmCancel = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.IMPORTANT_MESSAGE_ALARM_CANCEL);
            if (importantMessageContentsAlarmCancel.Select(x => new { Msgtype = x.Type, RegUserId = x.UserId, ChatroomId = x.Data1, MsgId = x.Data2, MsgInfo = x.Data3, AlarmTime = x.Data4 }).Count() > 0)
            {
                var updateInfo = importantMessageContentsAlarmCancel.Select(x => new { Msgtype = x.Type, RegUserId = x.UserId, ChatroomId = x.Data1, MsgId = x.Data2, MsgInfo = x.Data3, AlarmTime = x.Data4 }).First();
                ImportantMessageStore.ImportantMessageAlarmCancel(long.Parse(updateInfo.MsgId));
                SingletonLazy<SquareApiManager>.Instance.RaiseImportantMessagePush(ImportantMessageRequestType.ALARM_CANCEL, long.Parse(updateInfo.ChatroomId), long.Parse(updateInfo.MsgId), updateInfo.MsgInfo, long.Parse(updateInfo.AlarmTime), currentServerTime);
            }

            // ALARM_NOTI clears the stored alarm the same way ALARM_CANCEL does. It then raises
            // RaiseImportantMessageNoti instead of the push event and passes no server time.
            var importantMessageContentsAlarmNoti = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.IMPORTANT_MESSAGE_ALARM_NOTI);
            if (importantMessageContentsAlarmNoti.Select(x => new { Msgtype = x.Type, RegUserId = x.UserId, ChatroomId = x.Data1, MsgId = x.Data2, MsgInfo = x.Data3, AlarmTime = x.Data4 }).Count() > 0)
            {
                var updateInfo = importantMessageContentsAlarmNoti.Select(x => new { Msgtype = x.Type, RegUserId = x.UserId, ChatroomId = x.Data1, MsgId = x.Data2, MsgInfo = x.Data3, AlarmTime = x.Data4 }).First();
                ImportantMessageStore.ImportantMessageAlarmCancel(long.Parse(updateInfo.MsgId));
                SingletonLazy<SquareApiManager>.Instance.RaiseImportantMessageNoti(ImportantMessageRequestType.ALARM_NOTI, long.Parse(updateInfo.ChatroomId), long.Parse(updateInfo.MsgId), updateInfo.MsgInfo, long.Parse(updateInfo.AlarmTime));
            }

            // Only the first Enter entry is examined. The push message itself is forwarded as a
            // received chat message only when that entry has an invite code and names this user.
            var inviteMessageContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.Enter)
                .Select(x => new { MsgBeforeInviteCode = x.MsgBeforeInviteCode, UserId = x.UserId });

            if (inviteMessageContents.Count() > 0)
            {
                var firstInviteInfo = inviteMessageContents.First();

                if (firstInviteInfo.MsgBeforeInviteCode != null)
                {
                    // check SelfInviting message.
                    if (firstInviteInfo.UserId == SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID)
                    {
                        session.OnChatMessageReceived(session.ChatroomID, pushMessage);
                    }
                }
            }

            // Runs last, so a malformed custom entry that makes Enum.Parse throw cannot stop the
            // earlier handlers.
            CustomMessageProcess(session, notifPackage);
        }

        /// <summary>
        /// Data1 of every CUSTOM_MESSAGE entry is parsed by name or numeric value into
        /// CUSTOM_MESSAGE_TYPE. An unknown value throws ArgumentException when Count enumerates the
        /// query. Only the first entry is then dispatched.
        /// </summary>
        private static void CustomMessageProcess(Session session, IEnumerable<NotificationChatMessageEntry> notifPackage)
        {
            // Custom Messages
            var customMessageContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.CUSTOM_MESSAGE)
                .Select(x => new { subType = (NotificationChatMessageEntry.CUSTOM_MESSAGE_TYPE)Enum.Parse(typeof(NotificationChatMessageEntry.CUSTOM_MESSAGE_TYPE), x.Data1), senderId = x.UserId, data2 = x.Data2, data3 = x.Data3, data4 = x.Data4, data5 = x.Data5 });

            if (customMessageContents.Count() > 0)
            {
                var customMessageInfo = customMessageContents.First();
                // PlatformSettingChanged and unknown subtypes fall through with no effect.
                switch (customMessageInfo.subType)
                {
                    case NotificationChatMessageEntry.CUSTOM_MESSAGE_TYPE.PlatformSettingChanged:
                        break;
                    case NotificationChatMessageEntry.CUSTOM_MESSAGE_TYPE.UserSettingChanged:   //D2:SettingType
                        // Data2 names the setting. KeywordList and VipAlarmList reload those
                        // settings through the manager, and any other SettingType is ignored.
                        var settingType = (SettingType)Enum.Parse(typeof(SettingType), customMessageInfo.data2);
                        switch (settingType)
                        {
                            case SettingType.KeywordList:
                                SingletonLazy<SquareApiManager>.Instance.GetKeywordUserSettings();
                                break;
                            case SettingType.VipAlarmList:
                                var vipList = SingletonLazy<SquareApiManager>.Instance.GetVipUserSettings();
                                break;
                            default:
                                break;
                        }


                        break;
                    case NotificationChatMessageEntry.CUSTOM_MESSAGE_TYPE.ReactionEmojiChanged:
                        // Data2 must parse as long and Data3 as int. The last flag is true only
                        // when Data4 equals "reaction" ignoring case; for example "Reaction" gives
                        // true, while null or "remove" gives false.
                        var result = session.OnReactionEmojiChanged(customMessageInfo.senderId, long.Parse(customMessageInfo.data2), int.Parse(customMessageInfo.data3), ((customMessageInfo.data4 != null) && (customMessageInfo.data4.ToLowerInvariant() == "reaction")));
                        break;
                    default:
                        break;
                }
            }
        }

        #region Refactoring _ Invite, Expell, Leave

        /// <summary>
        /// Handles the two owner-change types independently. If both appear in one package,
        /// OnOwnerChanged fires twice and the system change lands last. Data1 and Data2 must both
        /// parse as long, even though only the owners are passed on.
        /// </summary>
        private static void SetChatRoomRelatedValue(Session session, IEnumerable<NotificationChatMessageEntry> notifPackage)
        {
            // Owner should be changed only one at a time.
            var ownerChangedContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.Owner_Changed)
                .Select(x => new { PreviousOwner = x.UserId, NewOwner = long.Parse(x.Data1), ChangedTime = long.Parse(x.Data2), Reason = x.Data3 });

            if (ownerChangedContents.Count() > 0)
            {
                var ownerInfo = ownerChangedContents.First();

                session.OnOwnerChanged(ownerInfo.PreviousOwner, ownerInfo.NewOwner, true, 1000);
            }

            // Owner should be changed only one at a time.
            var ownerChangedBySystemContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.Owner_Changed_By_System)
                .Select(x => new { PreviousOwner = x.UserId, NewOwner = long.Parse(x.Data1), ChangedTime = long.Parse(x.Data2), Reason = x.Data3 });

            // Same payload layout and same callback arguments as a user-made owner change.
            if (ownerChangedBySystemContents.Count() > 0)
            {
                var ownerInfo = ownerChangedBySystemContents.First();

                session.OnOwnerChanged(ownerInfo.PreviousOwner, ownerInfo.NewOwner, true, 1000);
            }
        }

        /// <summary>
        /// Only the first title entry is used, with Data2 as the new title.
        /// </summary>
        private static void UpdateChatroomTitle(Session session, IEnumerable<NotificationChatMessageEntry> notifPackage)
        {
            var titleContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.CHATROOM_TITLE_UPDATED)
                .Select(x => new { Changer = x.UserId, NewTitle = x.Data2 });

            if (titleContents.Count() > 0)
            {
                var titleInfo = titleContents.First();

                // The empty third argument marks this as a title change rather than a nickname
                // change.
                session.OnChatroomTitleUpdated(titleInfo.Changer, titleInfo.NewTitle, "");
            }
        }

        /// <summary>
        /// Handles ChatRoom_Destroyed_By_Owner, using the push message's sender to decide how the
        /// destroy is applied.
        /// </summary>
        private static void DestroyChatroom(Session session, long senderId, IEnumerable<NotificationChatMessageEntry> notifPackage)
        {
            // chatroom destroyed
            var chatroomDestroyedContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.ChatRoom_Destroyed_By_Owner)
                .Select(x => new { Owner = x.UserId });

            if (chatroomDestroyedContents.Count() > 0)
            {
                // When this user sent the destroy, the session gets the owner callback with the
                // first entry's user id.
                if (senderId == RegistrationInfoStore.SelfUserID)
                {
                    var destroyInfo = chatroomDestroyedContents.First();

                    session.OnChatroomDestroyedByOwner(destroyInfo.Owner);
                }
                else
                {
                    // In this branch the session is not notified through a callback. The state
                    // change and the message deletion below are the only effects besides the log
                    // line.
                    var destroyInfo = chatroomDestroyedContents.First();

                    AppLog.Info(
                        "ChatRoomDestroyedByOwner : SenderId:{0}, Owner:{1}, ChatRoomId:{2}",
                        senderId,
                        destroyInfo.Owner,
                        session.ChatroomID);

                    // Set before the stored messages are deleted, so the room is already marked as
                    // absent while its history is being removed.
                    session.ChatroomState = ChatroomState.NotExist;

                    //다른 사람에 의해 채팅방이 파괴되었다면, 해당 채팅방의 메시지를 삭제
                    ChatMessageStore.DeleteChatroomMessageFromDB(session.ChatroomID);
                }
            }
        }

        /// <summary>
        /// Adds invited or joined users to the session, then, when this user is among them, prunes
        /// local history by the invite code and prepares the room for a conference invite. sentTime
        /// is the push message's send time and is used as the history reference point.
        /// </summary>
        private static void InviteParticipant(Session session, long senderId, IEnumerable<NotificationChatMessageEntry> notifPackage, long sentTime)
        {
            // Entries whose type is the enum's default value count as invites, alongside explicit
            // JOIN entries. Data1 is the display name.
            var inviteContents = notifPackage.Where(x => x.Type == default(NotificationChatMessageEntry.NotificationType) || x.Type == NotificationChatMessageEntry.NotificationType.JOIN)
                .Select(x => new { UserID = x.UserId, Name = x.Data1, MsgBeforeInviteCode = x.MsgBeforeInviteCode });

            if (inviteContents.Count() > 0)
            {
                var contentsWithEvent = inviteContents;

                foreach (var inviteContent in contentsWithEvent)
                {
                    GroupAndContactStore.AddName(inviteContent.UserID, inviteContent.Name);
                }

                var inviteUserIds = contentsWithEvent.Select(x => x.UserID);
                // The invite code is taken from the first entry only and applies to the whole
                // batch.
                var inviteCode = contentsWithEvent.Select(x => x.MsgBeforeInviteCode).FirstOrDefault();

                // With no code, the plain invite overload is used. Any other code must parse as
                // int, including "-1", and also raises the switch from IM to conference session.
                if (string.IsNullOrEmpty(inviteCode))
                {
                    session.OnParticipantInvite(senderId, inviteUserIds, sentTime);
                }
                else
                {
                    session.OnParticipantInvite(senderId, inviteUserIds, int.Parse(inviteCode), sentTime);
                    SingletonLazy<SquareApiManager>.Instance.RaiseChangeImToConferenceSession(session, true);
                }

                // Enter is raised for the same user set after the invite callback, so the session
                // learns of the invite first.
                session.OnParticipantEnter(inviteUserIds);

                // Counts matches against the self id to decide whether this device was itself
                // invited. A duplicate self entry still gives a count above zero.
                var invitedCount = inviteUserIds.Where(x => x == RegistrationInfoStore.SelfUserID).Count();

                if (invitedCount > 0)
                {
                    // History pruning is skipped while the room is still in its default state,
                    // because there is no earlier local history for that room to trim.
                    if (session.ChatroomState != default(ChatroomState))
                    {
                        // An empty code or "-1" drops every message sent before the invite. A code
                        // of 0, 1 or 2 keeps a window of recent history instead, as computed in
                        // ApplyInviteCodeHistory.
                        if (string.IsNullOrEmpty(inviteCode) || inviteCode == "-1")
                        {
                            DeleteMessagesBefore(sentTime, session.ChatroomID);
                        }
                        else
                        {
                            ApplyInviteCodeHistory(int.Parse(inviteCode), sentTime, session.ChatroomID);
                        }
                    }

                    // The room becomes Normal for this user after pruning, whatever state it was
                    // in before.
                    session.ChatroomState = ChatroomState.Normal;

                    // Inviting a participant needs descriptions of chatroom.
                    if (!string.IsNullOrEmpty(inviteCode) && int.Parse(inviteCode) != -1)
                    {
                        // Loads up to 100 messages from offset 0 and refreshes the last message.
                        // This only happens when a real code other than -1 was sent.
                        SingletonLazy<SquareApiManager>.Instance.GetChatMessages(session._chatroomID, 0, 100);
                        session.SetLastMessage(true, true);
                        // The invite prompt and the conference invite are raised only when the
                        // invite is not older than the stored channel auth time. Invites received
                        // in catch-up from before that time only restore state.
                        if (sentTime >= ChannelAuthStore.ChannelAuthTime)
                        {
                            SingletonLazy<SquareApiManager>.Instance.RaiseInviteAfterSettingPreviousMessage(session._chatroomID);
                            SingletonLazy<SquareApiManager>.Instance.OnIncomingConferenceInvite(session, session.FindParticipant(senderId));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each Expelled entry, Data1 is the user who requested the expulsion and Data2 the
        /// expel time. Both must parse as long.
        /// </summary>
        private static void ExpelParticipants(Session session, long senderId, IEnumerable<NotificationChatMessageEntry> notifPackage)
        {
            var expelContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.Expelled)
                .Select(x => new { UserID = x.UserId, RequestUserID = long.Parse(x.Data1), ExpelledTime = long.Parse(x.Data2) });

            if (expelContents.Count() > 0)
            {
                var contentsWithEvent = expelContents;

                foreach (var expelContent in contentsWithEvent)
                {
                    session.OnParticipantExpell(expelContent.RequestUserID, expelContent.UserID);

                    // Self-expulsion moves the room to NotInSession and clears its sync point and
                    // important messages. Stored chat messages are kept, unlike on a destroy.
                    if (expelContent.UserID == RegistrationInfoStore.SelfUserID)
                    {
                        AppLog.Debug("Expelled me! chatroomId: {0}", senderId);

                        session.ChatroomState = ChatroomState.NotInSession;
                        MessageSyncStore.ClearLastSyncMessage(session.ChatroomID);
                        ImportantMessageStore.DeleteChatroomImportantMessageFromDB(session.ChatroomID);
                    }
                }
            }
        }

        /// <summary>
        /// Every Leave entry is reported to the session with cause Leave, including one for this
        /// user. No room state or store is changed here.
        /// </summary>
        private static void LeaveParticipants(Session session, IEnumerable<NotificationChatMessageEntry> notifPackage)
        {
            //leave
            var leaveContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.Leave)
                .Select(x => new { UserID = x.UserId, Name = x.Data1 });

            if (leaveContents.Count() > 0)
            {
                var leaveUserId = leaveContents.Select(x => x.UserID);

                // Data1 names are read but not recorded for leavers; only the user ids reach the
                // session.
                foreach (var id in leaveUserId)
                {
                    session.OnParticipantLeave(id, ParticipantLeaveCause.Leave);
                }
            }
        }

        /// <summary>
        /// Deregistered entries remove users from the session. The one exception is this user
        /// deregistered from another device, detected by the sender not being self, which only
        /// drops the room out of session.
        /// </summary>
        private static void DeregisterParticipants(Session session, long senderId, IEnumerable<NotificationChatMessageEntry> notifPackage)
        {
            var leaveContents = notifPackage.Where(x => x.Type == NotificationChatMessageEntry.NotificationType.Deregistered)
                .Select(x => new { UserID = x.UserId, Name = x.Data1 });

            if (leaveContents.Count() > 0)
            {
                var leaveUserId = leaveContents.Select(x => x.UserID);

                var sb = new StringBuilder();
                sb.AppendFormat("ChatroomId:{0} leaving count:{1}", session.ChatroomID, leaveUserId.Count());
                AppLog.Info(sb.ToString());

                // There are three cases. Another user is always reported as a deregistered leave.
                // This user is reported the same way when this device sent the push. Otherwise the
                // state becomes NotInSession and the sync point is cleared, with no leave
                // callback.
                foreach (var id in leaveUserId)
                {
                    if (id != RegistrationInfoStore.SelfUserID)
                    {
                        session.OnParticipantLeave(id, ParticipantLeaveCause.Deregistered);
                    }
                    else if (senderId == RegistrationInfoStore.SelfUserID)
                    {
                        session.OnParticipantLeave(id, ParticipantLeaveCause.Deregistered);
                    }
                    else
                    {
                        // senderId is logged, and no participant callback runs for this branch.
                        AppLog.Debug("Leaved Chatroom By Other Device chatroomId : {0}", senderId);
                        session.ChatroomState = ChatroomState.NotInSession;
                        MessageSyncStore.ClearLastSyncMessage(session.ChatroomID);
                    }
                }

                // The group and contact list is refreshed once per package, after all leave
                // callbacks, rather than once per user.
                SingletonLazy<SquareApiManager>.Instance.GetGroupAndContactList(false, false);

                //leave한 사람의 가상 계정도 제거한다.
                GroupAndContactStore.DeleteVirtualContact(leaveUserId);
            }
        }

        /// <summary>
        /// Deletes every received and sent message in the chatroom whose SentTime is strictly less
        /// than cutoffTime. A message sent exactly at the cutoff is kept.
        /// </summary>
        private static void DeleteMessagesBefore(long cutoffTime, long chatroomId)
        {
            // Received and sent messages live in separate storages, so both are scanned with the
            // same filter.
            var oldReceivedMessages = ChatMessageStore.ReceivedMessageStorage.Values
                .Where(x => x.ChatroomId == chatroomId && x.SentTime < cutoffTime);

            foreach (var message in oldReceivedMessages)
            {
                ChatMessageStore.DeleteMessage(message.MessageId);
            }

            var oldSentMessages = ChatMessageStore.SentMessageStorage.Values
                .Where(x => x.ChatroomId == chatroomId && x.SentTime < cutoffTime);

            foreach (var message in oldSentMessages)
            {
                ChatMessageStore.DeleteMessage(message.MessageId);
            }
        }

        /// <summary>
        /// Restores this user's sent messages in the chatroom whose SentTime is strictly greater
        /// than cutoffTime. Received messages are not touched.
        /// </summary>
        private static void RestoreMyMessagesAfter(long cutoffTime, long chatroomId)
        {
            // A message sent exactly at the cutoff is neither deleted nor restored by this pair of
            // methods.
            var newerSentMessages = ChatMessageStore.SentMessageStorage.Values
                .Where(x => x.ChatroomId == chatroomId && x.SentTime > cutoffTime);

            foreach (var message in newerSentMessages)
            {
                ChatMessageStore.RestoreMyMessage(message.MessageId);
            }
        }

        /// <summary>
        /// Maps the invite code to a history window before sentTime, then deletes older messages
        /// and restores this user's newer sent ones. Codes 0, 1 and 2 keep 1, 6 and 48 hours of
        /// history. Any other code keeps the cutoff at sentTime, so the result matches
        /// DeleteMessagesBefore followed by a restore.
        /// </summary>
        private static void ApplyInviteCodeHistory(int inviteCode, long sentTime, long chatroomId)
        {
            long cutoffTime = sentTime;

            // The cutoff is computed by a round trip through DateTime and back to a millisecond
            // Unix time. For example, with code 1 and a millisecond sentTime of 1,000,000,000,000,
            // six hours is 21,600,000 ms, so the cutoff is 999,978,400,000.
            switch (inviteCode)
            {
                case 0:
                    cutoffTime = Timestamp.DateTimeToUnixTime(Timestamp.TimestampToDateTime(sentTime).AddHours(-1), Timestamp.TimestampType.MiliSecond);
                    break;
                case 1:
                    cutoffTime = Timestamp.DateTimeToUnixTime(Timestamp.TimestampToDateTime(sentTime).AddHours(-6), Timestamp.TimestampType.MiliSecond);
                    break;
                case 2:
                    cutoffTime = Timestamp.DateTimeToUnixTime(Timestamp.TimestampToDateTime(sentTime).AddHours(-48), Timestamp.TimestampType.MiliSecond);
                    break;
            }

            // Deletion runs before restoration and uses the same cutoff, so own sent messages
            // inside the window are restored after the older history is cleared.
            DeleteMessagesBefore(cutoffTime, chatroomId);
            RestoreMyMessagesAfter(cutoffTime, chatroomId);
        }
        #endregion
    }
}
