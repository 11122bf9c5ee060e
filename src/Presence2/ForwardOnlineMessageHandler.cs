/*
 * Handles a chat message the server pushes to this client. Prepare hands the message to
 * SquareApiManager, which decides whether the reply marks it as read. Prepare then sends an ack,
 * or when the message asks for no reply, it drops the pending ack and runs OnSent at once. OnSent
 * drops filtered messages, stamps the entry with the envelope's chat room id and chat type, logs
 * it and passes it to HandleInboxMessage. The Handle*Message overrides route media, NCustom and
 * other messages through HandleTextMessage, so each one also raises the session's chat message
 * received notice.
 */
namespace Presence2 {
using Google.ProtocolBuffers;
using Newtonsoft.Json.Linq;
using System;
   
   
   /// <summary>
   /// 채널 메시지수신
   /// </summary>
   internal class ForwardOnlineMessageHandler : MessageHandlerBase<ForwardOnlineMessagePacket, ForwardOnlineMessageReplyPacket> {
      
      internal ForwardOnlineMessageHandler(evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessage message) : 
              base(message.RequestId) {
         this.Request = new ForwardOnlineMessagePacket(message);
         // The reply echoes the incoming RequestId and ChatroomId, and the base class is given the
         // same RequestId.
         this.Reply = new ForwardOnlineMessageReplyPacket(message.RequestId, message.ChatroomId);
      }
      
      public override void Prepare() {
         evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessage message = this.Request.Message;
         if ((message.SkipReply == false)) {
            // The manager's return value is the default flag, but a MONOLOGUE room always forces
            // it to true, whatever was returned.
            bool markAsRead = evlaVo.Messenger.SquareApi.SquareApiManager.OnForwardOnlineMessage(message);
            evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType chatType = evlaVo.Messenger.SquareApi.InfoStore.ChatroomStore.GetChatroomType(message.ChatroomId);
            if ((chatType == (evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.MONOLOGUE))) {
               markAsRead = true;
            }
            // markAsRead값이 true인 경우 서버에서 (다른단말기로의 푸시를 막기위해) 푸시를 내보내지 않는다.
            this.Reply.Message = this.Reply.Message.ToBuilder().SetMarkAsRead(markAsRead).Build();
            AckSender.SendAck(this.Id);
            return;
         }
         // With SkipReply set, no ack is sent; the pending ack is removed and the message is
         // stored right here.
         AckSender.RemovePending(this.Id);
         this.OnSent();
      }
      
      public override void SetPayload(Google.ProtocolBuffers.IMessageLite payload) {
         this.Request.Message = ((evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessage)(payload));
      }
      
      /// <summary>
      /// The empty override means a failed send does nothing, and base OnFailed is not called.
      /// </summary>
      public override void OnFailed() {
      }
      
      public override void OnSent() {
         
         // CPaaS 알림톡 / 그룹알림톡 메시지는 일반 Inbox에 저장하지 않는다. 
         if (((evlaVo.Messenger.SquareApi.InfoStore.SystemInfoStore.IsIntelNotiSender && (this.Request.Message.ChatType == evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.CPAAS_GROUP)) 
                     || (evlaVo.Messenger.SquareApi.InfoStore.SystemInfoStore.IsIntelNotiSender && (this.Request.Message.ChatType == evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.CPAAS_SINGLE)))) {
            return;
         }
         // Check ignore message
         if (evlaVo.Messenger.SquareApi.InfoStore.ChatMessageStore.CanIgnoreMessage(this.Request.Message.InboxEntry.MsgId, this.Request.Message.InboxEntry.MsgType, this.Request.Message.ChatType)) {
            return;
         }
         evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessage message = this.Request.Message;
         evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InboxEntry entry = message.InboxEntry;
         // The stored entry gets the envelope's chat room id and chat type, while Request.Message
         // keeps its original entry.
         entry = entry.ToBuilder().SetChatroomId(message.ChatroomId).SetChatType(message.ChatType).Build();
         // VCHAT entries skip only this log line; they are still stored below.
         if ((entry.MsgType != (evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.VCHAT))) {
            evlaVo.Messenger.Utility.Log.AppLog.Info("MsgId[{0}]/ChatroomId[{1}]/EntryMsgId[{2}]/MsgType[{3}]/Sender[{4}]/SentTime[{5}]/ReservedTime[{6}]/ChatType[{7}]/ChatMsg[{8}]", new object[] {
                        message.RequestId,
                        entry.ChatroomId,
                        entry.MsgId,
                        entry.MsgType,
                        entry.Sender,
                        entry.SentTime,
                        entry.ReservedTime,
                        entry.ChatType,
                        ChatMessageFormatter.ToLogString(entry.ChatMsg)});
         }
         // DB에 저장
         this.HandleInboxMessage(message.ChatroomId, entry, message.CurrentTimestamp);
      }
      
      /// <summary>
      /// Returns when the session is null or the JSON has no "type"; a missing key casts to a null
      /// string, which IsNullOrEmpty catches. JObject.Parse throws if ChatMsg is not valid JSON.
      /// </summary>
      private void HandleCustomJsonMessage(evlaVo.Messenger.SquareApi.Entity.Session session, evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InboxEntry entry) {
         if ((session == null)) {
            return;
         }
         Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.Linq.JObject.Parse(entry.ChatMsg);
         string type = ((string)(json["type"]));
         if (string.IsNullOrEmpty(type)) {
            return;
         }
         
         // 임시그룹 생성 알림 메시지 처리
         if (("TEMP_GROUP_CREATE".Equals(type))) {
            // For TEMP_GROUP_CREATE, the only type handled, the id is read from body.imChatroomId
            // and only logged.
            string imChatroomId = ((string)(json["body"]["imChatroomId"]));
            evlaVo.Messenger.Utility.Log.AppLog.Debug("EventReceicer TEMP_GROUP_CREATE with imChatroomId : {0} , messageJson : {1}", type, imChatroomId);
         }
      }
      
      /// <summary>
      /// Base media handling runs first, then this class's HandleTextMessage, so a media message
      /// also gets base text handling and the received notice.
      /// </summary>
      protected override void HandleMediaMessage(ref evlaVo.Messenger.SquareApi.Entity.Session session, evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InboxEntry entry) {
         base.HandleMediaMessage(ref session, entry);
         this.HandleTextMessage(ref session, entry);
      }
      
      /// <summary>
      /// The notice comes after the base call, because the base takes the session by ref and may
      /// leave a different session in it.
      /// </summary>
      protected override void HandleTextMessage(ref evlaVo.Messenger.SquareApi.Entity.Session session, evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InboxEntry entry) {
         base.HandleTextMessage(ref session, entry);
         session.OnChatMessageReceived(session.ChatroomID, entry);
      }
      
      /// <summary>
      /// Same chain as media: base NCustom handling, then base text handling and the received
      /// notice.
      /// </summary>
      protected override void HandleNCustomMessage(ref evlaVo.Messenger.SquareApi.Entity.Session session, evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InboxEntry entry) {
         base.HandleNCustomMessage(ref session, entry);
         this.HandleTextMessage(ref session, entry);
      }
      
      /// <summary>
      /// Other message types follow the same chain, so every routed type ends with
      /// OnChatMessageReceived.
      /// </summary>
      protected override void HandleOtherMessage(ref evlaVo.Messenger.SquareApi.Entity.Session session, evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InboxEntry entry) {
         base.HandleOtherMessage(ref session, entry);
         this.HandleTextMessage(ref session, entry);
      }
   }
}
