// Reads the [PersistanceProperty] marks of an object: which properties are stored, under which
// column, with which serializer, and which one is the key.
namespace evlaVo.Messenger.SquareApi.Persistance
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using evlaVo.Messenger.SquareApi.Persistance.Serializer;

    public static class PersistanceHelper
    {
        // Columns of a name/value table such as TB_ApplicationInfo: one row per stored field.
        public const string FIELD_NAME = "FIELD_NAME";
        public const string FIELD_VALUE = "FIELD_VALUE";

        private const BindingFlags AllMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private static readonly ConcurrentDictionary<Type, IPersistanceSerializer> serializers = new ConcurrentDictionary<Type, IPersistanceSerializer>();
        private static readonly IPersistanceSerializer plain = new PlainSerializer();

        // The names of the object's stored properties.
        public static List<string> GetPersistanceProperties(object item)
        {
            return GetStoredProperties(item.GetType()).Select(p => p.Name).ToList();
        }

        // Null when the object has no stored property of that name; the name may also be the
        // property's column name, which is what Session raises for its changes.
        public static PersistanceInfo GetPersistanceInfo(object item, string propertyName)
        {
            if (item == null || propertyName == null)
            {
                return null;
            }
            return GetPersistanceInfo(item, GetStoredProperties(item.GetType()).FirstOrDefault(p => p.Name == propertyName || GetAttribute(p).ColumnName == propertyName));
        }

        // item is null for a static property.
        public static PersistanceInfo GetPersistanceInfo(object item, PropertyInfo property)
        {
            PersistancePropertyAttribute attribute = property == null ? null : GetAttribute(property);
            if (attribute == null)
            {
                return null;
            }
            return new PersistanceInfo
            {
                PropertyName = property.Name,
                ColumnName = attribute.ColumnName,
                Value = property.GetValue(IsStatic(property) ? null : item, null),
                Serializer = GetSerializer(attribute.SerializerType),
                IsValueType = property.PropertyType.IsValueType,
            };
        }

        // The stored property marked IsKey, or null when the object has none.
        public static PersistanceInfo GetPersistanceIndex(object item)
        {
            if (item == null)
            {
                return null;
            }
            return GetPersistanceInfo(item, GetStoredProperties(item.GetType()).FirstOrDefault(p => GetAttribute(p).IsKey));
        }

        internal static IEnumerable<PropertyInfo> GetStoredProperties(Type type)
        {
            return type.GetProperties(AllMembers).Where(p => GetAttribute(p) != null && !IsStatic(p));
        }

        private static bool IsStatic(PropertyInfo property)
        {
            return (property.GetGetMethod(true) ?? property.GetSetMethod(true)).IsStatic;
        }

        internal static PersistancePropertyAttribute GetAttribute(PropertyInfo property)
        {
            return (PersistancePropertyAttribute)Attribute.GetCustomAttribute(property, typeof(PersistancePropertyAttribute), true);
        }

        private static IPersistanceSerializer GetSerializer(Type type)
        {
            if (type == null)
            {
                return plain;
            }
            return serializers.GetOrAdd(type, t => (IPersistanceSerializer)Activator.CreateInstance(t));
        }

        // Used where the attribute names no serializer: SQLite binds the value as it is.
        private sealed class PlainSerializer : IPersistanceSerializer
        {
            public object Serialize(object item)
            {
                return item;
            }

            public object Deserialize(object value)
            {
                return value == DBNull.Value ? null : value;
            }
        }
    }
}
