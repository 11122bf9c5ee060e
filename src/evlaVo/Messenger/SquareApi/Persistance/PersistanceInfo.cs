// One stored property of an object: its column, its current value and how that value is stored.
namespace evlaVo.Messenger.SquareApi.Persistance
{
    using evlaVo.Messenger.SquareApi.Persistance.Serializer;

    public class PersistanceInfo
    {
        public string PropertyName { get; internal set; }

        public string ColumnName { get; internal set; }

        // The property value when the info was taken; callers may replace it before serializing.
        public object Value { get; set; }

        public IPersistanceSerializer Serializer { get; internal set; }

        public bool IsValueType { get; internal set; }

        // The name of the SQL parameter that carries this column's value, e.g. "@MessageId".
        public string Parameterize
        {
            get { return Presence2.SqliteDatabase.SqliteRunner.PARAMETERIZED_PREFIX + ColumnName; }
        }
    }
}
