// Stores a value of type T as JSON text.
namespace evlaVo.Messenger.SquareApi.Persistance.Serializer
{
    using System;
    using Newtonsoft.Json;

    public class JsonPersistanceSerializer<T> : IPersistanceSerializer
    {
        public object Serialize(object item)
        {
            return item == null ? null : JsonConvert.SerializeObject(item);
        }

        public object Deserialize(object value)
        {
            return value == null || value == DBNull.Value ? default(T) : Deserializer.FromJson<T>(Convert.ToString(value));
        }
    }
}
