/*
 * Removes users from a chatroom and mirrors the result locally. Either constructor records the
 * requested user ids and the chatroom; the conference one takes the session directly. OnSent finds
 * the session or returns, then narrows the requested ids by the server's not-existing list. For
 * each requested user still in the session, an applied removal drops the participant and its ack
 * record, raises an expelled event and stores a NOTI message built from a serialized ExpelNotice.
 * An unapplied one only raises the event.
 */
using Google.ProtocolBuffers;

using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;

using Newtonsoft.Json;

using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.SquareApi.Model;

namespace Presence2
{
	internal class RemoveMembersTask : TcpRequestBase<RemoveMembersRequest, RemoveMembersReply>
	{
        private IEnumerable<long> applyRemoveContent;
		private long chatroomID;
        Session session;

		internal RemoveMembersTask(long chatroomID, IEnumerable<long> userList)
		{
			Request = new RemoveMembersRequest(Id, chatroomID, userList);
			Reply = new RemoveMembersReply();

            applyRemoveContent = userList;
			this.chatroomID = chatroomID;
            // session may be null when no session is open for the chatroom; OnSent looks it up
            // again and does nothing if there is still none.
            session = ChatroomStore.FindSession(chatroomID);
		}

        internal RemoveMembersTask(IConference conference, IEnumerable<long> userList)
        {
            // The conference must be a Session, because the as-cast result is dereferenced here
            // without a check.
            Request = new RemoveMembersRequest(Id, (conference as Session).ChatroomID, userList);
            Reply = new RemoveMembersReply();

            applyRemoveContent = userList;
            this.session = conference as Session;
            chatroomID = session.ChatroomID;
        }

		public override void SetPayload(IMessageLite messageLite)
		{
			this.Reply.Message = (RemoveMemberReply)messageLite;
			this.ResultCode = (TcpResultCode)this.Reply.Message.Result.Code;
		}

		public override void OnSent()
		{
			// Response 결과 파싱
            if (session == null)
                session = ChatroomStore.FindSession(chatroomID);
            if (session == null)
                return;

            // The applied set is a lazy Except sequence, so each Contains call below evaluates it
            // again against the reply.
            var applyRemoveContentOrg = ApplyRemoveContent();

			// Notice times count up from the reply's SentTime. With a reply at 1000 and three
			// removed users, the notices get 1001, 1002 and 1003, which keeps them ordered after
			// the reply and after each other.
			var time = Reply.Message.SentTime;

			// Loops over every requested id, not just the applied ones. Ids no longer in the
			// session are skipped entirely.
			foreach (long userId in applyRemoveContent)
			{
				Participant participant = null;

				if (session.HasParticipant(userId))
				{
					var user = session.FindParticipant(userId); // Conference Participant
					participant = user;

					if (applyRemoveContentOrg.Contains(userId))
					{
						Participant removeUser = session.RemoveParticipant(userId);
						session.FireConferenceParticipantExpelled(SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID, participant);
						session.RemoveAckedUser(userId);

						// 알림 메시지를 생성한다.
						List<object> enqueueList = new List<object>();
                        // The notice holds "A", the removed user's id and display name, the own
                        // user id as text and the own local name. It is serialized as a
                        // one-element JSON array.
                        ExpelNotice<string, long, string, string, string> removeNotice = new ExpelNotice<string, long, string, string, string>("A", userId, ((IParticipant)user).Contact.DisplayName, SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID.ToString(), SingletonLazy<SquareApiManager>.Instance.SelfContact.LocalName);
						enqueueList.Add(removeNotice);

						var json = JsonConvert.SerializeObject(enqueueList);
						time += 1;
						var msgId = UniqueId.Value;
						var inbox = InboxEntry.CreateBuilder()
							.SetChatroomId(chatroomID)
							.SetMsgId(msgId)
							.SetMsgType(MsgType.NOTI)
							.SetChatMsg(json)
							.SetSentTime(time)
							.SetSender(RegistrationInfoStore.SelfUserID)
							.Build();

						if (inbox != null)
						{
							// Each notice is stored as a received message with the own user as
							// sender and a fresh unique message id.
							ChatMessageStore.SaveReceivedMessage(chatroomID, inbox, null);   // ItemInserted 이벤트를 발생시킨다.
						}
					}
					else
					{
						session.FireConferenceParticipantExpelled(SingletonLazy<SquareApiManager>.Instance.SelfContact.UserID, participant);
					}
				}
            }
		}

		/// <summary>
		/// With no WrongReceiverDetail, every requested id counts as removed. Otherwise ids in
		/// NotExistingList are dropped: requested {1, 2, 3} with not-existing {2} gives {1, 3}.
		/// Except also collapses any repeated ids.
		/// </summary>
		private IEnumerable<long> ApplyRemoveContent()
		{
            var result = Reply.Message.Result;

			// 실패한 항목을 찾아서 뺀다.
			if (result.WrongReceiverDetail == null) // 공통으로 처리 : 원인 불명의 서버 오류로 실패한 항목은 제외한다.
				return this.applyRemoveContent;

			IEnumerable<long> notExistingList = result.WrongReceiverDetail.NotExistingList; // 초대하려는 유저가 실존하지 않습니다.

			IEnumerable<long> appliedList  = System.Linq.Enumerable.Except(applyRemoveContent, notExistingList);
			
			return appliedList;
		}
	}
}
