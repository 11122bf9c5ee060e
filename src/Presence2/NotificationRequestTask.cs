/*
 * Handles a notification pushed by the server. The constructor wraps the incoming
 * NotificationRequest in a packet and builds a reply from its request and notification ids, and
 * SetPayload puts the decoded message on the packet. OnSent then acts on the lower-cased content
 * type: feature-flag content is saved as policy, and announcements become a synthetic text inbox
 * entry handed to the base class's inbox handling. Policy-change events reload groups and
 * contacts, profile events fetch the own profile again on a background task, and forced logout or
 * deactivation refresh the own presence. Unknown types are only logged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Manager;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    internal class NotificationRequestTask : MessageHandlerBase<NotificationPacket, NotificationReply2>
    {
        internal NotificationRequestTask(NotificationRequest request) : base(request.RequestId)
        {
            Request    = new NotificationPacket(request);
            Reply      = new NotificationReply2(request.RequestId, request.NotiId);
        }

        public override void Prepare()
        {
            // Before handling, drops whatever TCP client AckSender has registered under this
            // task's Id.
            AckSender.RemoveTcpClient(Id);
        }

        public override void SetPayload(Google.ProtocolBuffers.IMessageLite payload)
        {
            // The cast requires the payload to be a NotificationRequest; any other message type
            // throws InvalidCastException here.
            Request.Message = (NotificationRequest)payload;
        }

        public override void OnFailed()
        {
        }

        public override void OnSent()
        {
            NotificationRequest result = Request.Message;
            // Matching is case-insensitive only on the incoming side: "Feature_Flag" becomes
            // "feature_flag" and hits that case. So every case label, including the constants
            // below, can only ever match if its value is lower-case.
            var type = result.ContentType.ToLower();
            AppLog.Info("NotificationRequest message. [{0}] = ", type);

            switch (type)
            {
                case "feature_flag":
                    {
                        // The content is JSON holding a feature policy response, and it is
                        // persisted through a new PolicyStore.
                        var feature = JSONString.ParseContent<GetFeaturePolicyResponseEntry>(result.Content);
                        new PolicyStore().Save(feature);
                    }
                    break;
                case "announcement":
                    {
                        // 웰컴메시지 or 시스템 공지 or 업무 공지
                        // 다른 노티가 생기면 여기 모두 분기하여 처리
                        var msg = JSONString.ParseAnnouncementContent(result.Content);

                        // 중복수신체크
                        bool dup = ChatMessageStore.CanIgnoreMessage(msg.MessageId, msg.MessageType, msg.ChatType);

                        // A duplicate ends OnSent here, before any inbox entry is built, so the
                        // same announcement is never handled twice.
                        if (dup)
                        {
                            return;
                        }

                        // The announcement is recast as a TEXT inbox entry with the fixed chatroom
                        // id 100 and sender -100. The chat type, id, time and receiver come from
                        // the announcement. The same 100 is passed to HandleInboxMessage below, so
                        // the two values must stay in step.
                        var inbox = InboxEntry.CreateBuilder()
                                    .SetChatroomId(100L)
                                    .SetChatType(msg.ChatType)
                                    .SetMsgId(msg.MessageId)
                                    .SetMsgType(MsgType.TEXT)
                                    .SetChatMsg(msg.Message.Content)
                                    .SetSentTime(msg.SentTime)
                                    .SetSender(-100L)
                                    .SetReceiver(msg.ReceiverId)
                                    .Build();
                        HandleInboxMessage(100L, inbox, 0);
                    }
                    break;
                case SpMessenger.CONSTVAL.Event.Policy.CHEDULE_POLICY_CHANGED:
                case SpMessenger.CONSTVAL.Event.Policy.PASSWORD_POLICY_CHANGED:
                case SpMessenger.CONSTVAL.Event.Policy.USAGE_POLICY_CHANGED:
                case SpMessenger.CONSTVAL.Event.Policy.OTP_POLICY_CHANGED:
                case SpMessenger.CONSTVAL.Event.Policy.AUDITLOG_POLICY_CHANGED:
                case SpMessenger.CONSTVAL.Event.Policy.SCREENCAPTURE_POLICY_CHANGED:
                case SpMessenger.CONSTVAL.Event.Policy.DLP_POLICY_CHANGED:
                case SpMessenger.CONSTVAL.Event.Policy.SECUREDATA_POLICY_CHANGED:
                case SpMessenger.CONSTVAL.Event.Policy.ADDRESS_POLICY_CHANGED:
                case SpMessenger.CONSTVAL.Event.Policy.WIPE_ALL_POLICY_CHANGED:
                    // Each listed policy event reloads the group and contact list on the calling
                    // thread, unlike the profile and presence branches, which start tasks.
                    SingletonLazy<SquareApiManager>.Instance.GetGroupAndContactList(true, true);
                    break;
                case SpMessenger.CONSTVAL.Event.Profile.PHOTO_CHANGE:
                case SpMessenger.CONSTVAL.Event.Profile.NICKNAME_CHANGE:
                    // SafeTaskStart runs the profile fetch as a separate task, so OnSent returns
                    // without waiting. SelfUserID is read inside the task, when it runs.
                    SquareApiManager.SafeTaskStart(delegate
                    {
                        var userId = RegistrationInfoStore.SelfUserID;
                        SingletonLazy<SquareApiManager>.Instance.GetProfile(userId);
                    }, TaskCreationOptions.None);
                    break;
                case SpMessenger.CONSTVAL.Event.Presence.FORCE_LOGOUT:
                case SpMessenger.CONSTVAL.Event.Presence.FORCE_DEACTIVATED:
                    SquareApiManager.SafeTaskStart(delegate
                    {
                        RefreshSelfPresence();
                    }, TaskCreationOptions.None);
                    break;

                default:
                    AppLog.Info("NotificationRequest unknown type. [{0}]", result.ToString());
                    break;
            }
        }

        /// <summary>
        /// Runs the base handling first, then hands the entry to the session, using the session's
        /// own chatroom id.
        /// </summary>
        protected override void HandleTextMessage(ref Session session, InboxEntry inboxEntry)
        {
            base.HandleTextMessage(ref session, inboxEntry);

            bool result = session.OnChatMessageReceived(session.ChatroomID, inboxEntry);
        }

        /// <summary>
        /// Asks the server for the own contact's presence. Only when GetPresenceStatus returns true
        /// and that contact's presence is a PollingPresence does it recompute the state, check it
        /// and notify listeners with a one-element list holding the own contact.
        /// </summary>
        private static void RefreshSelfPresence()
        {
            SquareApiManager manager = SingletonLazy<SquareApiManager>.Instance;
            var contacts = new List<IContact>();
            contacts.Add(SingletonLazy<SquareApiManager>.Instance.SelfContact);

            if (manager.GetPresenceStatus(contacts))
            {
                var presence = SingletonLazy<SquareApiManager>.Instance.SelfContact.SquarePresence as PollingPresence;
                if (presence != null)
                {
                    presence.UpdatePresenceState();
                    // Mobile, Leave or the enum's default value are logged as unexpected for the
                    // own contact, with a state dump. The change notification below is sent in
                    // either case.
                    if (presence.State == PresenceState.Mobile || presence.State == default(PresenceState) || presence.State == PresenceState.Leave)
                    {
                        AppLog.Warn("Unexpected self presence state : {0}", presence.State.ToString());
                        presence.DumpPresenceState();
                    }

                    // Assumes PresenceManager.Instance is a PresencePollingManager; the as-cast is
                    // not checked before NotifyPresenceChanged is called.
                    var pollingManager = PresenceManager.Instance as PresencePollingManager;
                    var changed = new List<IContact>();
                    changed.Add(SingletonLazy<SquareApiManager>.Instance.SelfContact);
                    pollingManager.NotifyPresenceChanged(changed);
                }
            }
        }
    }
}
