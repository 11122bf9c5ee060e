// Writes of chat message rows that the stores make outside the persisters' change tracking.
namespace evlaVo.Messenger.SquareApi.Persistance
{
    using System.Data.SQLite;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Persistance.Repository;
    using Presence2;

    internal sealed class MessageDb
    {
        private static readonly MessageDb instance = new MessageDb();

        private MessageDb()
        {
        }

        public static MessageDb Instance
        {
            get { return instance; }
        }

        // Stores the entry's Deleted flag in the row of its message table.
        public void UpdateDeleteMessage(BaseMessageEntry entry)
        {
            string table = TableMapper.GetTable(entry.GetType());
            PersistanceInfo index = PersistanceHelper.GetPersistanceIndex(entry);
            PersistanceInfo deleted = PersistanceHelper.GetPersistanceInfo(entry, PersistanceName.Common.Deleted);
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(
                SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Update, table, index.ColumnName, new[] { deleted.ColumnName }),
                new[]
                {
                    new SQLiteParameter(index.Parameterize, index.Serializer.Serialize(index.Value)),
                    new SQLiteParameter { Value = deleted.Serializer.Serialize(deleted.Value) },
                });
        }
    }
}
