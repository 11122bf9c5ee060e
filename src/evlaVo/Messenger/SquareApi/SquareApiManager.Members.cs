// State, event backing fields and the members the other partials and the rest of the library call
// on SquareApiManager.
namespace evlaVo.Messenger.SquareApi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Model;
    using evlaVo.Messenger.SquareApi.Util;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;
    using evlaVo.Messenger.Utility.OpenGraph;
    using Presence2;

    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        // The two-letter language code (see LangCode) of English.
        public const string Language_Eng = "en";

        private static volatile ConnectionStage currentState = ConnectionStage.Idle;

        private readonly object logonLock = new object();
        private readonly object logOffLock = new object();
        private volatile bool isDisconnecting;
        private DisconnectCause disconnectCause = DisconnectCause.NETWORK_DISCONNECT;
        private SquarePresenceState lastPresenceState;

        // Times of the log-on steps, for the duration logs.
        private DateTime lastLogonTime;
        private DateTime probeStartTime;
        private DateTime probeEndTime;
        private DateTime _dbCheckEndTime;
        private DateTime _splGetSelfProfileAndKeyEndTime;
        private DateTime _splChatInfoListEndTime;
        private DateTime _splTcpChannelAAuthAndDLMsgEndTime;
        private DateTime _splCompletedTime;

        // Files waiting for FileUploadRun.
        private readonly Queue<FileUploadRequest4> fileUploadQueue = new Queue<FileUploadRequest4>();

        // Set by ForwardUnreadMessageHandler when the last page of an unread sync has arrived.
        internal readonly ManualResetEvent ResetEvent = new ManualResetEvent(false);

        internal static ConnectionStage CurrentState
        {
            get { return currentState; }
            set { currentState = value; }
        }

        // Source of the token that every request and wait of the current log-on observes.
        internal CancellationTokenSource CancellationSource { get; set; } = new CancellationTokenSource();

        // The source of the log-on in progress; IsLogonCancelled asks only while there is one.
        private CancellationTokenSource logonTokenSource
        {
            get { return CancellationSource; }
        }

        // True once the server has unbound this device (cause UNBOUNDED_DEVICE or its own removal).
        public bool IsUnboundedDevice { get; internal set; }

        #region Cancellation token, under the names its readers use

        private CancellationToken CurrentToken
        {
            get
            {
                CancellationTokenSource source = CancellationSource;
                try
                {
                    return source == null ? System.Threading.CancellationToken.None : source.Token;
                }
                catch (ObjectDisposedException)
                {
                    // A source being replaced (LogOn, ProbeState) counts as cancelled.
                    return new CancellationToken(true);
                }
            }
        }

        internal CancellationToken CancellationToken { get { return CurrentToken; } }
        internal CancellationToken Cancel { get { return CurrentToken; } }
        internal CancellationToken CancelSource { get { return CurrentToken; } }
        internal CancellationToken CancelToken { get { return CurrentToken; } }
        internal CancellationToken CancelTaskToken { get { return CurrentToken; } }
        internal CancellationToken GetCancellationToken { get { return CurrentToken; } }
        internal CancellationToken _cancelTokenSrc { get { return CurrentToken; } }

        internal CancellationTokenSource CancellationTokenSource { get { return CancellationSource; } }

        #endregion

        #region Tasks

        // Runs the action on the thread pool. A fault is logged and left on the returned task.
        internal static Task SafeTaskStart(Action action)
        {
            return SafeTaskStart(action, TaskCreationOptions.None);
        }

        internal static Task SafeTaskStart(Action action, TaskCreationOptions options)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                    throw;
                }
            }, System.Threading.CancellationToken.None, options, TaskScheduler.Default);
        }

        internal static Task<T> SafeTaskStart<T>(Func<T> function)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    return function();
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                    throw;
                }
            }, System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        #endregion

        #region Event backing fields

        private static Event.AddContactInitiatedEventHandler addContactInitiatedHandler;
        private static ForwardOnlineMessageReceivedEventHandler forwardOnlineMessageHandler;
        private static ForwardUnreadMessageReceived forwardUnreadMessageHandler;
        private static LogoffDoneEventHandler logoffDoneHandler;
        private static LogoffInitEventhandler logoffInitHandler;
        private static LogonInPrgressEventHandler logonInProgressHandler;
        private static EventHandler refreshedHandler;
        private GetVChatActorListDoneEventHandler actorListDoneAlternateHandler;
        private GetVChatActorListDoneEventHandler actorListDoneHandler;
        private VChatActorRemoveDoneEventHandler actorRemoveDoneHandler;
        private EventHandler<AddKeywordDoneArgs> addKeywordDoneHandler;
        private AddRespPollDoneEventHandler addRespPollDoneHandler;
        private GetVChatAuthDoneEventHandler authDoneHandler;
        private VChatCallDoneEventHandler callDoneHandler;
        private VChatCallListDoneEventHandler callListDoneHandler;
        private ChangeImToConferenceSessionEventHandler changeImToConferenceHandler;
        private VChatChangeRequestedEventHandler changeRequestedHandler;
        private ClosePollListByOpeningEventHandler closePollListByOpeningHandler;
        private Event.ContactAddBlockedEventHandler contactAddBlockedHandler;
        private Event.ContactAddedEventHandler contactAddedHandler;
        private Event.ContactCopiedEventHandler contactCopiedHandler;
        private Event.ContactMovedEventHandler contactMovedHandler;
        private Event.ContactRemovedEventHandler contactRemovedHandler;
        private CreatePollDoneEventHandler createPollDoneHandler;
        private CreatePollMaximumCountFail createPollMaximumCountFailHandler;
        private CreateVChatChannelDoneEventHandler createVChatChannelDoneHandler;
        private CreateVChatChannelFailedEventHandler createVChatChannelFailedHandler;
        private CreateVChatV2ChannelDoneEventHandler createVChatV2ChannelDoneHandler;
        private CreateVChatV2ChannelFailedEventHandler createVChatV2ChannelFailedHandler;
        private CreateWCEventHandler createWcHandler;
        private DeleteEmoticonDoneEventHandler deleteEmoticonDoneHandler;
        private Event.DeleteImportantMessageByChatroomIdEventHandler deleteImportantMessageByChatroomIdHandler;
        private DeletePollDoneEventHandler deletePollDoneHandler;
        private DisconnectedEventHandler disconnectedHandler;
        private EmoticonFileDownloadDoneEventHandler emoticonFileDownloadDoneHandler;
        private EmoticonPreviewImageDownloadDoneEventHandler emoticonPreviewImageDownloadDoneHandler;
        private VChatEndFailedEventHandler endFailedHandler;
        private EndPollDoneEventHandler endPollDoneHandler;
        private VChatEnterMirrorDeviceEventHandler enterMirrorDeviceHandler;
        private FileCopyFailedEventHandler fileCopyFailedHandler;
        private FileUploadFailEventHandler fileUploadFailHandler;
        private FileUploadStartEventHandler fileUploadStartHandler;
        private FileUploadSucceedEventHandler fileUploadSucceedHandler;
        private ForwardThumbnailDnldDoneEventHandler forwardThumbnailDnldDoneHandler;
        private GetBotCommandListEventHandler getBotCommandListHandler;
        private GetConfigurationSettingEventHandler getConfigurationSettingHandler;
        private GetEmoticonListDoneEventHandler getEmoticonListDoneHandler;
        private GetProfileFailedEventHandler getProfileFailedHandler;
        private GetScheduleListDoneEventHandler getScheduleListDoneHandler;
        private GetVcConnectListDoneEventHandler getVcConnectListDoneHandler;
        private GetVChatReserveStatusDoneEventHandler getVChatReserveStatusDoneHandler;
        private GetVChatReserveStatusListDoneEventHandler getVChatReserveStatusListDoneHandler;
        private GetVChatVcFavoriteListDoneEventHandler getVChatVcFavoriteListDoneHandler;
        private Event.ImportantMessageNotiEventHandler importantMessageNotiHandler;
        private Event.ImportantMessagePushEventHandler importantMessagePushHandler;
        private Event.ImportantMsgRequestErrorEventHandler importantMsgRequestErrorHandler;
        private IncomingImSessionEventHandler incomingImSessionHandler;
        private InviteAfterSettingPreviousMessageEventHandler inviteAfterSettingPreviousMessageHandler;
        private VChatInviteDoneEventHandler inviteDoneHandler;
        private JoinVChatActorDoneEventHandler joinVChatActorDoneHandler;
        private JoinVChatActorFailedEventHandler joinVChatActorFailedHandler;
        private EventHandler<ModifyKeywordDoneArgs> modifyKeywordDoneHandler;
        private OptionsModifiedEventHandler optionsModifiedHandler;
        private ParticipantsProfileUpdatedEventHandler participantsProfileUpdatedHandler;
        private PollFailedEventHandler pollFailedHandler;
        private ProfileByNameUpdatedEventHandler profileByNameUpdatedHandler;
        private ReadPollDoneEventHandler readPollDoneHandler;
        private ReadPollListDoneEventHandler readPollListDoneHandler;
        private EventHandler<ReceivedReactionInfoDoneArgs> receivedReactionInfoDoneHandler;
        private VChatRejectRequestedEventHandler rejectRequestedHandler;
        private EventHandler<RemoveKeywordDoneArgs> removeKeywordDoneHandler;
        private RequestACEventHandler requestAcHandler;
        private RespondentPollDoneEventHandler respondentPollDoneHandler;
        private ResponsePollDoneEventHandler responsePollDoneHandler;
        private Event.GetSlackServicePolicyDoneEventHandler slackServicePolicyDoneHandler;
        private StartFileForwardbyContactEventHandler startFileForwardbyContactHandler;
        private StartFileForwardbyConversationEventHandler startFileForwardbyConversationHandler;
        private StartImSessionInitiatedEventHandler startImSessionInitiatedHandler;
        private VChatTimeoutRequestedEventHandler timeoutRequestedHandler;
        private VChatAcCreateJoinDoneEventHandler vChatAcCreateJoinDoneHandler;
        private VChatAcCreateJoinDoneEventHandler vChatAcCreateJoinDoneSecondaryHandler;
        private VChatCancelRequestedEventHandler vChatCancelRequestedHandler;
        private VChatEndRequestedEventHandler vChatEndRequestedHandler;
        private VChatReserveCancelDoneEventHandler vChatReserveCancelDoneHandler;
        private VChatReserveDoneEventHandler vChatReserveDoneHandler;
        private VChatReserveFailedEventHandler vChatReserveFailedHandler;
        private VChatReserveUpdateDoneEventHandler vChatReserveUpdateDoneHandler;
        private VChatReserveUpdateFailedEventHandler vChatReserveUpdateFailedHandler;
        private VChatStartRequestedEventHandler vChatStartRequestedHandler;
        private VChatSTTStatusChangeDoneEventHandler vChatSttStatusChangeDoneHandler;
        private VChatVcSearchDoneEventHandler vChatVcSearchDoneHandler;
        private VIVChatVcLayoutListEventHandler vcLayoutListDoneHandler;
        private GetVChatVcTreeDoneEventHandler vcTreeDoneHandler;
        private GetVChatV2ActorListFailedEventHandler wn;

        #endregion

        #region Private events behind the public ones

        private static event LogonInitEventHandler LogonInit;
        private static event LogonDoneEventHandler LogonDone2;
        private static event GroupAddedEventHandler GroupAdded2;
        private static event GroupRemovedEventHandler GroupRemoved2;
        private static event GroupPropertyUpdatedEventHandler GroupPropertyUpdated2;
        private event ProbeStateDoneEventHandler ProbeStateDone2;
        private event ProbeStateSuccessEventHandler ProbeStateSuccess2;
        private event ChatroomEventHandler ChatroomAdded2;
        private event ChatroomEventHandler ChatroomRemoved2;
        private event ChatroomEventHandler AddFavoriteChatroom2;
        private event ChatroomEventHandler DelFavoriteChatroom2;
        private event ContactAddedToGroupEventHandler ContactAddedToGroup2;
        private event ContactRemovedFromGroupEventHandler ContactRemovedFromGroup;
        private event IncomingConferenceInviteEventHandler IncomingConferenceInvite2;
        private event InvitedToConfereneEventHandler InvitedToConference2;
        private event UnreadCountBadgeUpdateEventHandler UnreadCountBadgeUpdate2;
        private event ReconnectDoneEventHandler _reconnectDone;
        private event TcpChannelIdleEventHandler TcpChannelIdle2;
        private event StartOpenChatDoneEventHandler StartOpenChatDone2;
        private event StartConferenceDoneEventHandler StartConferenceDone2;
        private event StartMonologueDoneEventHandler StartMonologueDone2;
        private event EventHandler _showUnreadMessageCountOnBalloon;
        private event ContactGetChatbotListEventHandler ContactGetChatbotList;
        private event BrityContactListEventHandler ContactListUpdated;
        private event ZoomJoinMeetingEventHandler ZoomJoinMeeting2;
        private event GetPADrawerMenuEventHandler GetPADrawerMenu2;
        private event EventHandler<AddVipUserDoneArgs> AddVipUserDone2;
        private event EventHandler<RemoveVipUserDoneArgs> RemoveVipUserDone2;
        private event EventHandler Connected;
        private event EventHandler Reconnected;
        private event EventHandler Paused;
        private event EventHandler Synced;
        private event EventHandler Resumed;
        private event EventHandler Refreshed2;

        // OnGetConfigurationSetting raises through getConfigurationSettingHandler.
        private event GetConfigurationSettingEventHandler GetConfigurationSetting2
        {
            add { getConfigurationSettingHandler += value; }
            remove { getConfigurationSettingHandler -= value; }
        }

        #endregion

        #region Raise

        private static void OnLogonInit(bool success)
        {
            DelegateExpansion.CrossInvoke(LogonInit, new object(), new LogonEventHandlerArgs(success), false);
        }

        private static void OnLogonDone(bool success, AuthResultCode authResult, string authResultMessage)
        {
            AppLog.Info("LogonDone - {0}, {1}", success, authResult);
            DelegateExpansion.CrossInvoke(LogonDone2, new object(), new LogonEventHandlerArgs(success, authResult, authResultMessage), false);
        }

        internal static void RaiseGroupAdded(Group group, string name, bool success)
        {
            DelegateExpansion.CrossInvoke(GroupAdded2, new object(), new GroupEventHandlerArgs(group, name, success), false);
        }

        internal static void RaiseGroupRemoved(Group group, string name, bool success)
        {
            DelegateExpansion.CrossInvoke(GroupRemoved2, new object(), new GroupEventHandlerArgs(group, name, success), false);
        }

        // Fills the args the way Group.FireGroupPropertyUpdated does for the group's own event.
        internal static void RaiseGroupPropertyUpdated(Group group, GroupPropertyUpdatedField updatedField, string value, bool success)
        {
            GroupEventHandlerArgs args = new GroupEventHandlerArgs(group, group == null ? null : group.Name, success);
            args.UpdateField = updatedField;
            switch (updatedField)
            {
                case GroupPropertyUpdatedField.ContactAdded:
                    args.AddedContact = value;
                    break;
                case GroupPropertyUpdatedField.ContactRemoved:
                    args.RemovedContact = value;
                    break;
                case GroupPropertyUpdatedField.OrderChanged:
                    long order;
                    args.Order = long.TryParse(value, out order) ? order : 0L;
                    break;
                case GroupPropertyUpdatedField.NameChanged:
                    args.NewName = value;
                    break;
                case GroupPropertyUpdatedField.ExtensionChanged:
                    args.Extension = value;
                    break;
                case GroupPropertyUpdatedField.ExternalUriChanged:
                    args.ExternalUri = value;
                    break;
            }
            DelegateExpansion.CrossInvoke(GroupPropertyUpdated2, new object(), args, false);
        }

        private void FireProbeStateSuccessEvent()
        {
            DelegateExpansion.CrossInvoke(ProbeStateSuccess2, this, EventArgs.Empty, false);
        }

        private void OnProbeStateDone(bool success, AuthResultCode authResult, string authResultMessage)
        {
            DelegateExpansion.CrossInvoke(ProbeStateDone2, this, new ProbeStateDoneEventHandlerArgs(success, authResult, authResultMessage), false);
        }

        internal void RaiseTcpChannelIdle()
        {
            DelegateExpansion.CrossInvoke(TcpChannelIdle2, this, EventArgs.Empty, false);
        }

        private void RaiseReconnectDone(bool success)
        {
            DelegateExpansion.CrossInvoke(_reconnectDone, this, new ReconnectDoneEventArgs(success), false);
        }

        internal void RaiseZoomJoinMeeting(string ownerIndexNumber, string joinUrl)
        {
            DelegateExpansion.CrossInvoke(ZoomJoinMeeting2, this, new ZoomJoinMeetingEventHandlerArgs(ownerIndexNumber, joinUrl), false);
        }

        internal void RaiseGetPADrawerMenu(SiGetPADrawerMenuResponseEntry drawerMenu)
        {
            DelegateExpansion.CrossInvoke(GetPADrawerMenu2, this, new GetPADrawerMenuEventHandlerArgs(drawerMenu), false);
        }

        internal void RaiseAddVipUserDone(IEnumerable<SettingValueEntry> vipUsers)
        {
            DelegateExpansion.CrossInvoke(AddVipUserDone2, this, new AddVipUserDoneArgs(vipUsers), false);
        }

        internal void RaiseRemoveVipUserDone(IEnumerable<string> userNames)
        {
            DelegateExpansion.CrossInvoke(RemoveVipUserDone2, this, new RemoveVipUserDoneArgs(userNames), false);
        }

        internal void RaiseSessionChangedEvent_SetFavorite(Session session)
        {
            DelegateExpansion.CrossInvoke(AddFavoriteChatroom2, this, new ChatroomEventHandlerArgs(session), false);
        }

        internal void RaiseSessionChangedEvent_RemoveFavorite(Session session)
        {
            DelegateExpansion.CrossInvoke(DelFavoriteChatroom2, this, new ChatroomEventHandlerArgs(session), false);
        }

        // A room entered the room store.
        internal void JoinedAndInsertChatroomMessage(Session session)
        {
            DelegateExpansion.CrossInvoke(ChatroomAdded2, this, new ChatroomEventHandlerArgs(session), false);
        }

        // A room left the room store.
        internal void LeftAndInsertChatroomMessage(Session session)
        {
            DelegateExpansion.CrossInvoke(ChatroomRemoved2, this, new ChatroomEventHandlerArgs(session), false);
        }

        internal void OnContactGetChatbotList(List<long> chatbotUserIds, long adminProfileId)
        {
            DelegateExpansion.CrossInvoke(ContactGetChatbotList, this, new ContactGetChatbotListEventHandlerArgs(chatbotUserIds, adminProfileId), false);
        }

        internal void OnIncomingConferenceInvite(Session conference, IParticipant inviter)
        {
            DelegateExpansion.CrossInvoke(IncomingConferenceInvite2, this, new IncomingConferenceInviteEventHandlerArgs(conference, inviter), false);
        }

        internal void OnStartConferenceDone(Session session, bool success, TcpResultCode resultCode, List<long> invalidReceivers)
        {
            DelegateExpansion.CrossInvoke(StartConferenceDone2, this, new ConferenceEventArgs(session, success, (int)resultCode, invalidReceivers), false);
        }

        internal void OnStartMonologueDone(Session session, bool success, TcpResultCode resultCode)
        {
            DelegateExpansion.CrossInvoke(StartMonologueDone2, this, new MonologueEventArgs(session, success, (int)resultCode), false);
        }

        // The contact joined the group: it records the group on its side too, then the group
        // membership event is raised.
        internal void DoRelationManagementForGroupContac(Group group, Contact contact, ContactModifiedField field)
        {
            contact.AddGroup(group);
            OnContactGroupUpdated(group, contact, field);
        }

        internal void OnContactGroupUpdated(Group group, Contact contact, ContactModifiedField field)
        {
            ContactGroupUpdatedEventHandlerArgs args = new ContactGroupUpdatedEventHandlerArgs(group, contact, field);
            if (field == ContactModifiedField.RemovedFromGroup)
            {
                DelegateExpansion.CrossInvoke(ContactRemovedFromGroup, this, args, false);
            }
            else
            {
                DelegateExpansion.CrossInvoke(ContactAddedToGroup2, this, args, false);
            }
        }

        #endregion

        #region Log-on and log-off

        // After a successful log-on the group and contact list is synced; a newly registered device
        // (whose stores were cleared) rebuilds it completely.
        private void OnLogonTaskCompleted(Task<bool> task)
        {
            if (task.Status != TaskStatus.RanToCompletion || !task.Result)
            {
                return;
            }
            GroupAndContactListState state = new GroupAndContactListState { Manager = this, ForceLogin = ChatMessageStore.NeedMessageSync };
            SafeTaskStart(state.RunLogin);
        }

        private void ResetLogonManagerRetryCount()
        {
            LogonManager.ResetRetryCount();
        }

        private void DoLogoff(bool needDeregistration)
        {
            new LogoffContext { Manager = this, DeregisterOnLogoff = needDeregistration }.Logoff();
        }

        // Drops the contacts and groups held in memory; the database keeps them.
        private static void DisposeContactsObject()
        {
            GroupAndContactStore.Clear();
        }

        // The channel was idle for the echo interval: ServerEchoHandler sends a ServerEcho. Only when
        // it finds the connection gone (no reply since its last echo and the socket no longer
        // Established: it marks the network down and sends nothing) does LogonManager reconnect it,
        // away from the echo loop that called here (the disconnect waits for it).
        internal void DoRetryAfterEchoMessageCheck()
        {
            if (!new ServerEchoHandler().TrySend(false) && CurrentState == ConnectionStage.Connected)
            {
                SafeTaskStart(LogonManager.Reconnect);
            }
        }

        // Fetches the important messages of every room into ImportantMessageStore, after the channel
        // is up.
        internal void PostImportantMessage()
        {
            new ImportantMessageListHandler().ExecuteWithRetry();
        }

        // The push channel is no longer wanted: the subscribed subjects are dropped.
        internal void UnsubscribePushServer()
        {
            ServerInfoStore._subscribeSubjects.Clear();
            AppLog.Info("UnsubscribePushServer");
        }

        // Unbinds the devices through RemoveDeviceRequest; null or empty means this device.
        public bool DeregisterDevice(List<long> deviceIds)
        {
            return new RemoveDeviceRequest(deviceIds).ExecuteWithRetry();
        }

        public void Dispose()
        {
            StopPreviousLogonTask();
            SqliteDatabase.SqliteRunner.Release();
        }

        #endregion

        #region Contacts and groups

        public bool AddToFavorite(List<long> userIds)
        {
            return new AddFavoriteRequest(userIds).ExecuteWithRetry();
        }

        public bool DeleteFromFavorite(List<long> userIds)
        {
            return new DeleteFavoriteRequest(userIds).ExecuteWithRetry();
        }

        // An empty list has nothing to delete and succeeds without a request.
        public bool DeleteContact(List<long> userIds)
        {
            if (userIds == null || userIds.Count == 0)
            {
                return true;
            }
            return new DeleteContactRequest(userIds).ExecuteWithRetry();
        }

        public bool DeleteContactFromGroup(List<long> userIds, long groupId)
        {
            return new DeleteContactRequest(userIds, groupId).ExecuteWithRetry();
        }

        // Copies (isCopy) or adds the contacts into the target group; source 0 means no group.
        public bool CopyContact(long fromGroupID, long toGroupID, IEnumerable<long> userIDs, bool isCopy)
        {
            return new MoveContactCallback(fromGroupID, toGroupID, userIDs, isCopy).ExecuteWithRetry();
        }

        public bool DeleteGroup(List<long> groupIds)
        {
            return new GroupDeleteOperation(groupIds).ExecuteWithRetry();
        }

        #endregion

        #region Rooms and messages

        public IEnumerable<ISession> GetAllSession()
        {
            return ChatroomStore.GetAllSession();
        }

        // Rebuilds the room's last-message preview when that message was deleted, recalled or is
        // no longer stored.
        public void CheckInvalidLastMsg(ISession session)
        {
            Session room = session as Session;
            if (room != null && room.LastMsgId != 0 && IsDeletedOrRecalledMessage(room.LastMsgId))
            {
                room.SetLastMessage();
            }
        }

        public void ReadAck(long chatroomId, long msgId)
        {
            new ReadAckTask(chatroomId, msgId).TrySend(false);
        }

        public void RecallMessage(long chatroomId, long msgId, bool isReserved)
        {
            new RecallMessageTask(chatroomId, msgId, isReserved).TrySend(false);
        }

        public void RemoveMember(long chatroomId, IEnumerable<long> userIds)
        {
            new RemoveMembersTask(chatroomId, userIds.ToList()).TrySend(false);
        }

        public void ChangeAlramOn(long chatroomId, bool isUseAlram)
        {
            new ChatroomAlarmHandler(chatroomId, isUseAlram).TrySend(false);
        }

        public void SubscribeTypingStatus(long chatroomId)
        {
            new SubscribeTypingStatusHandler(chatroomId).TrySend(false);
        }

        public void UnsubscribeTypingStatus(long chatroomId)
        {
            new UnsubscribeTypingStatusHandler(chatroomId).TrySend(false);
        }

        // Deletes the room's stored messages sent within [fromTimestamp, toTimestamp].
        public void DeleteMessage(long chatroomId, long fromTimestamp, long toTimestamp)
        {
            IEnumerable<long> sent = ChatMessageStore.SentMessageStorage.Values
                .Where(m => m.ChatroomId == chatroomId && m.SentTime >= fromTimestamp && m.SentTime <= toTimestamp)
                .Select(m => m.MessageId);
            IEnumerable<long> received = ChatMessageStore.ReceivedMessageStorage.Values
                .Where(m => m.ChatroomId == chatroomId && m.SentTime >= fromTimestamp && m.SentTime <= toTimestamp)
                .Select(m => m.MessageId);
            foreach (long messageId in sent.Concat(received).ToList())
            {
                ChatMessageStore.DeleteMessage(messageId);
            }
        }

        internal IEnumerable<Message> GetAllImportantMessage()
        {
            return ImportantMessageStore.GetAllImportantMessage();
        }

        internal Message GetImportantMessageById(long msgId)
        {
            return ImportantMessageStore.GetImportantMessageById(msgId);
        }

        // The chat server's clock in milliseconds; the local clock when the server does not answer.
        internal long GetMsgServerCurrentTime()
        {
            CurrentTimeHandler request = new CurrentTimeHandler();
            // TrySend reports true even when there is no channel to send on.
            if (ServerConnection.SecureStream != null
                && request.TrySend(false)
                && request.ResponseReady.WaitOne(TimeSpan.FromSeconds(10))
                && request.ResultCode == TcpResultCode.SUCCESS
                && request.Reply.Message != null
                && request.Reply.Message.HasCurrentTime)
            {
                return request.Reply.Message.CurrentTime;
            }
            return DateTime.Now.GetTimestampInMiliSecond();
        }

        // A client-made id for a room being started, unique per call.
        private static string CreateChannelId(string purpose)
        {
            return string.Format("{0}-{1}-{2}", RegistrationInfoStore.SelfUserID, purpose.Replace(" ", string.Empty), UniqueId.Value);
        }

        #endregion

        #region Presence and Zoom

        // Sends the presence and the note of PresenceInfoStore's model.
        private void SyncSelfPresence()
        {
            SyncPresenceInfo(normalToSquarePresence(PresenceInfoStore.Instance.MyPresenceModel));
        }

        // Sends the state (unless it is unknown) and then the note of the user's own presence.
        private void SyncPresenceInfo(SquarePresenceState state)
        {
            if (state != SquarePresenceState.Unknown)
            {
                SetMyPresenceStatus(state);
            }
            ModifyStatusMessage(PresenceInfoStore.Instance.MyPresenceModel.Note ?? string.Empty);
        }

        private static SquarePresenceState normalToSquarePresence(PresenceModel model)
        {
            switch (model.State)
            {
                case PresenceState.Online:
                    return SquarePresenceState.Available;
                case PresenceState.Away:
                    return SquarePresenceState.ManualAway;
                case PresenceState.DoNotDisturb:
                    return SquarePresenceState.DoNotDisturb;
                case PresenceState.AutoAway:
                    return SquarePresenceState.AutoAway;
                case PresenceState.Leave:
                    return SquarePresenceState.Leave;
                default:
                    return SquarePresenceState.Unknown;
            }
        }

        internal bool CreateZoomMeeting(string ownerIndexNumber, string accessToken)
        {
            return new ZoomMeetingJob(ownerIndexNumber, accessToken).ExecuteWithRetry();
        }

        #endregion

        #region Downloads the sessions start

        internal static class DownloadFileStore
        {
            internal static void DownloadFile(long chatroomID, long msgID, string url, string fileName, string downloadPath, bool isThumbnail, FileDownloader fileDownloader)
            {
                Session session = ChatroomStore.FindSession(chatroomID);
                if (session == null)
                {
                    fileDownloader.State = DownloadState.WebException;
                    return;
                }
                session.DownloadFile(chatroomID, url, downloadPath, fileDownloader, msgID, fileName, isThumbnail);
            }
        }

        internal static class ImageDownloadStore
        {
            internal static void DownloadImage(long chatroomID, long msgID, OpenGraph og, OgFileDownloader ogFileDownloader)
            {
                Session session = ChatroomStore.FindSession(chatroomID);
                if (session == null)
                {
                    ogFileDownloader.State = DownloadState.WebException;
                    ogFileDownloader.OnProgresChanged();
                    return;
                }
                session.DownloadOpenGraphImage(ogFileDownloader, chatroomID, msgID, og);
            }
        }

        #endregion

        private sealed partial class GroupAndContactListState
        {
            public SquareApiManager Manager;
            public bool ForceLogin;
            public bool LoggedIn;
        }

        private sealed partial class LogonContext
        {
            private Task pendingLogonTask;
        }
    }

    // Lets the partials that call SafeTaskStart through "this" reach the static one.
    internal static class SquareApiManagerTasks
    {
        internal static Task SafeTaskStart(this SquareApiManager manager, Action action)
        {
            return SquareApiManager.SafeTaskStart(action);
        }
    }
}
