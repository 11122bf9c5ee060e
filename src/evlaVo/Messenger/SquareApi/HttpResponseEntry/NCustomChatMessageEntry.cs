// Custom (card) chat message and the reply message carried in it.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// NCustomData and NCustomDataList stay raw (JSON text or parsed JSON values); the JSONString
    /// parsers read them further.
    /// </summary>
    [DataContract]
    public class NCustomChatMessageEntry : BaseJsonEntry
    {
        [DataMember(Name = "nCustomType")]
        public string NCustomType = string.Empty;

        [DataMember(Name = "nCustomData")]
        public object NCustomData;

        [DataMember(Name = "nCustomDataList")]
        public object NCustomDataList;
    }

    [DataContract]
    public class NCustomReplyMessageEntry : BaseJsonEntry
    {
        [DataMember(Name = "message")]
        public ReplyMessage Message = new ReplyMessage();

        [DataContract]
        public class ReplyMessage : BaseJsonEntry
        {
            [DataMember(Name = "msgType")]
            public int MsgType;

            [DataMember(Name = "content")]
            public string Content = string.Empty;
        }
    }

    /// <summary>
    /// The quoted original messages of a reply, each in the reply message form.
    /// </summary>
    [DataContract]
    public class NCustomReplyOriginalMessageEntry : BaseJsonEntry
    {
        [DataMember(Name = "nCustomData")]
        public IEnumerable<NCustomReplyMessageEntry> NCustomData = new List<NCustomReplyMessageEntry>();
    }
}
