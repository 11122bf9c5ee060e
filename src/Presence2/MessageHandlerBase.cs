/*
 * Turns chat entries received over TCP into local chatroom state and sends this request's reply.
 * HandleInboxMessage is the entry point: it saves the entry, may find or create the chatroom
 * session, then dispatches on MsgType to a per-type handler. Several of those handlers are virtual
 * so subclasses can override them. The session is passed by ref so that a handler that looks up or
 * creates the room hands the result back to the caller. Media handling polls download state with
 * short sleeps and retries, and a path check keeps emoticon files under the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.TcpMessage;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Helper.StringRegex;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Picture;
using Google.ProtocolBuffers;
using System.IO;
using evlaVo.Messenger.Utility.Emoticon;
using System.Threading.Tasks;
using Session = evlaVo.Messenger.SquareApi.Entity.Session;
using Gpb = evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using NotificationType = evlaVo.Messenger.SquareApi.HttpResponseEntry.NotificationChatMessageEntry.NotificationType;

namespace Presence2
{
  /// <summary>
  /// The request and reply types come from QueuedRequest; Reply is what TrySend writes, and the
  /// base Id is logged as the chatroom in HandleInboxMessage.
  /// </summary>
  internal abstract class MessageHandlerBase<TRequest, TReply> : QueuedRequest<TRequest, TReply>
    where TRequest : IRequest
    where TReply : IReply
  {
    /// <summary>
    /// Passes id straight to QueuedRequest; nothing else is set up here.
    /// </summary>
    internal MessageHandlerBase(long id) : base(id)
    {
    }

    /// <summary>
    /// 파일/이모티콘/미디어 다운로드용 + 기타 lock용 object
    /// </summary>
    static internal object SyncRoot = new object();

    /// <summary>
    /// Writes Reply only when the manager's token is not cancelled and a secure stream exists, but
    /// OnSent runs and true is returned in every case, so the queue treats the request as sent even
    /// when nothing was written.
    /// </summary>
    public override bool TrySend(bool highPriority)
    {
      // The stream is read once into a local, so the null check and the Write act on the same
      // instance even if ServerConnection.SecureStream is replaced meanwhile.
      var clientStream = ServerConnection.SecureStream;
      if (!SingletonLazy<SquareApiManager>.Instance.CancellationToken.IsCancellationRequested)
      {
        if (clientStream != null)
        {
          this.Reply.Write(clientStream, highPriority);
        }
      }
      this.OnSent();

      return true;
    }

    /// <summary>
    /// TCP에서 받은 채팅에 대한 기본 절차. 
    /// 1)수신기록저장, 2)대화방 존재확인 저장 ,3) MsgType별 Process
    /// 순으로 수행되며, ReadAck는 Session이 null이라도 넘길 수 있도록 default argument로 SentTime 값도 받게 되어있다
    /// </summary>
    /// <param name="selfiDid"></param>
    /// <param name="inboxEntry"></param>
    /// <param name="fromReadAckProcessSentTime"></param>
    protected void HandleInboxMessage(long selfiDid, Gpb.InboxEntry inboxEntry, long fromReadAckProcessSentTime = 0)
    {
      // Saving happens before any session lookup, so the entry is stored even for types whose
      // handler later returns early, such as READ_ACK or RECALL with no session.
      ChatMessageStore.SaveReceivedMessage(selfiDid, inboxEntry, null);

      bool isCreateTempChatRoom = true;
      // Only NOTI can turn off room creation here, and it only checks the first parsed entry: a
      // NOTI whose first entry is CUSTOM_MESSAGE leaves isCreateTempChatRoom false.
      if (inboxEntry.MsgType == MsgType.NOTI)
      {
        var notificationChatMessageEntry = string.IsNullOrEmpty(inboxEntry.ChatMsg) ? null : JSONString.ParseNotiMessage(inboxEntry.ChatMsg).FirstOrDefault();

        // Empty text or an empty parse result gives a null entry, which also skips room creation
        // here and leaves the decision to HandleNotification.
        if (notificationChatMessageEntry == null || notificationChatMessageEntry.Type == NotificationType.CUSTOM_MESSAGE)
        {
          isCreateTempChatRoom = false;
        }
      }

      //DB에 해당 세션ID가 없으면 세션(대화방) 생성한다.
      Session session = null;
      // When this is false, session stays null. READ_ACK, RECALL and VCHAT then return early,
      // while HandleNotification does its own lookup when the text is not empty. So for
      // CUSTOM_MESSAGE, creation is only deferred, not skipped.
      if (isCreateTempChatRoom)
      {
        this.FindOrCreateSession(ref session, inboxEntry);
      }

      AppLog.Debug("Chatroom:{0} Receiver:{1} EventID:{2} MsgType:{3} Msg:{4}", this.Id, selfiDid, inboxEntry.MsgId, inboxEntry.MsgType.ToString(), ChatMessageFormatter.Format(inboxEntry.ChatMsg));

      //메시지 처리.
      switch (inboxEntry.MsgType)
      {
        // TEXT, RTF, APP and WELCOME all share HandleTextMessage. ADAPTIVE_CARD and
        // UPDATED_ADAPTIVE_CARD go to HandleOtherMessage, which is empty unless overridden. Any
        // other type is only saved and logged.
        case MsgType.TEXT: this.HandleTextMessage(ref session, inboxEntry); break;
        case MsgType.RTF: this.HandleTextMessage(ref session, inboxEntry); break;
        case MsgType.MEDIA: this.HandleMediaMessage(ref session, inboxEntry); break;
        case MsgType.NCUSTOM: this.HandleNCustomMessage(ref session, inboxEntry); break;
        case MsgType.RECALL: this.HandleRecall(session, inboxEntry); break;
        case MsgType.NOTI: this.HandleNotification(ref session, inboxEntry); break;
        case MsgType.VCHAT: this.HandleVChatNotification(session, inboxEntry); break;
        case MsgType.READ_ACK: this.HandleReadAck(session, inboxEntry, fromReadAckProcessSentTime); break;
        case MsgType.APP: this.HandleTextMessage(ref session, inboxEntry); break;
        case MsgType.WELCOME: this.HandleTextMessage(ref session, inboxEntry); break;
        case MsgType.ADAPTIVE_CARD:
        case MsgType.UPDATED_ADAPTIVE_CARD:
          this.HandleOtherMessage(ref session, inboxEntry);
          break;
        default: break;
      }
    }

    /// <summary>
    /// Returns true only when no stored session matched and a new one was built. The caller's
    /// session is always overwritten with the store result, even if it was already set.
    /// </summary>
    protected bool FindOrCreateSession(ref Session session, Gpb.InboxEntry inboxEntry)
    {
      bool isCreateTempChatRoom = false;
      // The lookup key is ChatroomId together with ChatType and Sender, so the same room id with a
      // different type or sender can miss and lead to a new session.
      session = ChatroomStore.FindSession(inboxEntry.ChatroomId, inboxEntry.ChatType, inboxEntry.Sender);

      if (session == null)
      {
        isCreateTempChatRoom = true;

        // A newly created room starts with only these two members: the sender and the receiver of
        // the entry.
        IEnumerable<long> memberList = new List<long>() { inboxEntry.Sender, inboxEntry.Receiver };

        session = Session.Create(inboxEntry.ChatType, inboxEntry.ChatroomId, memberList, inboxEntry.Sender, "", "", true);

        // AllowChat(true) is applied to the new room only while the connection is in the Connected
        // stage; in other stages the room is created without it and only a log line differs.
        if (SquareApiManager.CurrentState == ConnectionStage.Connected)
        {
          AppLog.Info("CheckChatRoomExistAndCreate -> Chatroom:{0} CurrentPhase:{1}", inboxEntry.ChatroomId, SquareApiManager.CurrentState);
          session.AllowChat(true);
        }
        else
        {
          AppLog.Info("CheckChatRoomExistAndCreate -> Chatroom:{0} PHASE{1}", inboxEntry.ChatroomId, SquareApiManager.CurrentState);
        }

      }
      return isCreateTempChatRoom;
    }

    /// <summary>
    /// Noti 메세지의 경우 Self A에서 Send를 하였을때 B Device에 Receive 되는 것 이외에
    ///  Noti를 보낸 B Device에 자신을 대상으로 MsgTpye.Noti 메세지를 보내준다.
    /// 이때 sender와 receiver는 자신의 계정이 되며 결국 제대로 된 처리가 되지 않고 그냥 Hold가 되기 때문에
    /// HandleNotification을 직접 만들어 주었다.
    /// </summary>
    /// <param name="inboxEntry"></param>
    protected void HandleNotification(ref Session session, Gpb.InboxEntry inboxEntry)
    {
      // Empty text returns before any lookup, so an empty NOTI creates no room at all, because
      // HandleInboxMessage also skipped creation when its parsed entry was null.
      if (string.IsNullOrEmpty(inboxEntry.ChatMsg))
      {
        AppLog.Debug("ProcessOnNotiMessage -> NotiEntry.ParseNotiMessage - Parsing Error - EventID: {0}", inboxEntry.ToString());
        return;
      }

      // Session is null here when HandleInboxMessage skipped creation. For example, a non-empty
      // CUSTOM_MESSAGE notification reaches this point and gets its room created now.
      if (session == null)
      {
        this.FindOrCreateSession(ref session, inboxEntry);
      }

      // Every parsed entry is handed on, not just the first one that HandleInboxMessage looked at.
      var notificationChatMessageEntryList = JSONString.ParseNotiMessage(inboxEntry.ChatMsg);

      ChatroomNotificationHandler.ProcessChatroomNotifications(session, notificationChatMessageEntryList, inboxEntry);
    }

    /// <summary>
    /// Only the first parsed entry's Type drives the switch. Without a session the method returns
    /// before any V채팅 event is raised.
    /// </summary>
    protected virtual void HandleVChatNotification(Session session, Gpb.InboxEntry inboxEntry)
    {
      List<NotificationChatMessageEntry> notificationChatMessageEntryList = JSONString.ParseNotiMessage(inboxEntry.ChatMsg);
      var notificationChatMessageEntry = notificationChatMessageEntryList.FirstOrDefault();

      if (session == null)
      {
        AppLog.Debug("ProcessOnNotiMessage -> NotiEntry.ParseNotiMessage -Parsing Error - EventID: {0}", inboxEntry.ToString());
        return;
      }

      AppLog.VChatInfo("ProcessOnVChatMessage -> NotificationType Root - Type: {0}", notificationChatMessageEntry.Type);

      switch (notificationChatMessageEntry.Type)
      {
        case NotificationType.VCHATSTART:
        case NotificationType.VCHATINVITE:
          {
            // Reserved is true only when IsReservedVchat equals Constant.BOOL_TRUE's text. Instant
            // is checked only inside that branch. For example, reserved "false" with instant true
            // gives false and false, while reserved true with instant true gives true and true.
            bool isReservedVChat = false;
            bool isInstantUpgradeVChat = false; //v8.6 Instant Vchat 추가 코드 
            if (!string.IsNullOrEmpty(notificationChatMessageEntry.IsReservedVchat))
            {
              if (notificationChatMessageEntry.IsReservedVchat.Equals(Constant.BOOL_TRUE.ToString()))
              {
                isReservedVChat = true;
                //v8.6 Instant Vchat 추가 코드
                if (!string.IsNullOrEmpty(notificationChatMessageEntry.IsInstantStartVchat))
                {
                  if (notificationChatMessageEntry.IsInstantStartVchat.Equals(Constant.BOOL_TRUE.ToString()))
                  {
                    isInstantUpgradeVChat = true;
                  }
                }

              }
            }

            // 참여했는지 체크(나의 V채팅 참여 여부).
            var isAttendVChat = SingletonLazy<SquareApiManager>.Instance.IsJoinChannel(inboxEntry.ChatroomId, notificationChatMessageEntry.Data2);

            // Because instant can be true only when reserved is true, this value always equals
            // isReservedVChat.
            var isNotRingingVchat = (isReservedVChat ? true : isInstantUpgradeVChat);
            if (session != null)
            {
              session.OnVChatStart(notificationChatMessageEntry.UserId, notificationChatMessageEntry.Data2, inboxEntry.SentTime, isReservedVChat, isInstantUpgradeVChat);
              // The session is marked Attending when this device has already joined the channel,
              // or when the V채팅 is reserved; otherwise it is NotAttending.
              session.VChatJoinStatus = isAttendVChat || isNotRingingVchat ? VChatJoinStatus.Attending : VChatJoinStatus.NotAttending;
            }

            // A start request is raised only when not already joined, and only if another user
            // started the call or it is reserved. This account's own unreserved start raises
            // nothing.
            if (!isAttendVChat)
            {
              if (notificationChatMessageEntry.UserId != SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID || isReservedVChat)
              {
                SingletonLazy<SquareApiManager>.Instance.RaiseVChatStartRequested(notificationChatMessageEntry.UserId, inboxEntry.ChatroomId, notificationChatMessageEntry.Data2, isReservedVChat, isInstantUpgradeVChat);
              }
            }
          }
          break;
        // Enter affects only the mirrored-device state and the participant refresh; the common
        // tail below still updates the last message.
        case NotificationType.VCHATENTER:
          // 내 기기 미러드 상태 변경
          if (session != null)
          {
            session.OnVChatEnterMirrorDevice();
          }

          // 서버에 전송된 v채팅 참여 유저에 대한 정보 갱신.
          SingletonLazy<SquareApiManager>.Instance.RaiseEnterMirrorDevice(inboxEntry.ChatroomId);
          break;
        case NotificationType.VCHATEND:
          if (session != null)
          {
            session.OnVChatEnd(inboxEntry.SentTime);
          }

          SingletonLazy<SquareApiManager>.Instance.RaiseVChatEndRequested(inboxEntry.ChatroomId, notificationChatMessageEntry.Data2, notificationChatMessageEntry.UserId);
          break;
        case NotificationType.VCHATCANCEL:
          if (session != null)
          {
            session.OnVChatCancel(inboxEntry.SentTime);
          }

          // 미참여 v채팅 중지 메시지는 VChat 결과 메시지로 대체합니다. 로컬에서만 채팅정보 화면에 표시합니다.
          // 미참여 v채팅 중지 메시지는 UI 이벤트보다 우선합니다. 그래서 아래에서 별도로 메시지 없이 v채팅 중지 UI 만 출력하게 한다.
          SingletonLazy<SquareApiManager>.Instance.RaiseVChatCancelRequested(inboxEntry.ChatroomId, notificationChatMessageEntry.Data2);
          break;
        // Timeout touches no session state; it only raises the event. The tail below still runs.
        case NotificationType.VCHATTIMEOUT:
          SingletonLazy<SquareApiManager>.Instance.RaiseTimeoutRequested(notificationChatMessageEntry.UserId, inboxEntry.ChatroomId, notificationChatMessageEntry.Data2);
          break;
        // Convert.ToBoolean gives false for a null IsAutoReject, and throws FormatException for
        // text other than true or false, ignoring case.
        case NotificationType.VCHATREJECT:
          if (session != null)
          {
            session.OnVChatReject(notificationChatMessageEntry.UserId, notificationChatMessageEntry.Data3, Convert.ToBoolean(notificationChatMessageEntry.IsAutoReject), inboxEntry.SentTime);
          }

          // 로컬에서만 채팅정보 화면에 표시합니다.
          SingletonLazy<SquareApiManager>.Instance.RaiseRejectRequested(notificationChatMessageEntry.UserId, inboxEntry.ChatroomId, notificationChatMessageEntry.Data2, notificationChatMessageEntry.Data3, Convert.ToBoolean(notificationChatMessageEntry.IsAutoReject));
          break;
        // Data3 carries the new chatroom id, and long.Parse throws if it is not numeric. A copy of
        // the entry retargeted to that id as GROUP is used to find or create the target room
        // before OnVChatChange runs.
        case NotificationType.VCHATCHANGE:
          if (session != null)
          {
            // 새로운 채팅방 정보
            long chatroomId = long.Parse(notificationChatMessageEntry.Data3);

            // 세션 정보가 없으면 채팅방 생성후 v채팅 변경 처리
            Session createTempChatRoom = null;
            var dummyMessage = inboxEntry.ToBuilder()
                       .SetChatroomId(chatroomId)
                       .SetChatType(ChatType.GROUP).Build();

            //임시 Chatroom 생성
            bool isCreatedTempChatRoom = this.FindOrCreateSession(ref createTempChatRoom, dummyMessage);

            // v.8.7 v채팅 변경에 대한 메시지 처리 방식 변경으로 수정한 v채팅변경 처리
            session.OnVChatChange(chatroomId, inboxEntry.Sender, notificationChatMessageEntry.Data2, inboxEntry.SentTime);
          }

          // 변경후의 채팅방 정보(Data3) 전송.
          SingletonLazy<SquareApiManager>.Instance.RaiseChangeRequested(long.Parse(notificationChatMessageEntry.Data3), inboxEntry.ChatroomId, notificationChatMessageEntry.Data2);
          break;

        // Only queries GetVcConnectList. The break inside the braces leaves the switch, so the
        // common tail still runs.
        case NotificationType.VCHATCALL:
        case NotificationType.VCHAT_VC_RELEASE:
          {
            bool isAudioCalling = SingletonLazy<SquareApiManager>.Instance.GetVcConnectList(inboxEntry.ChatroomId, notificationChatMessageEntry.Data2);
            break;
          }

        case NotificationType.VCHAT_ENTER_ONLY_VCROOM:
        case NotificationType.VCHAT_LEAVE_ONLY_VCROOM:
          if (session != null)
          {
            // v.8.7 곧바로 VC방 순위 갱신하는 방식 변경
            session.OnVChatVCStatusUpdated(inboxEntry.SentTime);
          }
          break;
        // Unrecognised notification types return here, skipping both FindOrCreateSession and
        // SetLastMessage.
        default:
          return;
      }

      AppLog.VChatInfo("ProcessOnVChatMessage -> NotificationType After Session - Type: " + notificationChatMessageEntry.Type);

      // Reassigns session from the store by this entry's own chatroom id, so a room created for
      // VCHATCHANGE's target id does not replace it.
      this.FindOrCreateSession(ref session, inboxEntry);

      // A reject with empty Data3 updates the last message only when it was an auto-reject. For
      // example, Data3 "" with IsAutoReject "False" returns here, while Data3 "" with "True"
      // continues to SetLastMessage.
      if (notificationChatMessageEntry.Type == NotificationType.VCHATREJECT)
      {
        if (string.IsNullOrEmpty(notificationChatMessageEntry.Data3))
        {
          if (!Convert.ToBoolean(notificationChatMessageEntry.IsAutoReject))
          {
            return;
          }
        }
      }

      session.SetLastMessage(inboxEntry, session.FindParticipant(inboxEntry.Sender));
    }

    /// <summary>
    /// A READ_ACK without a session is ignored after HandleInboxMessage has already saved it.
    /// </summary>
    protected void HandleReadAck(Session session, Gpb.InboxEntry inboxEntry, long fromReadAckProcessSentTime = 0)
    {
      if (session == null)
      {
        //SessionOnChatMessageReceived에서 ChatroomId에 해당하는 Session을 찾지 못하여 ChatMessage를 처리하지 못함
        return;
      }

      var msgId = inboxEntry.MsgId;
      // The entry's Receiver, not its Sender, is passed as the user whose read is recorded against
      // msgId.
      var userId = inboxEntry.Receiver;

      var readAckStartEventTime = ChatMessageStore.SetSentMessageReadAcked(session, msgId, userId, inboxEntry.SentTime, true);

      // A null result from the store ends processing, so FireInstantMessageReadAcked runs only
      // when a read-ack start time came back.
      if (readAckStartEventTime == null)
      {
        return;
      }

      session.FireInstantMessageReadAcked(inboxEntry, readAckStartEventTime);
    }

    /// <summary>
    /// 수신한 Recall 메시지는 안읽음 숫자 세는것과 상관 없이  Send 되면 일단 처리하도록 한다.
    /// </summary>
    protected void HandleRecall(Session session, Gpb.InboxEntry inboxEntry)
    {
      // Without a session, the recall is neither applied to the store nor announced.
      if (session == null)
      {
        return;
      }

      ChatMessageStore.SetMessageRecalled(inboxEntry);

      // A recall sent by this account reports completion, and a nonzero ReservedTime marks it as a
      // reserved-message recall. A recall by anyone else is announced as received and also clears
      // the message's important mark.
      if (inboxEntry.Sender == RegistrationInfoStore.SelfUserID)
      {
        bool isReserveMessageRecall = inboxEntry.ReservedTime != 0 ? true : false;
        session.FireRecallMessageDone(true, inboxEntry.MsgId, inboxEntry.SentTime, isReserveMessageRecall);
      }
      else
      {
        session.FireReceivedMessageRecalled(inboxEntry.MsgId, inboxEntry.SentTime, inboxEntry.Sender);

        ImportantMessageStore.DeleteImportantMessage(session.ChatroomID, inboxEntry.MsgId);
        // The CANCEL push carries an empty string and zeros for its remaining fields.
        SingletonLazy<SquareApiManager>.Instance.RaiseImportantMessagePush(Gpb.ImportantMessageRequestType.CANCEL, session.ChatroomID, inboxEntry.MsgId, string.Empty, 0, 0);
      }

      // If the recalled message was the room's last message, the last message is recomputed.
      if (session.LastMsgId == inboxEntry.MsgId)
      {
        session.SetLastMessage(true, false);
      }

      // The unread count is recomputed after every recall that has a session, whoever sent it.
      int refreshedUnreadCount = session.UpdateUnreadCount();
    }

    /// <summary>
    /// Text, RTF, App, Welcome 메시지는 대화방 존재 확인만 수행한다.
    /// </summary>
    protected virtual void HandleTextMessage(ref Session session, Gpb.InboxEntry inboxEntry)
    {
      // For these types HandleInboxMessage has already called FindOrCreateSession, so this second
      // call re-reads the stored session; overriding subclasses can add work here.
      this.FindOrCreateSession(ref session, inboxEntry);
    }

    /// <summary>
    /// 먼저 SetID 폴더를 만든다
    /// SetID 폴더 밑에 FileName으로 SaveFileStream 생성 후 Url에 Http 요청.
    /// Retry Flag Start -> State( NotExist || DirNotExist || NeedRetry || Failure ) -> Retry Flag End 
    /// </summary>
    protected virtual void HandleMediaMessage(ref Session session, Gpb.InboxEntry inboxEntry)
    {
      // Only the media types "emoticon" and "file" trigger a download; any other Media.Type does
      // nothing after parsing.
      var chatroomID = session._chatroomID;

      var msg = inboxEntry.ChatMsg;
      var mediaChatMessageEntry = JSONString.ParseMediaMessage(msg);

      if (mediaChatMessageEntry.Media.Type == "emoticon")
      {
        int retryCount = 0;
        FileDownloader fileDownloader = null; do
        {
          try
          {
            // The target is tempPath/SetID/FileName, resolved against the platform's emoticon temp
            // folder.
            string tempPath = EmoticonValueSet.GetTempPath(SystemInfoStore.EpPlatform);
            var setPath = Path.Combine(tempPath, mediaChatMessageEntry.Media.SetID.ToString());
            var emoticonPath = Path.Combine(setPath, mediaChatMessageEntry.Media.FileName);

            // Both levels are checked. For example, a FileName of "..\\x.png" resolves outside
            // setPath, so the loop breaks with fileDownloader still null and the method logs and
            // returns. The finally block still counts that attempt.
            if (!IsInsideFolder(setPath, tempPath) || !IsInsideFolder(emoticonPath, setPath))
            {
              AppLog.Info("ProcessOnMediaMessage - Emoticon path is outside the temp folder >> eventId:{0} fileName:{1}", inboxEntry.MsgId, mediaChatMessageEntry.Media.FileName);
              break;
            }

            fileDownloader = session.DownloadEmoticonFile(mediaChatMessageEntry.Media.Url, mediaChatMessageEntry.Media.FileName, emoticonPath, true);

            // Polls at most 39 times with 100 ms sleeps, about 3.9 s. On the 40th check, if the
            // download is still InProgress, its state is forced to WebException and polling stops.
            int timeOutCount = 40;
            int sleepCount = 0;
            while (fileDownloader.State == DownloadState.InProgress)
            {
              sleepCount++;
              if (sleepCount < timeOutCount)
              {
                Thread.Sleep(100);
              }
              else
              {
                AppLog.Info("ProcessOnMediaMessage - Download fileDownloader.State == DownloadState.InProgress >> eventId:{0} fileName:{1}", inboxEntry.MsgId, mediaChatMessageEntry.Media.FileName);
                fileDownloader.State = DownloadState.WebException;
                break;
              }
            }

            // Only NeedRetry waits 500 ms and loops again. Every other final state, including a
            // forced WebException, ends the loop. An exception is logged and also leads to another
            // attempt until MAX_RETRY_COUNT.
            if (fileDownloader.State == DownloadState.NeedRetry)
            {
              Thread.Sleep(500);
            }
            else
            {
              break;
            }
          }
          catch (System.Exception e)
          {
            AppLog.Error(e.ToString());
          }
          finally
          {
            retryCount++;
            AppLog.Debug("ProcessOnMediaMessage - Download eventId:{0} fileName:{1}, retryCount:{2}, url:{3}", inboxEntry.MsgId, mediaChatMessageEntry.Media.FileName, retryCount, mediaChatMessageEntry.Media.Url);
          }
        }
        while (retryCount < FileDownloader.MAX_RETRY_COUNT);

        // fileDownloader is null only when no attempt got a downloader back, for example when the
        // path was rejected or every attempt threw before assignment.
        if (fileDownloader == null)
        {
          AppLog.Debug("ProcessOnMediaMessage - Download emoticon is null >> url:{0}", mediaChatMessageEntry.Media.Url);
          return;
        }

        AppLog.Info("ProcessOnMediaMessage - Download eventId:{0} fileName:{1}, state:{2}, url:{3}", inboxEntry.MsgId, mediaChatMessageEntry.Media.FileName, fileDownloader.State, mediaChatMessageEntry.Media.Url);
      }
      else if (mediaChatMessageEntry.Media.Type == "file")
      {
        int retryCount = 0;
        FileDownloader fileDownloader = null; do
        {
          try
          {
            // Passes the file name without its extension, along with the size and the message id.
            // The same polling, timeout and retry rules as the emoticon branch follow.
            fileDownloader = session.DownloadFile(session._chatroomID, inboxEntry.MsgId, mediaChatMessageEntry.Media.Url, Path.GetFileNameWithoutExtension(mediaChatMessageEntry.Media.FileName), mediaChatMessageEntry.Media.Size, null, true, true);

            int timeOutCount = 40;
            int sleepCount = 0;
            while (fileDownloader.State == DownloadState.InProgress)
            {
              sleepCount++;
              if (sleepCount < timeOutCount)
              {
                Thread.Sleep(100);
              }
              else
              {
                AppLog.Info("ProcessOnMediaMessage - Download fileDownloader.State == DownloadState.InProgress >> eventId:{0} fileName:{1}", inboxEntry.MsgId, mediaChatMessageEntry.Media.FileName);
                fileDownloader.State = DownloadState.WebException;
                break;
              }
            }

            if (fileDownloader.State == DownloadState.NeedRetry)
            {
              Thread.Sleep(500);
            }
            else
            {
              break;
            }
          }
          catch (System.Exception e)
          {
            AppLog.Error(e.ToString());
          }
          finally
          {
            retryCount++;
            AppLog.Debug("ProcessOnMediaMessage - Download eventId:{0} fileName:{1}, retryCount:{2}, url:{3}", inboxEntry.MsgId, mediaChatMessageEntry.Media.FileName, retryCount, mediaChatMessageEntry.Media.Url);
          }
        }
        while (retryCount < FileDownloader.MAX_RETRY_COUNT);

        // As with emoticons, null means no attempt produced a downloader; otherwise the final
        // state is logged whatever it is.
        if (fileDownloader == null)
        {
          AppLog.Debug("ProcessOnMediaMessage - Download file is null >> url:{0}", mediaChatMessageEntry.Media.Url);
          return;
        }

        AppLog.Info("ProcessOnMediaMessage - Download eventId:{0} fileName:{1}, state:{2}, url:{3}", inboxEntry.MsgId, mediaChatMessageEntry.Media.FileName, fileDownloader.State, mediaChatMessageEntry.Media.Url);
      }
    }

    /// <summary>
    /// NCustomEntry.NCustomType == "DefaultCard" || NCustomEntry.NCustomType == "O2OSend"
    /// </summary>
    protected virtual void HandleNCustomMessage(ref Session session, Gpb.InboxEntry inboxEntry)
    {
      var msg = inboxEntry.ChatMsg;
      // The text is unzipped first, then reduced by RegexHelper.GetOriginalMsg, and only then
      // parsed, so the steps must keep this order.
      var unzipMsg = ZipHelper.UnZipMsg(msg);
      var originalMsg = RegexHelper.GetOriginalMsg(unzipMsg);
      var nCustomEntry = JSONString.ParseNCustomMessage(originalMsg);

      // Only DefaultCard and O2OSend cards with the forChatbotProfileImage style cause any work;
      // all other NCustom messages are parsed and dropped.
      if (nCustomEntry.NCustomType == "DefaultCard" || nCustomEntry.NCustomType == "O2OSend")
      {
        var nCustomChatbotMessageEntry = JSONString.ParseNCustomChatbotMessage(nCustomEntry.NCustomData);

        if (nCustomChatbotMessageEntry.Style == "forChatbotProfileImage")
        {
          //json 내에 profileimage url 정보가 존재한다.
          var profileId = nCustomChatbotMessageEntry.Table.Input.ElementAtOrDefault(4).Cols.FirstOrDefault().Content;

          // The download runs through SafeTaskStart so that inbox handling is not blocked. The
          // lambda captures profileId and inboxEntry for use on that task.
          Action action = () =>
          {
            //chatbot이 처음에 가입될 때 원격 프로필 이미지 정보를 받아 local에 다운로드한다.
            var imgInfo = SingletonLazy<SquareApiManager>.Instance.DownloadProfileImage(profileId, PictureType.Profile);

            // When no image body comes back, the default group picture is used, so the save and
            // the update event still happen.
            if (imgInfo.Body == null)
            {

              imgInfo.Body = GroupPictureManager.DefaultPicture;

            }

            // The picture is stored both as a profile image and as the original. The event then
            // carries the message id and the stored path so the message can show the image.
            SingletonLazy<PictureManager>.Instance.SavePicture(profileId, imgInfo.Body, PictureType.Profile, false);
            SingletonLazy<PictureManager>.Instance.SaveOriginalPicture(profileId, imgInfo.Body);

            // chatbot의 profileImage를 저장한 뒤 보낸 메세지의 Id를 가진 ChatbotImageUpdatedEventArgs 이벤트를 호출한다.
            SingletonLazy<PictureManager>.Instance.FireChatbotImageUpdated(new ChatbotImageUpdatedEventArgs()
            {
              MessageId = inboxEntry.MsgId,
              ImagePath = SingletonLazy<PictureManager>.Instance.GetImageFileFullPath(profileId, PictureType.Profile)
            });
          };

          var task = SquareApiManager.SafeTaskStart(action, TaskCreationOptions.None);
        }
      }
    }

    /// <summary>
    /// Adaptive card entries arrive here and are left alone unless a subclass overrides this
    /// method.
    /// </summary>
    protected virtual void HandleOtherMessage(ref Session session, Gpb.InboxEntry inboxEntry)
    {
    }

    /// <summary>
    /// Both paths are normalised with GetFullPath, and the folder gets exactly one trailing
    /// separator. For example, "C:\\tmp2\\a" is not inside "C:\\tmp", and "C:\\tmp" itself is not
    /// inside "C:\\tmp" because it lacks the separator. An empty folder means the current
    /// directory, and the comparison ignores case.
    /// </summary>
    private static bool IsInsideFolder(string path, string folder)
    {
      var fullFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
        .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
    }
  }
}
