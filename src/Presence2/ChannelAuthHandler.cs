/*
 * Runs channel authentication over TCP. Prepare opens the server connection, and SetPayload stores
 * the typed reply and its result code. OnSent turns that code into the shared ChannelAuthStore
 * success flag and this handler's AuthResult, and starts the connection only on SUCCESS. In a
 * finally block it then saves the reply and sets ChannelAuthDoneEvent, so any thread waiting on
 * that event is released whether or not the result handling threw. OnFailed sets the results only
 * when no reply message arrived.
 */
namespace Presence2 {
using System;
   
   
   /// <summary>
   /// 채널 인증
   /// </summary>
   internal class ChannelAuthHandler : TcpRequestBase<ChannelAuthRequestPacket, ChannelAuthReplyPacket> {
      
      private const int TimeoutMilliseconds = 10000;
      
      /// <summary>
      /// Set by OnSent from the reply's code, or by OnFailed to FAULT_MSG_UNKNOWN when no reply
      /// exists.
      /// </summary>
      internal evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode AuthResult;
      
      /// <summary>
      /// The same flag goes to ServerConnection.Connect in Prepare and to ServerConnection.Start on
      /// a successful reply.
      /// </summary>
      private bool isReconnect;
      
      /// <summary>
      /// Stays empty until OnSent or OnFailed fills it with the name of a TcpResultCode.
      /// </summary>
      internal string ResultCodeName = string.Empty;
      
      internal ChannelAuthHandler(bool isReconnect) {
         // The request carries this handler's Id, and a base class member supplies that Id.
         this.Request = new ChannelAuthRequestPacket(this.Id);
         this.Reply = new ChannelAuthReplyPacket();
         this.isReconnect = isReconnect;
      }
      
      public override void Prepare() {
         ServerConnection.Connect(this.isReconnect);
      }
      
      public override void SetPayload(Google.ProtocolBuffers.IMessageLite payload) {
         this.Reply.Message = ((evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChannelAuthReply)(payload));
         // Casting an int to an enum never fails in C#, so a code with no named member is kept as
         // is, and ToString later gives its digits, e.g. 999 becomes "999".
         this.ResultCode = ((evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode)(this.Reply.Message.Result.Code));
      }
      
      public override void OnSent() {
         try {
            // Only the SUCCESS code counts as success; every other code gives FAULT_CHANNEL_AUTH.
            evlaVo.Messenger.SquareApi.InfoStore.ChannelAuthStore.ChannelAuthResult = (this.Reply.Message.Result.Code == (int)evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.SUCCESS);
            this.AuthResult = ((evlaVo.Messenger.SquareApi.InfoStore.ChannelAuthStore.ChannelAuthResult == false) 
                            ? evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.FAULT_CHANNEL_AUTH : evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.SUCCESS);
            this.ResultCodeName = ((evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode)(this.Reply.Message.Result.Code)).ToString();
            // SUCCESS starts the connection and returns before the debug log. The finally block
            // still runs. The AUTH_* cases do nothing of their own and reach the log like any
            // unlisted code.
            switch (((evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode)(this.Reply.Message.Result.Code))) {
               case evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.SUCCESS:
                  ServerConnection.Start(this.isReconnect);
                  return;
               case evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.AUTH_INVALID_ACCESS_TOKEN:
                  break;
               case evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.AUTH_INVALID_USER:
                  break;
               case evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.AUTH_UNAUTHORIZED_ACCESS_TOKEN:
                  break;
               case evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.AUTH_PERMISSION_DENIED_ACCESS_TOKEN:
                  break;
            }
            evlaVo.Messenger.Utility.Log.AppLog.Debug("ChannelAuth Result : {0}", ((evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode)(this.Reply.Message.Result.Code)));
         } catch (System.Exception ex) {
            evlaVo.Messenger.Utility.Log.AppLog.Error(ex.ToString());
         } finally {
            // This runs after the early return or an exception as well, so the store always gets
            // the reply before waiters are released.
            evlaVo.Messenger.SquareApi.InfoStore.ChannelAuthStore.Save(this.Reply.Message);
            evlaVo.Messenger.SquareApi.InfoStore.ChannelAuthStore.ChannelAuthDoneEvent.Set();
         }
      }
      
      public override void OnFailed() {
         base.OnFailed();
         // The dispatcher runs this after OnSent for every reply, so a reply keeps the result
         // OnSent set. Transport failure gives FAULT_MSG_UNKNOWN, unlike a server refusal, and the
         // name comes from ResultCode, not from the reply.
         if (this.Reply.Message != null) {
            return;
         }
         this.AuthResult = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.FAULT_MSG_UNKNOWN;
         this.ResultCodeName = this.ResultCode.ToString();
      }
   }
}
