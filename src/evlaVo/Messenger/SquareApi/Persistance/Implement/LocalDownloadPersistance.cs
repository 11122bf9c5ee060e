/*
 * Records which local file paths go with which server URLs in an SQLite table, and answers whether
 * a given path is already recorded. Both methods build their SQL through
 * SqliteDatabase.SqliteRunner.Unique and pass values as SQLite parameters rather than splicing
 * them into the text; they share nothing but the table name.
 */
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Persistance.Repository;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using Presence2;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace evlaVo.Messenger.SquareApi.Persistance.Implement
{
    public static class LocalDownloadPersistance
    {
        #region - Private Constants -

        private const string TABLE_NAME = "TB_LocalDownload";

        #endregion

        #region - Public Method -

        public static bool IsExists(string localPath)
        {
            // The condition makes the select match rows whose LocalPath column equals the bound
            // parameter.
            var query = SqliteDatabase.SqliteRunner.Unique(CommandQueryType.Select,
                                                            TABLE_NAME,
                                                            new ConditionInfo(ColumnName.Local.LocalPath, CommandConditionType.Equal));
            var dataTable = SqliteDatabase.SqliteRunner.ExecuteQuery(query,
                new SQLiteParameter[] {
                    new SQLiteParameter(ColumnName.Local.LocalPath, localPath)
                });
            // One or more matching rows yields true, so duplicate rows for a path give the same
            // answer as one.
            if (dataTable.Rows.Count > 0)
                return true;

            return false;
        }

        public static void InsertOrReplace(string localPath, string serverUrl)
        {
            var query = SqliteDatabase.SqliteRunner.Unique(CommandQueryType.Insert,
                                                TABLE_NAME,
                                                string.Empty);
            // Parameters are named by their column names, the same way IsExists binds LocalPath.
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(query,
                new SQLiteParameter[] {
                    new SQLiteParameter(ColumnName.Local.LocalPath, localPath),
                    new SQLiteParameter(ColumnName.Local.ServerUrl, serverUrl)
                });
        }

        #endregion
    }
}
