/*
 * Mirrors MessageSyncEntry objects into a SQLite sync-store table through PersistanceHelper column
 * metadata. Attaching inserts or replaces an entry's row, and from then on each PropertyChanged
 * event writes just that property's column to the row matched by the entry's index column.
 * Detaching unsubscribes and then runs UpdateEntry, while StopTracking only unsubscribes.
 * LoadEntries rebuilds entries from every table row into MessageSyncStore.LastSyncMessageStorage
 * and subscribes each one, so loaded entries get the same per-property writes.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using evlaVo.Messenger.SquareApi.Configuration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Repository;

namespace Presence2
{
    internal static class MessageSyncPersistence
    {
        /// <summary>
        /// The row is inserted before subscribing, so it exists before any change handler issues an
        /// UPDATE against it; a null entry is ignored.
        /// </summary>
        public static void AttachEntry(MessageSyncEntry entry)
        {
            if (entry == null) return;

            InsertEntry(entry);
            entry.PropertyChanged += PropertyChanged;
        }

        public static void DetachEntry(MessageSyncEntry entry)
        {
            if (entry == null) return;

            // Unsubscribing comes first, so no change-driven write runs after this final update.
            entry.PropertyChanged -= PropertyChanged;
            UpdateEntry(entry);
        }

        /// <summary>
        /// Unlike DetachEntry, nothing is written, so the row keeps whatever was last persisted.
        /// </summary>
        public static void StopTracking(MessageSyncEntry entry)
        {
            if (entry == null) return;

            entry.PropertyChanged -= PropertyChanged;
        }

        /// <summary>
        /// Builds a column-name map from every persisted property; Dictionary.Add throws if two
        /// properties report the same column name. InsertOrReplace lets re-attaching an entry
        /// overwrite its existing row.
        /// </summary>
        public static void InsertEntry(MessageSyncEntry entry)
        {
            var persistanceInfo = new Dictionary<string, PersistanceInfo>();
            var columns = PersistanceHelper.GetPersistanceProperties(entry);
            foreach (var column in columns)
            {
                var info = PersistanceHelper.GetPersistanceInfo(entry, column);
                persistanceInfo.Add(info.ColumnName, info);
            }
            SqliteDatabase.SqliteRunner.InsertOrReplace(SchemaMetaData.Current.DBConfigInfo.Messenger.SyncStore, persistanceInfo);
        }

        public static void UpdateEntry(MessageSyncEntry entry)
        {
            var indexInfo = PersistanceHelper.GetPersistanceIndex(entry);

            // A runner-built Update for the sync store keyed on ChatroomID, bound only to the
            // serialized index value.
            var updateCommand = SqliteDatabase.SqliteRunner.CreateQuery(CommandQueryType.Update, SchemaMetaData.Current.DBConfigInfo.Messenger.SyncStore, "ChatroomID");
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(updateCommand, new SQLiteParameter[] { new SQLiteParameter(indexInfo.Parameterize, indexInfo.Serializer.Serialize(indexInfo.Value)), });

            var commandText = "UPDATE [MessageSyncStore] SET " + indexInfo.ColumnName + " = @" + indexInfo.ColumnName + " WHERE " + indexInfo.ColumnName + " = @" + indexInfo.ColumnName;
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(commandText, new SQLiteParameter[] {
                    new SQLiteParameter("@" + indexInfo.ColumnName, indexInfo.Serializer.Serialize(indexInfo.Value)),
                });
        }

        /// <summary>
        /// Writes only the changed property: the event's PropertyName picks the column, and the row
        /// is found by the entry's index value, both serialized the same way InsertEntry serializes
        /// them.
        /// </summary>
        private static void PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var entry = sender as MessageSyncEntry;
            var info = PersistanceHelper.GetPersistanceInfo(entry, e.PropertyName);
            var indexInfo = PersistanceHelper.GetPersistanceIndex(entry);

            var commandText = $"UPDATE [MessageSyncStore] SET {info.ColumnName} = @{info.ColumnName} WHERE {indexInfo.ColumnName} = @{indexInfo.ColumnName}";

            SqliteDatabase.SqliteRunner.ExecuteNonQuery(commandText, new SQLiteParameter[] {
                    new SQLiteParameter("@" + info.ColumnName, info.Serializer.Serialize(info.Value)),
                    new SQLiteParameter("@" + indexInfo.ColumnName, indexInfo.Serializer.Serialize(indexInfo.Value)),
                });
        }

        /// <summary>
        /// Every row in the table becomes a tracked entry; column values are converted through
        /// DelegateHooks before construction.
        /// </summary>
        public static void LoadEntries()
        {
            var table = SqliteDatabase.SqliteRunner.GetTableAsDatatable(SchemaMetaData.Current.DBConfigInfo.Messenger.SyncStore);
            foreach (DataRow row in table.Rows)
            {
                var tenant = DelegateHooks.ToInt64(row["TenantID"]);
                var chatroomID = DelegateHooks.ToInt64(row["ChatroomID"]);
                var version = DelegateHooks.ToText(row["LastSyncSupportVersion"]);
                var online = DelegateHooks.ToInt64(row["LastSyncOnline"]);
                var messagegb = DelegateHooks.ToInt64(row["LastSyncMessagegb"]);
                var initChatMGR = DelegateHooks.ToBoolean(row["InitChatMgrfg"]);

                var entry = new MessageSyncEntry(tenant, chatroomID, version, online, messagegb, initChatMGR);
                // The indexer overwrites, so when two rows share a ChatroomID, the later row's
                // entry is the one kept in storage.
                MessageSyncStore.LastSyncMessageStorage[entry.ChatroomID] = entry;
                entry.PropertyChanged += PropertyChanged;
            }
        }
    }
}
