// Stores an enum by its member name, which Enum.Parse reads back; the stored name is what
// Deserialize returns, as the enum type is known only to the reader.
namespace evlaVo.Messenger.SquareApi.Persistance.Serializer
{
    using System;

    public class EnumPersistanceSerializer : IPersistanceSerializer
    {
        public object Serialize(object item)
        {
            return item == null ? null : item.ToString();
        }

        public object Deserialize(object value)
        {
            return value == null || value == DBNull.Value ? null : Convert.ToString(value);
        }
    }
}
