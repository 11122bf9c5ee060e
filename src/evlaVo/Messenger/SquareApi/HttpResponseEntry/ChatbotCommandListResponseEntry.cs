// Chatbot replies: the command list of a bot and the chatbot contact list.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The commands are passed to listeners as they are; no member of a command is read here, so
    /// each keeps what the server sent in Fields.
    /// </summary>
    [DataContract]
    public class ChatbotCommandListResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "chatbotCommandList")]
        public IEnumerable<BotCommand> ChatbotCommandList = new List<BotCommand>();

        [DataContract]
        public class BotCommand : BaseJsonEntry
        {
            [JsonExtensionData]
            public IDictionary<string, JToken> Fields = new Dictionary<string, JToken>();
        }
    }

    [DataContract]
    public class ChatbotResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "chatbotList")]
        public IEnumerable<ChatbotEntry> ChatbotList;

        /// <summary>
        /// IsTop marks the administrator bot.
        /// </summary>
        [DataContract]
        public class ChatbotEntry : BaseJsonEntry
        {
            [DataMember(Name = "userID")]
            public long UserID;

            [DataMember(Name = "isTop")]
            public bool IsTop;
        }
    }
}
