/*
 * Stores allow-chat replies in a SQLite table as a request id plus raw payload bytes, reads them
 * all back into a dictionary, and deletes them one at a time or all at once. Each static method
 * builds its statement with SqliteDatabase.SqliteRunner.GetQuery from a command type, a table-name
 * resource and an optional condition resource, then runs it with ExecuteNonQuery or
 * ExecuteDataTable. Saving returns silently on null input or a non-success result, and loading
 * logs and skips any row it cannot read.
 */
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.Persistance.Repository;
using System;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;

namespace Presence2
{
    internal class AllowChatPersistance
    {
        private const string TableName = "TB_AllowChat";

        public AllowChatPersistance()
        {
        }

        /// <summary>
        /// Only the reply's RequestId is stored, beside the caller's payload bytes, so everything
        /// else in the reply must be recovered from the payload.
        /// </summary>
        public static void SaveAllowChatReply(AllowChatReply reply, byte[] payload)
        {
            if (reply == null || payload == null)
            {
                return;
            }
            // Only replies whose result code is SUCCESS are persisted; every other code is dropped
            // without a log entry.
            if (reply.Result.Code != (int)evlaVo.Messenger.SquareApi.Enumeration.TcpResultCode.SUCCESS)
            {
                return;
            }
            AppLog.Info(StringResources.ReadPrefixedString(53323), reply.RequestId);
            // Insert takes an empty condition, and both columns are supplied as the two parameters
            // below.
            string query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Insert, StringResources.ReadPrefixedString(53463), "");
            List<SQLiteParameter> parameters = new List<SQLiteParameter>
            {
                new SQLiteParameter { ParameterName = StringResources.ReadPrefixedString(53488), Value = reply.RequestId },
                new SQLiteParameter { ParameterName = StringResources.ReadPrefixedString(53509), Value = payload }
            };
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Returns an empty dictionary when the table has no rows; the result is keyed by request
        /// id.
        /// </summary>
        public static Dictionary<long, byte[]> LoadAllowChatPayloads()
        {
            Dictionary<long, byte[]> payloads = new Dictionary<long, byte[]>();
            string query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Select, StringResources.ReadPrefixedString(53463), "");
            DataTable table = SqliteDatabase.SqliteRunner.ExecuteDataTable(query);
            foreach (DataRow row in table.Rows)
            {
                try
                {
                    long requestId = Convert.ToInt64(row[StringResources.ReadPrefixedString(53538)]);
                    // A DBNull cell fails this cast and lands in the catch below, so the null
                    // check only covers a cell that really holds null.
                    byte[] payload = (byte[])row[StringResources.ReadPrefixedString(53557)];
                    if (payload != null)
                    {
                        // The indexer lets a later row with the same request id overwrite an
                        // earlier one instead of throwing as Add would.
                        payloads[requestId] = payload;
                    }
                }
                catch (Exception ex)
                {
                    // One bad row is logged and the loop moves on, so a single unreadable row
                    // never loses the others.
                    AppLog.Error(ex.ToString());
                }
            }
            return payloads;
        }

        public static void DeleteAllowChatById(long requestId)
        {
            AppLog.Info(StringResources.ReadPrefixedString(53584), requestId);
            // Delete uses a condition resource and the same parameter name that the insert binds
            // to the request id.
            string query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Delete, StringResources.ReadPrefixedString(53463), StringResources.ReadPrefixedString(53693));
            List<SQLiteParameter> parameters = new List<SQLiteParameter>
            {
                new SQLiteParameter { ParameterName = StringResources.ReadPrefixedString(53488), Value = requestId }
            };
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(query, parameters);
        }

        public static void DeleteAllAllowChat()
        {
            // Uses a different condition resource and binds no parameters.
            string query = SqliteDatabase.SqliteRunner.GetQuery(CommandQueryType.Delete, StringResources.ReadPrefixedString(53463), StringResources.ReadPrefixedString(53728));
            SqliteDatabase.SqliteRunner.ExecuteNonQuery(query);
        }
    }
}
