namespace Presence2 {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Google.ProtocolBuffers;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
    using evlaVo.Messenger.SquareApi.Util;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;

    /// <summary>
    /// AlternativePush 객체.
    /// </summary>
    internal class AlternativePushHandler : MessageHandlerBase<AlternativePushRequestPacket, AlternativePushReplyPacket>
    {
        internal AlternativePushHandler(AlternativePushRequest request)
            : base(request.RequestId)
        {
            this.Request = new AlternativePushRequestPacket(request);
            this.Reply = new AlternativePushReplyPacket(request.RequestId, request.ChatroomId);
        }

        /// <summary>
        /// Prepare 메서드.
        /// </summary>
        public override void Prepare()
        {
            AckSender.Send(Id);
        }

        public override void SetPayload(IMessageLite payload)
        {
            Request.Message = (AlternativePushRequest)payload;
        }

        public override void OnFailed()
        {
        }

        /// <summary>
        /// OnSent 메서드.
        /// </summary>
        public override void OnSent()
        {
            AppLog.Debug(Request.Message.ToJson());

            if (SystemInfoStore.IsIntelNotiSender && (Request.Message.ChatType == ChatType.CPAAS_SINGLE || Request.Message.ChatType == ChatType.CPAAS_GROUP))
            {
                return;
            }

            if (Request.Message.MsgType == MsgType.READ_ACK)
            {
                InboxEntry readInboxEntry = InboxEntry.CreateBuilder().SetChatroomId(Request.Message.ChatroomId)
                .SetChatType(Request.Message.ChatType)
                .SetChatMsg(Request.Message.ChatMsg)
                .SetMsgId(Request.Message.MsgId)
                .SetSender(Request.Message.Sender)
                .SetReceiver(Request.Message.Receiver)
                .SetMsgType(Request.Message.MsgType)
                .SetSentTime(Request.Message.SentTime).Build();

                Session session = ChatroomStore.FindSession(readInboxEntry.ChatroomId, readInboxEntry.ChatType, readInboxEntry.Sender);

                // 메시지를 보낸 사람이라면 allowchat 을 true로 변경하여 업데이트한다.
                if (session != null && SquareApiManager.CurrentState == ConnectionStage.Connected)
                {
                    AppLog.Info(StringResources.ReadPrefixedString(162484), readInboxEntry.ChatroomId, SquareApiManager.CurrentState);
                    session.AllowChat(true);
                }
                else
                {
                    AppLog.Info(StringResources.ReadPrefixedString(162674), readInboxEntry.ChatroomId, SquareApiManager.CurrentState);
                }
            }

            if (Request.Message.MsgType == MsgType.VCHAT || Request.Message.MsgType == MsgType.NOTI)
            {
                var inbox = InboxEntry.CreateBuilder().SetChatroomId(Request.Message.ChatroomId)
                .SetChatType(Request.Message.ChatType)
                .SetChatMsg(Request.Message.ChatMsg)
                .SetMsgId(Request.Message.MsgId)
                .SetSender(Request.Message.Sender)
                .SetReceiver(Request.Message.Receiver)
                .SetMsgType(Request.Message.MsgType)
                .SetSentTime(Request.Message.SentTime).Build();

                List<NotificationChatMessageEntry> chatMessageEntry = JSONString.ParseNotiMessage(inbox.ChatMsg);

                NotificationChatMessageEntry notidata = chatMessageEntry.FirstOrDefault();

                IEnumerable<NotificationChatMessageEntry> dataList = from chatMessage in chatMessageEntry
                                                                     where chatMessage.Type == NotificationChatMessageEntry.NotificationType.IMPORTANT_MESSAGE_ALARM_NOTI
                                                                     select chatMessage;

                var query = from chat in dataList
                            select new
                            {
                                Type = chat.Type,
                                UserId = chat.UserId,
                                Data1 = chat.Data1,
                                Data2 = chat.Data2,
                                Data3 = chat.Data3,
                                Data4 = chat.Data4
                            };

                if (query.Count() > 0)
                {
                    var alarmData = query.First();
                    ImportantMessageStore.ImportantMessageAlarmCancel(long.Parse(alarmData.Data2));
                    SingletonLazy<SquareApiManager>.Instance.RaiseImportantMessageNoti(ImportantMessageRequestType.ALARM_NOTI, long.Parse(alarmData.Data1), long.Parse(alarmData.Data2), alarmData.Data3, long.Parse(alarmData.Data4));
                }

                Session session = ChatroomStore.FindSession(inbox.ChatroomId, inbox.ChatType, inbox.Sender);

                // 세션에 대화가 없어서 아직 로드가 되지 않은 경우 메시지에 담긴 참여자들을 세션에 생성해준다.
                // 세션이 생성되면 업로드 조건에 충족되기 때문에 알림으로 받은 비디오 음성 대화에 대한 데이터도 업로드가 되어
                // 대화방이 갱신되지 않을 수 있기 때문에 연결하는 사람을 대상으로 OnVChatStart 메서드를 호출한다.
                if (session == null)
                {
                    if (notidata.Type == NotificationChatMessageEntry.NotificationType.VCHATCALL ||
                        notidata.Type == NotificationChatMessageEntry.NotificationType.VCHATCANCEL ||
                        notidata.Type == NotificationChatMessageEntry.NotificationType.VCHATCHANGE ||
                        notidata.Type == NotificationChatMessageEntry.NotificationType.VCHATEND ||
                        notidata.Type == NotificationChatMessageEntry.NotificationType.VCHATENTER ||
                        notidata.Type == NotificationChatMessageEntry.NotificationType.VCHATINVITE ||
                        notidata.Type == NotificationChatMessageEntry.NotificationType.VCHATREJECT ||
                        notidata.Type == NotificationChatMessageEntry.NotificationType.VCHATSTART ||
                        notidata.Type == NotificationChatMessageEntry.NotificationType.VCHATTIMEOUT)
                    {
                        session = null;
                        bool isJoinedSession = FindOrCreateSession(ref session, inbox);

                        if (session != null)
                        {
                            session.SetLastMessage(inbox, session.FindParticipant(inbox.Sender));
                        }
                    }
                }

                // 모바일 웹의 화상대화 타입을 구분 하기 위한 로직 임.
                bool isReservedVchat = false;
                bool isInstantStartVchat = false;
                if (!string.IsNullOrEmpty(notidata.IsReservedVchat))
                {
                    if (notidata.IsReservedVchat.Equals(StringResources.ReadPrefixedString(163069)))
                    {
                        isReservedVchat = true;

                        if (!string.IsNullOrEmpty(notidata.IsInstantStartVchat))
                        {
                            if (notidata.IsInstantStartVchat.Equals(StringResources.ReadPrefixedString(163069)))
                            {
                                isInstantStartVchat = true;
                            }
                        }
                    }
                }

                switch (notidata.Type)
                {
                    case NotificationChatMessageEntry.NotificationType.VCHATSTART:
                    case NotificationChatMessageEntry.NotificationType.VCHATINVITE:

                        // 화상대화에 대한 내용 갱신
                        // 대화기기: 알림받은대화를 하는 대상 기기, 알림보낸대화: 알림을 보낸다른 기기
                        // 대화 시작이나 대화 초대에 대한 알림은 대화기기와 알림보낸대화 기기가 다를 때 발생함.
                        // 대화가 시작되면 처리되는 대상 기기에 알림
                        // 대화 시작에 대한 처리 (알림으로 받은 대화기기에 대화를 자동 시작하도록)
                        bool isJoinVchat = SingletonLazy<SquareApiManager>.Instance.IsJoinChannel(inbox.ChatroomId, notidata.Data2);

                        if (session != null)
                        {
                            session.OnVChatStart(notidata.UserId, notidata.Data2, inbox.SentTime, isReservedVchat, isInstantStartVchat);

                            // 대화 참여 여부를 가지고 있다가 화상대화 UI처리 후 대화 참여 프로세스를 수행함.
                            session.VChatJoinStatus = isJoinVchat ? VChatJoinStatus.JOIN : VChatJoinStatus.NONE;
                        }

                        if (!isJoinVchat)
                        {
                            // 하기조건에 보면 예약대화가 실행되었을 때 로직을 타지 않는 경우가 있다.
                            // 이에 대한 대화 실행 처리를 위한 조건ㅅ추가.
                            if (notidata.UserId != SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID || isReservedVchat)
                            {
                                SingletonLazy<SquareApiManager>.Instance.RaiseVChatStartRequested(notidata.UserId, inbox.ChatroomId, notidata.Data2, isReservedVchat, isInstantStartVchat);
                            }
                        }

                        break;
                    case NotificationChatMessageEntry.NotificationType.VCHATENTER:

                        // 셋톱박스가 입장하게 되면 VCHATENTER 타입으로 알림이 발생
                        // 접속 객체에 대한 정보ctrlChatArea를 갱신.. 실제 대화에 참여한건 아니지만..
                        if (session != null)
                        {
                            session.OnVChatEnterMirrorDevice();
                        }

                        SingletonLazy<SquareApiManager>.Instance.RaiseEnterMirrorDevice(inbox.ChatroomId);

                        break;
                    case NotificationChatMessageEntry.NotificationType.VCHATEND:

                        if (session != null)
                        {
                            session.OnVChatEnd(inbox.SentTime);
                        }

                        // 대화 종료해당 채널 락 해제
                        SingletonLazy<SquareApiManager>.Instance.RaiseVChatEndRequested(inbox.ChatroomId, notidata.Data2, notidata.UserId);

                        break;
                    case NotificationChatMessageEntry.NotificationType.VCHATCANCEL:

                        // 예약대화 시작으로 온 대화취소는 처리하지 않는다.
                        if (!isReservedVchat)
                        {
                            if (session != null)
                            {
                                session.OnVChatCancel(inbox.SentTime);
                            }

                            // 대화 종료해당 채널 락 해제
                            SingletonLazy<SquareApiManager>.Instance.RaiseVChatCancelRequested(inbox.ChatroomId, notidata.Data2);
                        }

                        break;
                    case NotificationChatMessageEntry.NotificationType.VCHATTIMEOUT:
                        SingletonLazy<SquareApiManager>.Instance.RaiseTimeoutRequested(notidata.UserId, inbox.ChatroomId, notidata.Data2);
                        break;
                    case NotificationChatMessageEntry.NotificationType.VCHATREJECT:
                        if (session != null)
                        {
                            session.OnVChatReject(notidata.UserId, notidata.Data3, Convert.ToBoolean(notidata.IsAutoReject), inbox.SentTime);
                        }

                        SingletonLazy<SquareApiManager>.Instance.RaiseRejectRequested(notidata.UserId, inbox.ChatroomId, notidata.Data2, notidata.Data3, Convert.ToBoolean(notidata.IsAutoReject));

                        break;
                    case NotificationChatMessageEntry.NotificationType.VCHATCHANGE:
                        if (session != null)
                        {
                            session.OnVChatChange(long.Parse(notidata.Data3), inbox.Sender, notidata.Data2, inbox.SentTime);
                        }

                        // 해당 채널 Ktp 동기화 요청
                        SingletonLazy<SquareApiManager>.Instance.RaiseChangeRequested(long.Parse(notidata.Data3), inbox.ChatroomId, notidata.Data2);

                        break;
                    case NotificationChatMessageEntry.NotificationType.VCHATCALL:
                    case NotificationChatMessageEntry.NotificationType.VCHAT_VC_RELEASE:
                        SingletonLazy<SquareApiManager>.Instance.GetVcConnectList(inbox.ChatroomId, notidata.Data2);
                        break;

                    case NotificationChatMessageEntry.NotificationType.VCHAT_ENTER_ONLY_VCROOM:
                    case NotificationChatMessageEntry.NotificationType.VCHAT_LEAVE_ONLY_VCROOM:
                        if (session != null)
                        {
                            session.OnVChatVCStatusUpdated(inbox.SentTime);
                        }

                        break;
                    default:
                        break;
                }
            }

            SingletonLazy<SquareApiManager>.Instance.GetAllUnreadMessage(false);
        }

