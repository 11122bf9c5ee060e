/*
 * Defines string constants for custom content types and two small JSON models whose fields map to
 * the keys named in their DataMember attributes, each defaulting to an empty string.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System.Runtime.Serialization;

namespace evlaVo.Messenger.SquareApi.Model
{
    /// <summary>
    /// Being const, these values are compiled into any assembly that uses them, so changing one
    /// means rebuilding those callers too.
    /// </summary>
    public class NCustomType
    {
        public const string Poll = "poll";
        public const string ChatBot = "chatbot";
        public const string ChatBotList = "chatbotList";
        public const string Messaging = "messaging";
        public const string MessagingList = "messagingList";
        public const string VChatReserve = "vchatReserve";
        public const string VChatReserveStart = "vchatReserveStart";
        public const string Reply = "reply";
    }

    /// <summary>
    /// The C# field names mirror the abbreviated JSON keys as they stand.
    /// </summary>
    [DataContract]
    public class ResponseVO : BaseJsonEntry
    {
        [DataMember(Name = "rspsExmpId")]
        public string RspsExmpId = string.Empty;
        [DataMember(Name = "srvyRspsCn")]
        public string SrvyRspsCn = string.Empty;
    }

    /// <summary>
    /// The lowercase field names match the JSON keys index and type exactly.
    /// </summary>
    [DataContract]
    public class PainInfo : BaseJsonEntry
    {
        [DataMember(Name = "index")]
        public string index = string.Empty;
        [DataMember(Name = "type")]
        public string type = string.Empty;
    }
}
