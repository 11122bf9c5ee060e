using Newtonsoft.Json;

namespace Presence2
{
    /// <summary>
    /// A local room notice with two data values (e.g. the title change notice); keys as in
    /// ExpelNotice.
    /// </summary>
    internal sealed class NicknameNotificationPayload<TType, TUserId, TData1, TData2>
    {
        internal NicknameNotificationPayload(TType type, TUserId userId, TData1 data1, TData2 data2)
        {
            Type = type;
            UserId = userId;
            Data1 = data1;
            Data2 = data2;
        }

        [JsonProperty("type")]
        public TType Type { get; private set; }

        [JsonProperty("userId")]
        public TUserId UserId { get; private set; }

        [JsonProperty("data1")]
        public TData1 Data1 { get; private set; }

        [JsonProperty("data2")]
        public TData2 Data2 { get; private set; }
    }
}