        /// <summary>
        /// HandleMediaMessage 메서드.
        /// </summary>
        /// <param name="session"> 메시지를 받은 채팅방 객체  </param>
        /// <param name="inboxEntry"> 브로드케스트 메시지 <ChatMessageEntry> 객체   </param>
        protected override void HandleMediaMessage(ref Session session, InboxEntry inboxEntry)
        {
            base.HandleMediaMessage(ref session, inboxEntry);
            HandleTextMessage(ref session, inboxEntry);
        }

        /// <summary>
        /// 공통된 오토팝인 메시지를 처리하기 위해 추가된 메서드.
        /// </summary>
        /// <param name="session">
        /// 채팅방 세션 정보    
        /// </param>
        /// <param name="inboxEntry">
        /// 수신 메시지 정보
        /// </param>
        protected override void HandleTextMessage(ref Session session, InboxEntry inboxEntry)
        {
            if (session == null)
            {
                base.HandleTextMessage(ref session, inboxEntry);

                bool isReceiveMessage = session.OnChatMessageReceived(session.ChatroomID, inboxEntry);
            }
            else
            {
                if (inboxEntry.SentTime < ChannelAuthStore.ChannelAuthTime)
                {
                    session.FireForwardUnreadMessageReceived(inboxEntry);
                    return;
                }

                bool isReceiveMessage = session.OnChatMessageReceived(session.ChatroomID, inboxEntry);
            }
        }

