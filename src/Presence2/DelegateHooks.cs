// Helpers the stores and persisters call: reading DataRow values, opening, ageing, purging and
// compacting the local database, and deleting its file.
namespace Presence2
{
    using System;
    using System.Data.SQLite;
    using System.Globalization;
    using System.IO;
    using System.Threading.Tasks;
    using evlaVo.Messenger.SquareApi.Config;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Persistance;
    using evlaVo.Messenger.SquareApi.Persistance.Implement;
    using evlaVo.Messenger.SquareApi.Util;
    using evlaVo.Messenger.Utility.Helper.Pattern;

    internal static class DelegateHooks
    {
        #region DataRow values

        // A column value as text; NULL gives "".
        public static string ToText(object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        // A column value as a long; NULL gives 0.
        public static long ToInt64(object value)
        {
            return value == null || value == DBNull.Value ? 0L : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        // A column value as an int; NULL gives 0.
        public static int ToInt32(object value)
        {
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        // A column value as a bool: stored 1/0 or "True"/"False"; NULL gives false.
        public static bool ToBoolean(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return false;
            }
            string text = value as string;
            long number;
            if (text != null && long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number != 0;
            }
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Database

        // Opens the user's database at path with the log-on password. The work is done before
        // returning, so a SQLite error (e.g. NotADb for a wrong password) reaches the caller
        // directly; the returned task is complete.
        public static Task OpenDatabaseAsync(string path, string password)
        {
            SqliteDatabase.SqliteRunner.Open(path, password);
            return Task.CompletedTask;
        }

        // Deletes a database file, closing it first when it is the open one.
        public static void DeleteDatabaseFile(string path)
        {
            if (SqliteDatabase.SqliteRunner.DatabasePath != null
                && string.Equals(Path.GetFullPath(path), Path.GetFullPath(SqliteDatabase.SqliteRunner.DatabasePath), StringComparison.OrdinalIgnoreCase))
            {
                SqliteDatabase.SqliteRunner.Release();
            }
            File.Delete(path);
        }

        // Creates the table when it is missing.
        public static void EnsureTable(string table)
        {
            SqliteDatabase.SqliteRunner.CreateTable(table);
        }

        // Ageing of a message table: deletes the messages sent before the cache period
        // (General.Cache.CacheInterval days). A period of 0 or less keeps everything.
        public static void DeleteExpiredMessages(string table)
        {
            int days = SingletonLazy<SettingManager>.Instance.General.Cache.CacheInterval;
            if (days <= 0)
            {
                return;
            }
            long limit = Timestamp.DateTimeToUnixTime(DateTime.Now.AddDays(-days), Timestamp.TimestampType.MiliSecond);
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(
                "DELETE FROM [" + table + "] WHERE [SentTime] < @limit",
                new[] { new SQLiteParameter("@limit", limit) });
        }

        // Deletes every row of every table; nothing to do while no database is open.
        public static void PurgeStore()
        {
            if (!SqliteDatabase.SqliteRunner.IsOpen)
            {
                return;
            }
            foreach (TableMapper.Table table in TableMapper.All)
            {
                SqliteDatabase.SqliteRunner.ExecuteNonQuery("DELETE FROM [" + table.Name + "]");
            }
        }

        // Gives the space of deleted rows back to the file system.
        public static void CompactStore()
        {
            if (SqliteDatabase.SqliteRunner.IsOpen)
            {
                SqliteDatabase.SqliteRunner.ExecuteNonQuery("VACUUM");
            }
        }

        // Deletes the stored row of an important message that leaves the store.
        public static void RemoveImportantMessage(ImportantMessageEntry entry)
        {
            if (SqliteDatabase.SqliteRunner.IsOpen)
            {
                ImportantMessagePersistance.Remove(entry);
            }
        }

        #endregion
    }
}
