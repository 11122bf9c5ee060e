/*
 * Ends a chat room for the given id, with a forceEnd flag sent in the request. When the reply
 * arrives, OnSent tells the room's session the outcome, if one is found. Only on SUCCESS does it
 * also remove the room from ChatroomStore.
 */
namespace Presence2 {
   /// <summary>
   /// 채널 채팅데이터공유 - 채팅방 종료
   /// </summary>
   internal class EndChatHandler : TcpRequestBase<EndChatRequestPacket, EndChatReplyPacket> {
      
      /// <summary>
      /// Kept for the reply, where it looks up the session and removes the room.
      /// </summary>
      private long chatroomId;
      
      internal EndChatHandler(long chatroomId, bool forceEnd) {
         this.Request = new EndChatRequestPacket(this.Id, chatroomId, forceEnd);
         this.Reply = new EndChatReplyPacket();
         this.chatroomId = chatroomId;
      }
      
      public override void SetPayload(Google.ProtocolBuffers.IMessageLite payload) {
         this.Reply.Message = ((evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatReply)(payload));
         // ResultCode holds the raw reply code cast to the enum, for the base class.
         this.ResultCode = ((evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode)(this.Reply.Message.Result.Code));
      }
      
      public override void OnSent() {
         evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatReply reply = this.Reply.Message;
         // When no session exists for the id, no one is notified, but a successful reply still
         // removes the room below.
         evlaVo.Messenger.SquareApi.Entity.Session session = evlaVo.Messenger.SquareApi.InfoStore.ChatroomStore.FindSession(this.chatroomId);
         if ((session != null)) {
            // Subscribers are notified of both success and failure, before any store change; code
            // Only the SUCCESS code is treated as success here.
            session.FireEndImSessionDone((reply.Result.Code == (int)evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.SUCCESS), reply.Result.Code, reply.Result.Msg);
         }
         evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode resultCode = ((evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode)(reply.Result.Code));
         // Any failure code leaves the room in the store, so it can be ended again later.
         if ((resultCode != evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.SUCCESS)) {
            return;
         }
         evlaVo.Messenger.SquareApi.InfoStore.ChatroomStore.RemoveChatroom(this.chatroomId);
      }
   }
}
