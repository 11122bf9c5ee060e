// Marks a property as a stored column: its column name, the serializer between the property
// value and the stored value, and whether it is the row's key.
namespace evlaVo.Messenger.SquareApi.Persistance
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class PersistancePropertyAttribute : Attribute
    {
        public PersistancePropertyAttribute(string columnName)
            : this(columnName, null)
        {
        }

        public PersistancePropertyAttribute(string columnName, Type serializerType)
        {
            ColumnName = columnName;
            SerializerType = serializerType;
        }

        public string ColumnName { get; private set; }

        // An IPersistanceSerializer type, or null to store the value as it is.
        public Type SerializerType { get; private set; }

        public bool IsKey { get; set; }
    }
}
