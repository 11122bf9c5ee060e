/*
 * Sends a new announcement and extra info for a chatroom, and on success records the change
 * locally in two ways. SetPayload stores the reply and its result code. OnSent acts only when the
 * session is still in ChatroomStore: it adds an announcement history entry and saves a NOTI
 * message into the chatroom's local messages, so the app treats the change as a new message. A
 * failed reply is only logged.
 */
using System.Collections.Generic;
using Google.ProtocolBuffers;
using Newtonsoft.Json;

using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Log;


namespace Presence2
{
    internal class ChatroomAnnouncementHandler : TcpRequestBase<ChangeChatroomMetaRequestPacket, ChangeChatroomMetaReplyPacket>
    {
        long chatroomId;
        string announcement;
        string extraInfo;

        /// <summary>
        /// newExtraInfo defaults to an empty string. A caller that passes only the announcement
        /// therefore sends and stores empty extra info.
        /// </summary>
        internal ChatroomAnnouncementHandler(long chatroomId, string newAnnouncement, string newExtraInfo = "")
        {
            Request = new ChangeChatroomMetaRequestPacket(Id, chatroomId, newAnnouncement, newExtraInfo);

            Reply = new ChangeChatroomMetaReplyPacket();

            this.chatroomId = chatroomId;
            announcement = newAnnouncement;
            extraInfo = newExtraInfo;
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

            var session = ChatroomStore.FindSession(chatroomId);
            if (session != null) {

                //채팅방 이력(변경)
                if(success) {
                    // The change time comes from the server reply, not the local clock. The entry
                    // is credited to the current user's id.
                    ChatroomAnnouncementInfoStore.AddChatroomAnnouncement(chatroomId, RegistrationInfoStore.SelfUserID, Reply.Message.ChangeTimeMillis, announcement, extraInfo);
                }

                // 내부 알림 메시지 발생. 마스터가 메시지를 변경한 경우만 해당 (새로 출력될 메시지는 없기때문에 db 에 메시지를 바로 넣고 앱 로직상으로 새로운 메시지가 등록되었음을 인지하도록 한다.)
                if(success) {
                    var eventTypeList = new List<object>();
                    // The notice carries the sender id, the change time as a string, the
                    // announcement and the extra info. Wrapping it in a list before serialising
                    // gives a JSON array with one element.
                    var notice = new ExpelNotice<string, long, string, string, string>(StringResources.ReadPrefixedString(164934), RegistrationInfoStore.SelfUserID, Reply.Message.ChangeTimeMillis.ToString(), announcement, extraInfo);
                    eventTypeList.Add(notice);
                    var chatMsg = JsonConvert.SerializeObject(eventTypeList);

                    var msgId = UniqueId.Value;
                    // The message id comes from UniqueId. The sent time is the server change time
                    // plus one millisecond, which places the notice just after the change itself.
                    var newMsg = InboxEntry.CreateBuilder()
                        .SetChatroomId(chatroomId)
                        .SetMsgId(msgId)
                        .SetMsgType(MsgType.NOTI)
                        .SetChatMsg(chatMsg)
                        .SetSentTime(Reply.Message.ChangeTimeMillis + 1)
                        .SetSender(RegistrationInfoStore.SelfUserID)
                        .Build();

                    if(newMsg != null) {
                        //DB 저장
                        ChatMessageStore.SaveReceivedMessage(chatroomId, newMsg);
                    }
                }
            }

            if(!success) {
                AppLog.Debug(StringResources.ReadPrefixedString(164977), (TcpResultCode)reply.Result.Code, reply.Result.Msg ?? string.Empty);
            }
        }
    }
}
