// Chat room notice reply; the first message is the current notice.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class MsgCtxChatNoticeResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "chatroomid")]
        public long Chatroomid;

        [DataMember(Name = "messages")]
        public IEnumerable<InternalMessage> Messages = new List<InternalMessage>();

        /// <summary>
        /// Keys as in the message list reply, plus the translated text.
        /// </summary>
        [DataContract]
        public class InternalMessage : BaseJsonEntry
        {
            [DataMember(Name = "sender")]
            public long SenderId;

            [DataMember(Name = "msgtmsp")]
            public long Timestamp;

            [DataMember(Name = "msgbody")]
            public string Content = string.Empty;

            [DataMember(Name = "msgbodytrans")]
            public string ContentTrans = string.Empty;
        }
    }
}