        /// <summary>
        /// HandleNCustomMessage 메서드.
        /// </summary>
        /// <param name="session">
        /// The session.
        /// </param>
        /// <param name="inboxEntry">
        /// The inbox entry.
        /// </param>
        protected override void HandleNCustomMessage(ref Session session, InboxEntry inboxEntry)
        {
            base.HandleNCustomMessage(ref session, inboxEntry);
            HandleTextMessage(ref session, inboxEntry);
        }

        /// <summary>
        /// HandleVChatNotification 메서드.
        /// </summary>
        /// <param name="session">
        /// The session.
        /// </param>
        /// <param name="inboxEntry">
        /// The inbox entry.
        /// </param>
        protected override void HandleVChatNotification(Session session, InboxEntry inboxEntry)
        {
            // Session 아예없는 채팅방인 경우..
            session.SetLastMessage(inboxEntry, session.FindParticipant(inboxEntry.Sender));
            List<NotificationChatMessageEntry> chatMessageEntry = JSONString.ParseNotiMessage(inboxEntry.ChatMsg);
            NotificationChatMessageEntry data = chatMessageEntry.FirstOrDefault();

            switch (data.Type)
            {
                case NotificationChatMessageEntry.NotificationType.VCHATSTART:
                case NotificationChatMessageEntry.NotificationType.VCHATINVITE:

                    // 모바일 웹의 화상대화 타입을 구분 하기 위한 로직 임.
                    bool isReservedVchat = false;
                    bool isInstantStartVchat = false;
                    if (!string.IsNullOrEmpty(data.IsReservedVchat))
                    {
                        if (data.IsReservedVchat.Equals(StringResources.ReadPrefixedString(163069)))
                        {
                            isReservedVchat = true;

                            if (!string.IsNullOrEmpty(data.IsInstantStartVchat))
                            {
                                if (data.IsInstantStartVchat.Equals(StringResources.ReadPrefixedString(163069)))
                                {
                                    isInstantStartVchat = true;
                                }
                            }
                        }
                    }

                    bool isJoinVchat = SingletonLazy<SquareApiManager>.Instance.IsJoinChannel(inboxEntry.ChatroomId, data.Data2);

                    if (session != null)
                    {
                        session.OnVChatStart(data.UserId, data.Data2, inboxEntry.SentTime, isReservedVchat, isInstantStartVchat);

                        // 대화 참여 여부를 가지고 있다가 화상대화 UI처리 후 대화 참여 프로세스를 수행함.
                        session.VChatJoinStatus = isJoinVchat ? VChatJoinStatus.JOIN : VChatJoinStatus.NONE;
                    }

                    if (!isJoinVchat)
                    {
                        // 하기조건에 보면 예약대화가 실행되었을 때 로직을 타지 않는 경우가 있다.
                        // 이에 대한 대화 실행 처리를 위한 조건ㅅ추가.
                        if (data.UserId != SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID || isReservedVchat)
                        {
                            SingletonLazy<SquareApiManager>.Instance.RaiseVChatStartRequested(data.UserId, inboxEntry.ChatroomId, data.Data2, isReservedVchat, isInstantStartVchat);
                        }
                    }

                    break;
                case NotificationChatMessageEntry.NotificationType.VCHATENTER:

                    // 셋톱박스가 입장하게 되면 VCHATENTER 타입으로 알림이 발생
                    // 접속 객체에 대한 정보ctrlChatArea를 갱신.. 실제 대화에 참여한건 아니지만..
                    if (session != null)
                    {
                        session.OnVChatEnterMirrorDevice();
                    }

                    SingletonLazy<SquareApiManager>.Instance.RaiseEnterMirrorDevice(inboxEntry.ChatroomId);

                    break;
                case NotificationChatMessageEntry.NotificationType.VCHATEND:

                    if (session != null)
                    {
                        session.OnVChatEnd(inboxEntry.SentTime);
                    }

                    // 대화 종료해당 채널 락 해제
                    SingletonLazy<SquareApiManager>.Instance.RaiseVChatEndRequested(inboxEntry.ChatroomId, data.Data2, data.UserId);

                    break;
                case NotificationChatMessageEntry.NotificationType.VCHATCANCEL:
                    if (session != null)
                    {
                        session.OnVChatCancel(inboxEntry.SentTime);
                    }

                    // 대화 종료해당 채널 락 해제
                    SingletonLazy<SquareApiManager>.Instance.RaiseVChatCancelRequested(inboxEntry.ChatroomId, data.Data2);

                    break;
                case NotificationChatMessageEntry.NotificationType.VCHATTIMEOUT:
                    SingletonLazy<SquareApiManager>.Instance.RaiseTimeoutRequested(data.UserId, inboxEntry.ChatroomId, data.Data2);
                    break;
                case NotificationChatMessageEntry.NotificationType.VCHATREJECT:
                    if (session != null)
                    {
                        session.OnVChatReject(data.UserId, data.Data3, Convert.ToBoolean(data.IsAutoReject), inboxEntry.SentTime);
                    }

                    SingletonLazy<SquareApiManager>.Instance.RaiseRejectRequested(data.UserId, inboxEntry.ChatroomId, data.Data2, data.Data3, Convert.ToBoolean(data.IsAutoReject));

                    break;
                case NotificationChatMessageEntry.NotificationType.VCHATCHANGE:
                    if (session != null)
                    {
                        session.OnVChatChange(long.Parse(data.Data3), inboxEntry.Sender, data.Data2, inboxEntry.SentTime);
                    }

                    // 해당 채널 Ktp 동기화 요청
                    SingletonLazy<SquareApiManager>.Instance.RaiseChangeRequested(long.Parse(data.Data3), inboxEntry.ChatroomId, data.Data2);

                    break;
                case NotificationChatMessageEntry.NotificationType.VCHATCALL:
                case NotificationChatMessageEntry.NotificationType.VCHAT_VC_RELEASE:
                    bool returnValue = SingletonLazy<SquareApiManager>.Instance.GetVcConnectList(inboxEntry.ChatroomId, data.Data2);
                    break;
                case NotificationChatMessageEntry.NotificationType.VCHAT_ENTER_ONLY_VCROOM:
                case NotificationChatMessageEntry.NotificationType.VCHAT_LEAVE_ONLY_VCROOM:
                    if (session != null)
                    {
                        session.OnVChatVCStatusUpdated(inboxEntry.SentTime);
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// HandleOtherMessage 메서드.
        /// </summary>
        /// <param name="session">
        /// The session.
        /// </param>
        /// <param name="inboxEntry">
        /// The inbox entry.
        /// </param>
        protected override void HandleOtherMessage(ref Session session, InboxEntry inboxEntry)
        {
            base.HandleOtherMessage(ref session, inboxEntry);
            HandleTextMessage(ref session, inboxEntry);
        }
    }
}
