// Reads a DataRow value as T; NULL gives default(T).
namespace evlaVo.Messenger.SquareApi.Persistance.Implement
{
    using System;
    using System.Globalization;

    internal static class Converter
    {
        public static T Convert<T>(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return default(T);
            }
            return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
