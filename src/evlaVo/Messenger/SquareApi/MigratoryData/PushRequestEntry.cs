/*
 * Data contract for a push notification about a chat message. It maps camelCase JSON keys to the
 * sender, receiver, device, chatroom and message ids, the send time, the message, notification and
 * chat types, the truncated and active flags, and the sender name and message text.
 */
using System.Runtime.Serialization;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.MigratoryData
{
    [DataContractAttribute]
    public class PushRequestEntry : BaseJsonEntry
    {
        /// <summary>
        /// Each DataMember Name is the exact key on the wire, so renaming a C# field does not
        /// change the JSON format.
        /// </summary>
        [DataMemberAttribute(Name = "truncated")]
        public bool Truncated;

        [DataMemberAttribute(Name = "sentTime")]
        public long SentTime;

        [DataMemberAttribute(Name = "msgType")]
        public MsgType MessageType;

        [DataMemberAttribute(Name = "active")]
        public bool Active;

        [DataMemberAttribute(Name = "notiType")]
        public NotiType NotiType;

        [DataMemberAttribute(Name = "senderID")]
        public long SenderID;

        [DataMemberAttribute(Name = "msgID")]
        public long MsgID;

        [DataMemberAttribute(Name = "chatroomID")]
        public long ChatroomID;

        [DataMemberAttribute(Name = "receiverID")]
        public long ReceiverID;


        [DataMemberAttribute(Name = "deviceID")]
        public long DeviceID;

        [DataMemberAttribute(Name = "chatType")]
        public ChatType ChatType;

        [DataMemberAttribute(Name = "sender")]
        public string Sender = string.Empty;

        [DataMemberAttribute(Name = "message")]
        public string Message = string.Empty;
    }
}
