/*
 * Sends a read acknowledgement for one received message and applies the server's answer. The
 * constructor builds the request from the stored message's inbox entry and keeps the chatroom,
 * message id and sent time. SetPayload records the reply and its result code. On success, OnSent
 * marks the message read-acked; it does the same on NOT_SUPORTED_OPERATION, but only for broadcast
 * rooms. On any other result it refreshes the unread count and raises a failed read-ack-done.
 */
using Google.ProtocolBuffers;

using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
	internal class ReadAckTask : TcpRequestBase<ReadAckRequest, ReadAckReply>
	{
		private long chatroomID;
		private long msgID;
		private long sentTime;

		internal ReadAckTask(long chatroomID, long messageId)
		{
            // The message must already be in ChatMessageStore, because the entry is used right
            // away without a null check.
            ReceivedMessageEntry entry = ChatMessageStore.GetReceivedMessage(messageId);
            InboxEntry inboxEntry = entry.ToInboxEntry();

            Request = new ReadAckRequest(Id, chatroomID, inboxEntry);
			Reply = new ReadAckReply();
			this.chatroomID = chatroomID;
            this.msgID = messageId;
			this.sentTime = entry.SentTime;
		}

		public override void SetPayload(IMessageLite messageLite)
		{
			this.Reply.Message = (ReadMessageReply)messageLite;
			this.ResultCode = (TcpResultCode)this.Reply.Message.Result.Code;
		}

		public override void OnSent()
		{
			AppLog.Debug("ReceivedMessageAck client result : {0}, ChatroomID = {1}, MsgId = {2}", (TcpResultCode)this.Reply.Message.Result.Code, this.chatroomID, this.msgID);
			var session = ChatroomStore.FindSession(this.chatroomID);

			TcpResultCode result = (TcpResultCode)this.Reply.Message.Result.Code;

			if (result == TcpResultCode.SUCCESS)
			{
				ChatMessageStore.SetReceivedMessageReadAcked(session, Request.Message.InboxEntry.MsgId, sentTime);
			}
			else if (result == TcpResultCode.NOT_SUPORTED_OPERATION)
			{
				// A non-broadcast room, or no open session, leaves NOT_SUPORTED_OPERATION with no
				// effect at all.
				if (session != null && session.ChatroomType == ChatType.BROADCAST)
				{
					// 1:N 공지에 대한 확인 처리를 NOT_SUPPORTED_OPERATION으로 응답함. 사유? NOT_SUPPORTED_OPERATION을 유지할 이유가 없으니 SUCCESS로 여겨지도록 처리함
                    ChatMessageStore.SetReceivedMessageReadAcked(session, Request.Message.InboxEntry.MsgId, sentTime);
				}
            }
			else
			{
                if (session != null)
                {
                    // MessageReadAckDone 만 발생시킨다.
                    session.UpdateUnreadCount();
                    // false reports the acknowledgement for this message id as not done.
                    session.FireReadAckDone (Request.Message.InboxEntry.MsgId, false);
                }
			}
		}
	}
}
