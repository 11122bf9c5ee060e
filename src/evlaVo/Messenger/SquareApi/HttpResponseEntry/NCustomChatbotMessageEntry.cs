namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    // The card of a chatbot's custom message: its style and a table of input rows.
    [DataContract]
    public class NCustomChatbotMessageEntry : BaseJsonEntry
    {
        [DataMember(Name = "style")]
        public string Style;

        [DataMember(Name = "table")]
        public ChatbotTable Table;

        [DataContract]
        public class ChatbotTable
        {
            [DataMember(Name = "input")]
            public List<ChatbotRow> Input = new List<ChatbotRow>();
        }

        [DataContract]
        public class ChatbotRow
        {
            [DataMember(Name = "cols")]
            public List<ChatbotCol> Cols = new List<ChatbotCol>();
        }

        [DataContract]
        public class ChatbotCol
        {
            [DataMember(Name = "content")]
            public string Content;
        }
    }
}
