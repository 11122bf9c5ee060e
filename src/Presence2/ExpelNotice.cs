using Newtonsoft.Json;

namespace Presence2
{
    /// <summary>
    /// A local room notice (a NOTI message body item). Serialized with the keys that
    /// NotificationChatMessageEntry reads back: type, userId, data1, data2, data3.
    /// </summary>
    internal sealed class ExpelNotice<TType, TUserId, TData1, TData2, TData3>
    {
        internal ExpelNotice(TType type, TUserId userId, TData1 data1, TData2 data2, TData3 data3)
        {
            Type = type;
            UserId = userId;
            Data1 = data1;
            Data2 = data2;
            Data3 = data3;
        }

        [JsonProperty("type")]
        public TType Type { get; private set; }

        [JsonProperty("userId")]
        public TUserId UserId { get; private set; }

        [JsonProperty("data1")]
        public TData1 Data1 { get; private set; }

        [JsonProperty("data2")]
        public TData2 Data2 { get; private set; }

        [JsonProperty("data3")]
        public TData3 Data3 { get; private set; }
    }
}
