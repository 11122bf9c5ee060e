// The in-memory store of persisted objects: a ConcurrentDictionary whose Remove and ClearAll
// also delete the stored rows of the value type's tables while the local database is open.
namespace evlaVo.Messenger.SquareApi.Persistance
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using evlaVo.Messenger.SquareApi.Persistance.Repository;
    using Presence2;

    public class PersistanceConcurrentDictionary<TKey, TValue> : ConcurrentDictionary<TKey, TValue>
    {
        // Throws ArgumentException when the key is already present, like IDictionary.Add.
        public void Add(TKey key, TValue value)
        {
            ((IDictionary<TKey, TValue>)this).Add(key, value);
        }

        public bool Remove(TKey key)
        {
            TValue value;
            if (!TryRemove(key, out value))
            {
                return false;
            }
            if (SqliteDatabase.SqliteRunner.IsOpen)
            {
                foreach (TableMapper.Table table in TableMapper.Of(typeof(TValue)))
                {
                    PersistanceInfo index = PersistanceHelper.GetPersistanceIndex(value);
                    SqliteDatabase.SqliteRunner.ExecuteNonQuery(
                        SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Delete, table.Name, index.ColumnName),
                        new[] { new SQLiteParameter(index.Parameterize, index.Serializer.Serialize(index.Value)) });
                }
            }
            return true;
        }

        // Empties the dictionary and the value type's tables.
        public void ClearAll()
        {
            Clear();
            if (SqliteDatabase.SqliteRunner.IsOpen)
            {
                foreach (TableMapper.Table table in TableMapper.Of(typeof(TValue)))
                {
                    SqliteDatabase.SqliteRunner.ExecuteNonQuery("DELETE FROM [" + table.Name + "]");
                }
            }
        }
    }
}
