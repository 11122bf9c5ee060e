/*
 * Keeps a SQLite table of chatroom announcement entries in step with the in-memory entries.
 * AttachEntry inserts a row and then subscribes to the entry's change event, DetachEntry
 * unsubscribes and deletes the row, and StopWatchingEntry only unsubscribes. LoadAllEntries reads
 * the stored rows, rebuilds entries, subscribes each one and passes the list to the info store.
 * The shared handler turns each batch of property changes into a single UPDATE of the matching
 * columns, keyed by FIELD_UID.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Data.SQLite;
using evlaVo.Messenger.SquareApi.Persistance;
using InfoStore = evlaVo.Messenger.SquareApi.InfoStore;
using Repository = evlaVo.Messenger.SquareApi.Persistance.Repository;

namespace Presence2
{
    internal static class AnnouncementPersistence
    {
        private const string TableName = "TB_ChatroomAnnouncement";

        public static void AttachEntry(InfoStore.ChatroomAnnouncementPersistanceEntry item)
        {
            if (item == null)
            {
                return;
            }

            // The row is inserted before subscribing, so if InsertEntry throws, the exception
            // propagates and the entry is never watched.
            InsertEntry(item);
            item.PropertyChanged += item_PropertyChanged;
        }

        public static void DetachEntry(InfoStore.ChatroomAnnouncementPersistanceEntry item)
        {
            if (item == null)
            {
                return;
            }

            // Unsubscribing first means later changes to this entry no longer issue updates
            // against a row that is being deleted.
            item.PropertyChanged -= item_PropertyChanged;
            DeleteEntry(item);
        }

        public static void StopWatchingEntry(InfoStore.ChatroomAnnouncementPersistanceEntry item)
        {
            if (item == null)
            {
                return;
            }

            // Only stops persisting changes; the entry's row stays in the table.
            item.PropertyChanged -= item_PropertyChanged;
        }

        public static void InsertEntry(InfoStore.ChatroomAnnouncementPersistanceEntry item)
        {
            try
            {
                // Keyed by column name, so two properties mapping to the same column make Add
                // throw, which is logged and rethrown below.
                Dictionary<string, PersistanceInfo> infoDic =
                    new Dictionary<string, PersistanceInfo>();

                List<string> properties =
                    PersistanceHelper.GetPersistanceProperties(item);

                PersistanceInfo persistanceInfo;
                foreach (string propName in properties)
                {
                    persistanceInfo = PersistanceHelper.GetPersistanceInfo(item, propName);
                    infoDic.Add(persistanceInfo.ColumnName, persistanceInfo);
                }

                SqliteDatabase.SqliteRunner.Insert(TableName, infoDic);
            }
            catch (Exception exception)
            {
                evlaVo.Messenger.Utility.Log.AppLog.Error(exception.ToString());
                // Rethrown after logging, unlike the load and update paths, so callers such as
                // AttachEntry see the failure.
                throw;
            }
        }

        public static void DeleteEntry(InfoStore.ChatroomAnnouncementPersistanceEntry item)
        {
            try
            {
                // The index property's serialized value is bound to @index and matched against
                // FIELD_UID.
                PersistanceInfo pindex = PersistanceHelper.GetPersistanceIndex(item);

                string strSQL = SqliteDatabase.SqliteRunner.CommonSql(Repository.CommandQueryType.Delete, TableName, "WHERE FIELD_UID=@index");
                SqliteDatabase.SqliteRunner.ExecuteNonQuery(strSQL, new SQLiteParameter[] { new SQLiteParameter("@index", pindex.Serializer.Serialize(pindex.Value)) });
            }
            catch (Exception exception)
            {
                evlaVo.Messenger.Utility.Log.AppLog.Error(exception.ToString());
                throw;
            }
        }

        public static void LoadAllEntries()
        {
            try
            {
                List<InfoStore.ChatroomAnnouncementPersistanceEntry> list =
                    new List<InfoStore.ChatroomAnnouncementPersistanceEntry>();

                // Rows are read in FIELD_CREATED_DATE order, and the list passed to the store
                // keeps that order.
                System.Data.DataTable dt =
                    SqliteDatabase.SqliteRunner.Query(string.Format("SELECT * FROM {0} ORDER BY FIELD_CREATED_DATE", TableName));
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    try
                    {
                        long uId = DelegateHooks.ToInt64(dr["FIELD_UID"]);
                        // The announcement and chatroom ids fall back to 0 when conversion throws,
                        // so such a row is still loaded; a failure on the uid, read flag, detail
                        // or date skips the whole row through the catch below.
                        long annoId = 0;
                        try
                        {
                            annoId = DelegateHooks.ToInt64(dr["FIELD_ANNO_ID"]);
                        }
                        catch { }
                        long chatRoomId = 0;
                        try
                        {
                            chatRoomId = DelegateHooks.ToInt64(dr["FIELD_CHATROOM_ID"]);
                        }
                        catch { }
                        bool isRead = DelegateHooks.ToBoolean(dr["FIELD_IS_READ"]);
                        string detail = DelegateHooks.ToText(dr["FIELD_DETAIL"]);
                        string createdDate = DelegateHooks.ToText(dr["FIELD_CREATED_DATE"]);
                        InfoStore.ChatroomAnnouncementPersistanceEntry mi =
                            new InfoStore.ChatroomAnnouncementPersistanceEntry(
                                uId,
                                annoId,
                                chatRoomId,
                                detail,
                                createdDate,
                                isRead
                                );
                        if (mi != null)
                        {
                            list.Add(mi);

                            // Loaded entries are watched so that later edits are written back to
                            // their rows.
                            mi.PropertyChanged += item_PropertyChanged;
                        }
                    }
                    catch (Exception exception)
                    {
                        // A bad row is logged and skipped, and loading continues with the next
                        // row.
                        evlaVo.Messenger.Utility.Log.AppLog.Error(exception.ToString());
                    }
                }

                InfoStore.ChatroomAnnouncementInfoStore.Load(list);
            }
            catch (Exception exception)
            {
                // If the query itself fails, the store's Load is never called and the error is
                // only logged, not rethrown.
                evlaVo.Messenger.Utility.Log.AppLog.Error(exception.ToString());
            }
        }

        /// <summary>
        /// Receives the whole batch of changed properties and writes them all in one UPDATE
        /// statement.
        /// </summary>
        static void item_PropertyChanged(object sender, List<System.ComponentModel.PropertyChangedEventArgs> changedArgsList)
        {
            try
            {
                InfoStore.ChatroomAnnouncementPersistanceEntry item = sender as InfoStore.ChatroomAnnouncementPersistanceEntry;
                PersistanceInfo pindex = PersistanceHelper.GetPersistanceIndex(item);

                List<string> dbCols = new List<string>();
                List<SQLiteParameter> sqliteParams;

                // @index comes first; the column list and the @p names are then built in matching
                // order. For example, changes to two properties give dbCols [colA, colB] and the
                // parameters @index, @p0 and @p1.
                sqliteParams = new List<SQLiteParameter>()
                {
                    new SQLiteParameter(){ ParameterName="@index", Value=pindex.Serializer.Serialize(pindex.Value)} ,
                };

                for (int i = 0; i < changedArgsList.Count; i++)
                {
                    PersistanceInfo pinfo =
                        PersistanceHelper.GetPersistanceInfo(item, changedArgsList[i].PropertyName);
                    dbCols.Add(pinfo.ColumnName);
                    sqliteParams.Add(
                        new SQLiteParameter()
                        {
                            ParameterName = string.Format("@p{0}", i),
                            Value = pinfo.Serializer.Serialize(pinfo.Value)
                        }
                        );
                }

                string strSQL = SqliteDatabase.SqliteRunner.CommonSql(Repository.CommandQueryType.Update, TableName, "WHERE FIELD_UID=@index", dbCols);
                SqliteDatabase.SqliteRunner.ExecuteNonQuery(strSQL, sqliteParams);
            }
            catch (Exception exception)
            {
                // Failures are logged and swallowed, so a failed update leaves the row stale
                // without notifying the caller.
                evlaVo.Messenger.Utility.Log.AppLog.Error(exception.ToString());
            }
        }
    }
}
