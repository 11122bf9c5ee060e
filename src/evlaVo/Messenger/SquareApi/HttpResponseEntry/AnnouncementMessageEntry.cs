/*
 * Data contracts for an announcement message as the server sends it: AnnouncementMessageEntry
 * carries the routing fields (sender, receiver, message id and the chat and message types) and
 * nests an AnnouncementMessage, which in turn nests an AnnouncementMessageContent. Json.NET reads
 * the JsonProperty names and a DataContract serializer reads the DataMember names, and both sets
 * of names are the same keys. The two nested classes carry only DataMember names, which Json.NET
 * also honours on a DataContract class.
 */
using System;
using System.Runtime.Serialization;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    [DataContract]
    public class AnnouncementMessageEntry : BaseJsonEntry
    {
        /// <summary>
        ///     채팅 유형(send_type)
        /// </summary>
        [JsonProperty("chatType")]
        [DataMember(Name = "chatType")]
        public ChatType ChatType;

        /// <summary>
        ///     메세지 본문입니다.
        /// </summary>
        [DataMember(Name = "message")]
        [JsonProperty("message")]
        public AnnouncementMessage Message;

        /// <summary>
        ///     메시지 식별자
        /// </summary>
        [JsonProperty("msgID")]
        [DataMember(Name = "msgID")]
        public Int64 MessageId;

        /// <summary>
        ///     메시지 타입 (msg_type)
        /// </summary>
        [JsonProperty("msgType")]
        [DataMember(Name = "msgType")]
        public MsgType MessageType;

        /// <summary>
        ///     수신자 ID
        /// </summary>
        [DataMember(Name = "receiverID")]
        [JsonProperty("receiverID")]
        public Int64 ReceiverId;

        /// <summary>
        ///     발신자 ID
        /// </summary>
        [JsonProperty("senderID")]
        [DataMember(Name = "senderID")]
        public Int64 SenderId;

        /// <summary>
        ///     발신자 명
        /// </summary>
        [DataMember(Name = "senderName")]
        [JsonProperty("senderName")]
        public string SenderName;

        /// <summary>
        ///     메시지가 전송된 시점의 타임스탬프
        /// </summary>
        [DataMember(Name = "sentTime")]
        [JsonProperty("sentTime")]
        public Int64 SentTime;

        /// <summary>
        ///     메시지가 서버에 접수된 Datetime 포맷
        /// </summary>
        public DateTime SentTimeDT
        {
            get
            {
                // Converted from SentTime by Timestamp.TimestampToDateTime on every read. It has
                // no DataMember, so it is left out when the entry is serialized.
                return Timestamp.TimestampToDateTime(SentTime);
            }
        }
    }

    [DataContract]
    public class AnnouncementMessage : BaseJsonEntry
    {
        [DataMember(Name = "type")]
        public string Type;

        [DataMember(Name = "content")]
        public string Content;

        /// <summary>
        /// This is a separate key from "content": content is a plain string, while contents is an
        /// object holding text and title.
        /// </summary>
        [DataMember(Name = "contents")]
        public AnnouncementMessageContent Contents;

    }

    [DataContract]
    public class AnnouncementMessageContent : BaseJsonEntry
    {
        [DataMember(Name = "text")]
        public string Text;

        [DataMember(Name = "title")]
        public string Title;

    }
}
