/*
 * Turns the alarm setting of one chatroom on or off on the server, and copies a successful change
 * into the local session. The chatroom id and the requested flag are kept in fields, because
 * OnSent needs them to find the session and apply the value. SetPayload has to run before OnSent
 * so that Reply.Message is set.
 */
using Google.ProtocolBuffers;

using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Log;


namespace Presence2
{
    internal class ChatroomAlarmHandler : TcpRequestBase<ChangeChatroomMetaRequestPacket, ChangeChatroomMetaReplyPacket>
    {
        long chatroomId;
        string title;
        bool useAlarm;

        internal ChatroomAlarmHandler(long chatroomId, bool isUseAlarm)
        {
            Request = new ChangeChatroomMetaRequestPacket(Id, chatroomId, isUseAlarm);

            Reply = new ChangeChatroomMetaReplyPacket();

            this.chatroomId = chatroomId;
            useAlarm = isUseAlarm;
        }

        public override void SetPayload(IMessageLite payload)
        {
            Reply.Message = (ChangeChatroomMetaReply)payload;
            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
        }
        public override void OnSent()
        {
            var reply = Reply.Message;

            // Only an exact SUCCESS code counts. Any other code leaves IsUseAlarm unchanged and is
            // logged with the server message, or with an empty string when that message is null.
            var success = reply.Result.Code == (int)TcpResultCode.SUCCESS;

            // 서버로부터의 응답이 성공인 경우에만
            var session = ChatroomStore.FindSession(chatroomId);
			// If the session is not in ChatroomStore it is skipped without notice, but a failure
			// is still logged below.
			if(session != null){
	            if(success) {
	                session.IsUseAlarm = useAlarm;
	            }
			}

            if(!success) {
                AppLog.Debug(StringResources.ReadPrefixedString(165050), (TcpResultCode)reply.Result.Code, reply.Result.Msg ?? string.Empty);
            }
        }
    }
}
