/*
 * Changes either a chatroom's title or the user's group nickname in it, depending on which
 * constructor built the handler. Each constructor fills only one of title and nickname and leaves
 * the other empty. OnSent chooses its branch by whether title is empty. On success, with the
 * session present, a title change updates the session and saves a NOTI message locally, while a
 * nickname change only updates the session. Failures are logged with the server message.
 */
using System;
using System.Collections.Generic;
using Google.ProtocolBuffers;
using Newtonsoft.Json;
 
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;


namespace Presence2
{
    internal class ChatroomTitleHandler : TcpRequestBase<ChangeChatroomMetaRequestPacket, ChangeChatroomMetaReplyPacket>
    {
        long chatroomId;
        string title = "";
        string nickname = ""; //Group Nickname

        internal ChatroomTitleHandler(long chatroomId, string newTitle)
        {
            Request = new ChangeChatroomMetaRequestPacket(Id, chatroomId, newTitle);

            Reply = new ChangeChatroomMetaReplyPacket();

            this.chatroomId = chatroomId;
            title = newTitle;
        }

        //Group Nickname
        internal ChatroomTitleHandler(long chatroomId, string newNickname, bool isNickname)
        {
            Request = new ChangeChatroomMetaRequestPacket(Id, chatroomId, newNickname, isNickname);

            Reply = new ChangeChatroomMetaReplyPacket();

            this.chatroomId = chatroomId;
            nickname = newNickname;
        }

        public override void SetPayload(IMessageLite payload)
        {
            Reply.Message = (ChangeChatroomMetaReply)payload;
            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
        }
        public override void OnSent()
        {
            var reply = Reply.Message;

            var success = reply.Result.Code == (int)TcpResultCode.SUCCESS;

            // 서버로부터의 응답이 성공인 경우에만
            var session = ChatroomStore.FindSession(chatroomId);
			if(session != null){
	            if(success) {
	                // 로컬 DB 메시지 저장. 새로 출력될 메시지는 없기때문에 db 에 메시지를 바로 넣고 앱 로직상으로 새로운 메시지가 등록되었음을 인지하도록 한다.
	
						if (String.IsNullOrEmpty(title) == false) {
							session.SetTitle(title, RegistrationInfoStore.SelfUserID, success);

							// 내부 알림 메시지 발생. 마스터가 방 이름을 변경한 경우만 해당
							var eventTypeList = new List<object>();
							// The payload holds the sender id, the current user's display name and
							// the new title. It is serialised as a JSON array with one element.
							var notice = new NicknameNotificationPayload<string, long, string, string>(StringResources.ReadPrefixedString(165125), RegistrationInfoStore.SelfUserID, SingletonLazy<SquareApiManager>.Instance.SelfContact.DisplayName, title);
							eventTypeList.Add(notice);
							var chatMsg = JsonConvert.SerializeObject(eventTypeList);

							var msgId = UniqueId.Value;
							// The sent time is the server change time plus one millisecond, so the
							// notice sorts just after the change.
							var newMsg = InboxEntry.CreateBuilder()
								.SetChatroomId(chatroomId)
								.SetMsgId(msgId)
								.SetMsgType(MsgType.NOTI)
								.SetChatMsg(chatMsg)
								.SetSentTime(Reply.Message.ChangeTimeMillis + 1)
								.SetSender(RegistrationInfoStore.SelfUserID)
								.Build();

							if (newMsg != null) {
								//DB 저장
								ChatMessageStore.SaveReceivedMessage(chatroomId, newMsg);
							}
						}
						else
						{
							session.SetNickname(nickname, RegistrationInfoStore.SelfUserID, success);
						}
	            }
			}
			
            if(!success) {
                AppLog.Debug(StringResources.ReadPrefixedString(165050), (TcpResultCode)reply.Result.Code, reply.Result.Msg ?? string.Empty);
            }
        }
    }

}
