/*
 * Asks the server to destroy a chatroom and cleans up locally afterwards. OnSent first tells the
 * session, if there is one, whether the request succeeded, along with the code and message. Only
 * on SUCCESS does it remove the chatroom from ChatroomStore.
 */
using Google.ProtocolBuffers;

using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
 

namespace Presence2
{
    internal class DestroyChatroomHandler : TcpRequestBase<DestroyChatroomRequestPacket, DestroyChatroomReplyPacket>
    {
        long chatroomId;

        internal DestroyChatroomHandler(long chatroomId)
        {
            Request = new DestroyChatroomRequestPacket(Id, chatroomId);

            Reply = new DestroyChatroomReplyPacket();

            this.chatroomId = chatroomId;
        }

        public override void SetPayload(IMessageLite payload)
        {
            Reply.Message = (DestroyChatroomReply)payload;
            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
        }

        public override void OnSent()
        {
            var reply = Reply.Message;

			// The session is notified on failure as well as on success. The removal below runs
			// after this notification and only for SUCCESS, so a failed destroy keeps the local
			// chatroom data.
			var session = ChatroomStore.FindSession(chatroomId);
			if(session != null)
				session.FireEndImSessionDone(reply.Result.Code == (int)TcpResultCode.SUCCESS, reply.Result.Code, reply.Result.Msg);

            var resultCode = (TcpResultCode)reply.Result.Code;
            if(resultCode != TcpResultCode.SUCCESS) {
                return;
            }

            // 방정보 로컬 DB 에서 삭제 처리
            ChatroomStore.RemoveChatroom(chatroomId);
        }
    }
}
