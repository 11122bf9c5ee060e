// JSON texts of the chat and HTTP layers to and from their entry classes (Newtonsoft.Json).
namespace evlaVo.Messenger.SquareApi.Util
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.Utility.Log;

    public static class JSONString
    {
        // The request body as a JSON object.
        public static string Get(IDictionary<string, object> body)
        {
            return JsonConvert.SerializeObject(body);
        }

        // The parsed text, or null (default) when it is empty or not JSON of that shape.
        public static T ParseContent<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }

            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException ex)
            {
                AppLog.Debug("JSONString.ParseContent<{0}>: {1}", typeof(T).Name, ex.Message);
                return default(T);
            }
        }

        // A notification chat message holds a list of notifications (or a single one).
        public static List<NotificationChatMessageEntry> ParseNotiMessage(string json)
        {
            if (json != null && !json.TrimStart().StartsWith("["))
            {
                NotificationChatMessageEntry single = ParseContent<NotificationChatMessageEntry>(json);
                return single == null ? new List<NotificationChatMessageEntry>() : new List<NotificationChatMessageEntry> { single };
            }

            return ParseContent<List<NotificationChatMessageEntry>>(json) ?? new List<NotificationChatMessageEntry>();
        }

        public static MediaChatMessageEntry ParseMediaMessage(string json)
        {
            return ParseContent<MediaChatMessageEntry>(json);
        }

        // Its callers read NCustomType at once: content of another kind (a notice's list) gives an
        // entry with no type.
        public static NCustomChatMessageEntry ParseNCustomMessage(string json)
        {
            return ParseContent<NCustomChatMessageEntry>(json) ?? new NCustomChatMessageEntry();
        }

        public static NCustomChatbotMessageEntry ParseNCustomChatbotMessage(object data)
        {
            return FromData<NCustomChatbotMessageEntry>(data);
        }

        public static NCustomReplyMessageEntry ParseNCustomReplyMessageEntry(object data)
        {
            return FromData<NCustomReplyMessageEntry>(data);
        }

        public static NCustomReplyOriginalMessageEntry ParseNCustomReplyOriginalMessageEntry(object data)
        {
            return FromData<NCustomReplyOriginalMessageEntry>(data);
        }

        public static ImportantMessageContentsEntry ParseImportantMessageContentEntry(string json)
        {
            return ParseContent<ImportantMessageContentsEntry>(json);
        }

        public static AnnouncementMessageEntry ParseAnnouncementContent(string json)
        {
            return ParseContent<AnnouncementMessageEntry>(json);
        }

        // Custom message data arrives as a JSON text or as an already parsed JSON value.
        private static T FromData<T>(object data)
        {
            if (data == null)
            {
                return default(T);
            }

            string text = data as string;
            if (text != null)
            {
                return ParseContent<T>(text);
            }

            JToken token = data as JToken ?? JToken.FromObject(data);
            return token.ToObject<T>();
        }
    }
}
