// Reply of the reserved message sync: the messages sent and the ones that failed.
namespace Presence2
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

    [DataContract]
    internal class ChatMessageSyncEntry : BaseJsonEntry
    {
        [DataMember(Name = "messages")]
        public IEnumerable<InternalMessage> Messages = new List<InternalMessage>();

        [DataMember(Name = "failedMessages")]
        public IEnumerable<InternalMessage> FailedMessages = new List<InternalMessage>();

        /// <summary>
        /// Keys shared with the message list reply keep its names.
        /// </summary>
        [DataContract]
        public class InternalMessage : BaseJsonEntry
        {
            [DataMember(Name = "msgid")]
            public long MsgId;

            [DataMember(Name = "msgtype")]
            public MsgType MessageType;

            [DataMember(Name = "msgbody")]
            public string MsgBody = string.Empty;

            [DataMember(Name = "sender")]
            public long SenderId;

            [DataMember(Name = "registerTimeUtms")]
            public long RegisterTimeUtms;

            [DataMember(Name = "reservedTimeUtms")]
            public long ReservedTimeUtms;
        }
    }
}
