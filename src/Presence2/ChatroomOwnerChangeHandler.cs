/*
 * Asks the server to hand a chatroom to a new owner and reports the outcome to the local session.
 * OnSent looks up the session by the chatroom id echoed in the reply. When no session is found it
 * returns early, so nothing is logged or saved. On success it notifies the session and saves a
 * NOTI message naming the current user and the new owner. On failure it notifies the session with
 * the failure flag and logs the code.
 */
using System.Collections.Generic;
using Google.ProtocolBuffers;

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
    internal class ChatroomOwnerChangeHandler : TcpRequestBase<ChangeOwnerRequestPacket, ChangeOwnerReplyPacket>
    {
        long chatroomId;
        long newOwnerId;

        internal ChatroomOwnerChangeHandler(long chatroomId, long ownerId)
        {
            Request = new ChangeOwnerRequestPacket(Id, chatroomId, ownerId);

            Reply = new ChangeOwnerReplyPacket();

            this.chatroomId = chatroomId;
            newOwnerId = ownerId;
        }

        public override void SetPayload(IMessageLite payload)
        {
            Reply.Message = (ChangeOwnerReply)payload;
            ResultCode = (TcpResultCode)Reply.Message.Result.Code;
        }

        public override void OnSent()
        {
            var reply = Reply.Message;

            var session = ChatroomStore.FindSession(reply.ChatroomId);
            if(session == null) {
                return;
            }

            var resultCode = (TcpResultCode)reply.Result.Code;
            if(resultCode == TcpResultCode.SUCCESS) {
                // session.Owner is read at the time of the call, so it is passed as the previous
                // owner. The server's result code is passed along with the success flag.
                session.OnOwnerChanged(session.Owner, newOwnerId, true, reply.Result.Code);

                var eventTypeList = new List<object>();
                // Both display names come from SquareApiManager: one from the current user's own
                // contact, the other from the contact looked up by the new owner's id.
                var notice = new ExpelNotice<string, long, string, long, string>(StringResources.ReadPrefixedString(165170), RegistrationInfoStore.SelfUserID, SingletonLazy<SquareApiManager>.Instance.SelfContact.DisplayName, newOwnerId, SingletonLazy<SquareApiManager>.Instance.GetContact(newOwnerId).DisplayName);
                eventTypeList.Add(notice);
                var chatMsg = Newtonsoft.Json.JsonConvert.SerializeObject(eventTypeList);

                var msgId = UniqueId.Value;
                // The sent time here is the reply's SentTime plus one. The message is saved under
                // the chatroom id given at construction, not the id in the reply.
                var newMsg = InboxEntry.CreateBuilder()
                    .SetChatroomId(chatroomId)
                    .SetMsgId(msgId)
                    .SetMsgType(MsgType.NOTI)
                    .SetChatMsg(chatMsg)
                    .SetSentTime(Reply.Message.SentTime + 1)
                    .SetSender(RegistrationInfoStore.SelfUserID)
                    .Build();
                if(newMsg != null) {
                    ChatMessageStore.SaveReceivedMessage(chatroomId, newMsg);
                }
            } else {
                session.OnOwnerChanged(session.Owner, newOwnerId, false, reply.Result.Code);
                AppLog.Info(StringResources.ReadPrefixedString(165197), (TcpResultCode)reply.Result.Code, reply.ChatroomId);
            }
        }
    }
}
