/*
 * Mirrors announcement entries in a SQLite table. Add inserts a row and then subscribes to the
 * entry's PropertyChanged, Remove unsubscribes and then deletes the row, and Unbind only
 * unsubscribes. Load reads every row, builds and subscribes an entry for each, and hands the whole
 * list to AnnouncementMessageStore. Insert, delete and load log any exception and rethrow it to
 * the caller.
 */
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance.Repository;
using evlaVo.Messenger.Utility.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;

namespace evlaVo.Messenger.SquareApi.Persistance.Implement
{
    public static class AnnouncementPersistance
    {
        private const string TableName = "TB_Announcement";

        /// <summary>
        /// The insert runs first, so if it throws, the exception propagates and the entry is never
        /// subscribed.
        /// </summary>
        public static void Add(AnnouncementPersistanceEntry item)
        {
            if (item == null) return;
            InsertAnnouncementEntry(item);
            // Subscribing the same handler twice makes it run twice, and each -= removes only one
            // subscription, so Add and Load must be balanced by Remove or Unbind.
            item.PropertyChanged += OnEntryPropertyChanged;
        }

        public static void Remove(AnnouncementPersistanceEntry item)
        {
            if (item == null) return;
            // The handler is detached before the delete, so the entry stays detached even if the
            // delete throws.
            item.PropertyChanged -= OnEntryPropertyChanged;
            RemoveAnnouncementEntry(item);
        }

        public static void Unbind(AnnouncementPersistanceEntry item)
        {
            if (item == null) return;
            item.PropertyChanged -= OnEntryPropertyChanged;
        }

        private static void OnEntryPropertyChanged(object sender, List<PropertyChangedEventArgs> changes)
        {
        }

        public static void InsertAnnouncementEntry(AnnouncementPersistanceEntry item)
        {
            try
            {
                // Maps each column name to its persistence info. Dictionary.Add throws if two
                // properties report the same column, and that error is logged and rethrown like
                // any other.
                Dictionary<string, PersistanceInfo> dictionary = new Dictionary<string, PersistanceInfo>();
                List<string> persistanceProperties = PersistanceHelper.GetPersistanceProperties(item);
                using (List<string>.Enumerator enumerator = persistanceProperties.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        string text = enumerator.Current;
                        PersistanceInfo persistanceInfo = PersistanceHelper.GetPersistanceInfo(item, text);
                        dictionary.Add(persistanceInfo.ColumnName, persistanceInfo);
                    }
                }
                Presence2.SqliteDatabase.SqliteRunner.InsertRow(Presence2.StringResources.ReadPrefixedString(53747), dictionary);
            }
            catch (Exception arg)
            {
                AppLog.Error(arg.ToString());
                throw;
            }
        }

        public static void RemoveAnnouncementEntry(AnnouncementPersistanceEntry item)
        {
            try
            {
                // The delete takes an empty condition string, and the message id is bound as an
                // Int32 parameter whose name comes from a resource.
                string insertSql = Presence2.SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Delete, Presence2.StringResources.ReadPrefixedString(53747), string.Empty);
                List<SQLiteParameter> list = new List<SQLiteParameter>();
                List<SQLiteParameter> parameters = list;
                SQLiteParameter item2 = new SQLiteParameter();
                item2.ParameterName = Presence2.StringResources.ReadPrefixedString(36502);
                item2.DbType = DbType.Int32;
                item2.Value = item.MessageID;
                parameters.Add(item2);
                Presence2.SqliteDatabase.SqliteRunner.ExecuteNonQuery(insertSql, list);
            }
            catch (Exception arg)
            {
                AppLog.Error(arg.ToString());
                throw;
            }
        }

        public static void Load()
        {
            try
            {
                List<AnnouncementPersistanceEntry> list = new List<AnnouncementPersistanceEntry>();
                // The select text is a format resource filled with the table-name resource.
                System.Data.DataTable table = Presence2.SqliteDatabase.SqliteRunner.ExecuteDataTable(string.Format(Presence2.StringResources.ReadPrefixedString(53778), Presence2.StringResources.ReadPrefixedString(53747)));
                foreach (DataRow dataRow in table.Rows)
                {
                    AnnouncementPersistanceEntry announcementPersistanceEntry = new AnnouncementPersistanceEntry(dataRow);
                    if (announcementPersistanceEntry != null)
                    {
                        list.Add(announcementPersistanceEntry);
                        announcementPersistanceEntry.PropertyChanged += OnEntryPropertyChanged;
                    }
                }
                // The store receives the list only after every row has been read. If any row
                // throws, the whole load fails, yet the entries built before it are already
                // subscribed.
                AnnouncementMessageStore.Load(list);
            }
            catch (Exception arg)
            {
                AppLog.Error(arg.ToString());
                throw;
            }
        }
    }
}
