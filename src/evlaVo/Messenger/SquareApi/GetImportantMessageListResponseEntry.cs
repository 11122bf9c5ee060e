// Important (pinned) message list reply, and the contents JSON stored with each important message.
namespace evlaVo.Messenger.SquareApi
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    /// <summary>
    /// Paged: hasmore is "true" or "false" as text.
    /// </summary>
    [DataContract]
    public class GetImportantMessageListResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "importantMessageInfoEntryList")]
        public IEnumerable<ImportantMessageInfoEntry> ImportantMessageInfoEntryList = new List<ImportantMessageInfoEntry>();

        [DataMember(Name = "hasmore")]
        public string hasmore = "false";
    }

    /// <summary>
    /// msgInfo holds the ImportantMessageContentsEntry JSON of the message.
    /// </summary>
    [DataContract]
    public class ImportantMessageInfoEntry : BaseJsonEntry
    {
        [DataMember(Name = "chatroomId")]
        public long chatroomId;

        [DataMember(Name = "msgId")]
        public long msgId;

        [DataMember(Name = "alarmTime")]
        public long alarmTime;

        [DataMember(Name = "createTime")]
        public long createTime;

        [DataMember(Name = "msgInfo")]
        public string msgInfo = string.Empty;
    }

    /// <summary>
    /// The message as registered; its JSON text (ToString) is what travels as msgInfo.
    /// </summary>
    [DataContract]
    public class ImportantMessageContentsEntry : BaseJsonEntry
    {
        [DataMember(Name = "msgId")]
        public long MsgId;

        [DataMember(Name = "msgType")]
        public int MsgType;

        [DataMember(Name = "content")]
        public string Content = string.Empty;

        [DataMember(Name = "sender")]
        public long Sender;

        [DataMember(Name = "sentTime")]
        public long SentTime;

        [DataMember(Name = "senderLocalName")]
        public string SenderLocalName = string.Empty;

        [DataMember(Name = "senderGlobalName")]
        public string SenderGlobalName = string.Empty;

        [DataMember(Name = "senderProfileUrl")]
        public string SenderProfileUrl = string.Empty;
    }
}
