// Turns stored text back into values.
namespace evlaVo.Messenger.SquareApi.Persistance.Serializer
{
    using System;
    using Newtonsoft.Json;

    public static class Deserializer
    {
        // Empty text gives default(T).
        public static T FromJson<T>(string json)
        {
            return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }

        public static T ToEnum<T>(string name) where T : struct
        {
            return (T)Enum.Parse(typeof(T), name);
        }
    }
}
