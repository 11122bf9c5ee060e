// Stores a bool as the integer 1 or 0.
namespace evlaVo.Messenger.SquareApi.Persistance.Serializer
{
    using System;
    using System.Globalization;

    public class BooleanPersistanceSerializer : IPersistanceSerializer
    {
        public object Serialize(object item)
        {
            return Convert.ToBoolean(item, CultureInfo.InvariantCulture) ? 1L : 0L;
        }

        public object Deserialize(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return false;
            }
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }
    }
}
