/*
 * Asks the server to recall a message this user sent and applies the reply. The constructor reads
 * the sent time from the stored sent message and uses it both in the request and as msgTime.
 * OnSent first tells any open session whether the recall succeeded. Only on success does it mark
 * the message recalled, cancel it as an important message when one exists and the policy enables
 * them, and rebuild the session's last message if the recalled one was last.
 */
using Google.ProtocolBuffers;

using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace Presence2
{
	internal class RecallMessageTask : TcpRequestBase<RecallMessageRequest2, RecallMessageReply2>
	{
		private long chatroomID;
		private long msgId;
        private long msgTime;
		private bool isChatRoom;

		internal RecallMessageTask(long chatroomID, long msgId, bool isChatRoom)
		{
            SentMessageEntry entry = ChatMessageStore.GetSentMessage(msgId);

            Request = new RecallMessageRequest2(Id, chatroomID, msgId, entry.SentTime, isChatRoom);
			Reply = new RecallMessageReply2();
			this.chatroomID = chatroomID;
			this.msgId = msgId;
            this.msgTime = entry.SentTime;
			this.isChatRoom = isChatRoom;
		}

		/// <summary>
		/// 서버가 RecallDone 메시지를 보낼 것이므로 여기선 특별한 처리가 없다.
		/// </summary>
		/// <param name="messageLite"></param>
		public override void SetPayload(IMessageLite messageLite)
		{
			this.Reply.Message = (RecallMessageReply)messageLite;
			this.ResultCode = (TcpResultCode)this.Reply.Message.Result.Code;
		}

		public override void OnSent()
		{
            RecallMessageReply reply = this.Reply.Message;
			TcpResultCode resultCode = (TcpResultCode)reply.Result.Code;
			
			var session = ChatroomStore.FindSession(chatroomID);

			// This event fires for failures too, before the early return, so session listeners see
			// every outcome.
			if (session != null)
				session.FireRecallMessageDone (resultCode == TcpResultCode.SUCCESS, this.msgId, this.msgTime, this.isChatRoom);

			if (resultCode != TcpResultCode.SUCCESS) return;

			ChatMessageStore.SetSentMessageRecalled(this.msgId);

			// 중요메시지는 처리하지 않더라도, 중요 메시지 리스트에서 삭제되어야한다.
			if (SingletonLazy<SquareApiManager>.Instance.GetImportantMessageById(this.msgId) != null
				&& PolicyStore.EnableImportantMessage)
			{
				SingletonLazy<SquareApiManager>.Instance.CancelImportantMessage(SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID, chatroomID, this.msgId);
			}
			
			if (session != null)
			{
				// The last message is only recomputed when the recalled message is the session's
				// latest one; earlier messages leave it as it is.
				if(this.msgId == session.LastMsgId)
				{
					session.SetLastMessage(true, false);
				}
			}
		}
	}
}
