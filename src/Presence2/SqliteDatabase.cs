// The local SQLite database: one connection, opened at log-on with the user's password, the
// statements the persisters build on the tables of TableMapper, and their execution.
namespace Presence2
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using evlaVo.Messenger.SquareApi.Persistance;
    using evlaVo.Messenger.SquareApi.Persistance.Repository;
    using evlaVo.Messenger.Utility.Log;

    internal static class SqliteDatabase
    {
        internal static class SqliteRunner
        {
            public const string PARAMETERIZED_PREFIX = "@";

            private static readonly object sync = new object();
            private static SQLiteConnection connection;
            private static string databasePath;

            // The ini file kept beside the database file.
            public static string ConfigPath
            {
                get { return databasePath == null ? null : Path.ChangeExtension(databasePath, ".ini"); }
            }

            public static string RejectMessagePath { get; set; }

            internal static bool IsOpen
            {
                get { lock (sync) { return connection != null; } }
            }

            internal static string DatabasePath
            {
                get { return databasePath; }
            }

            // Opens the database file (creating it when missing) with the password, and creates
            // the tables it lacks. A wrong password or a file that is no database throws a
            // SQLiteException (NotADb) here.
            internal static void Open(string path, string password)
            {
                lock (sync)
                {
                    Release();
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                    SQLiteConnection opened = Connect(path, password);
                    try
                    {
                        foreach (TableMapper.Table table in TableMapper.All)
                        {
                            using (SQLiteCommand command = new SQLiteCommand(CreateTableSql(table), opened))
                            {
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    catch
                    {
                        opened.Dispose();
                        throw;
                    }
                    connection = opened;
                    databasePath = path;
                }
            }

            // The password keys the file through the package's own codec (as RepositoryHelper
            // does). A SQLite.Interop build without the codec (the Linux one) has no sqlite3_key;
            // the file is then opened unencrypted.
            private static SQLiteConnection Connect(string path, string password)
            {
                SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder { DataSource = path };
                if (!string.IsNullOrEmpty(password))
                {
                    builder.Password = password;
                }
                SQLiteConnection opened = new SQLiteConnection(builder.ConnectionString, true);
                try
                {
                    opened.Open();
                    return opened;
                }
                catch (EntryPointNotFoundException)
                {
                    opened.Dispose();
                    AppLog.Warn("This SQLite build cannot encrypt; {0} is opened without a password.", path);
                    opened = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = path }.ConnectionString, true);
                    opened.Open();
                    return opened;
                }
            }

            // Creates the table of TableMapper when the file lacks it.
            internal static void CreateTable(string table)
            {
                ExecuteNonQuery(CreateTableSql(Schema(table)));
            }

            public static void Release()
            {
                lock (sync)
                {
                    if (connection != null)
                    {
                        connection.Dispose();
                        connection = null;
                    }
                }
            }

            #region Execution

            public static int ExecuteNonQuery(string sql, IEnumerable<SQLiteParameter> parameters = null)
            {
                lock (sync)
                {
                    using (SQLiteCommand command = CreateCommand(sql, parameters))
                    {
                        return command.ExecuteNonQuery();
                    }
                }
            }

            public static int Execute(string sql, IEnumerable<SQLiteParameter> parameters = null)
            {
                return ExecuteNonQuery(sql, parameters);
            }

            public static DataTable GetDataTable(string sql, IEnumerable<SQLiteParameter> parameters = null)
            {
                lock (sync)
                {
                    using (SQLiteCommand command = CreateCommand(sql, parameters))
                    using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
                    {
                        DataTable table = new DataTable();
                        adapter.Fill(table);
                        return table;
                    }
                }
            }

            public static DataTable ExecuteDataTable(string sql)
            {
                return GetDataTable(sql);
            }

            public static DataTable ExecuteQuery(string sql, IEnumerable<SQLiteParameter> parameters = null)
            {
                return GetDataTable(sql, parameters);
            }

            public static DataTable List(string sql, IEnumerable<SQLiteParameter> parameters = null)
            {
                return GetDataTable(sql, parameters);
            }

            public static DataTable Query(string sql)
            {
                return GetDataTable(sql);
            }

            public static DataTable GetTable(string sql)
            {
                return GetDataTable(sql);
            }

            public static DataTable GetTableAsDatatable(string table)
            {
                return GetDataTable("SELECT * FROM [" + table + "]");
            }

            // A parameter whose name the text does not contain is bound by position instead: the
            // first such parameter fills the first '?' and so on (the SET values of a built
            // UPDATE are '?'). This clears the name of the caller's parameter object.
            private static SQLiteCommand CreateCommand(string sql, IEnumerable<SQLiteParameter> parameters)
            {
                if (connection == null)
                {
                    throw new InvalidOperationException("The local database is not open.");
                }
                SQLiteCommand command = new SQLiteCommand(sql, connection);
                if (parameters != null)
                {
                    foreach (SQLiteParameter parameter in parameters)
                    {
                        if (!string.IsNullOrEmpty(parameter.ParameterName) && !IsNamedIn(sql, parameter.ParameterName))
                        {
                            parameter.ParameterName = null;
                        }
                        command.Parameters.Add(parameter);
                    }
                }
                return command;
            }

            // The prefix (@, : or $) may be left out of the parameter's name.
            private static bool IsNamedIn(string sql, string name)
            {
                string bare = name.TrimStart('@', ':', '$');
                return Regex.IsMatch(sql, "[@:$]" + Regex.Escape(bare) + @"(?!\w)", RegexOptions.IgnoreCase);
            }

            #endregion

            #region Row writes

            public static void Insert(string table, IDictionary<string, PersistanceInfo> row)
            {
                WriteRow("INSERT", table, row);
            }

            public static void InsertRow(string table, IDictionary<string, PersistanceInfo> row)
            {
                WriteRow("INSERT", table, row);
            }

            // A row with the same key is replaced.
            public static void InsertOrReplace(string table, IDictionary<string, PersistanceInfo> row)
            {
                WriteRow("INSERT OR REPLACE", table, row);
            }

            public static void Markup(string table, IDictionary<string, PersistanceInfo> row)
            {
                WriteRow("INSERT OR REPLACE", table, row);
            }

            public static void SetSyncs(string table, IDictionary<string, PersistanceInfo> row)
            {
                WriteRow("INSERT OR REPLACE", table, row);
            }

            public static void AddPersistableStore(string table, IDictionary<string, PersistanceInfo> row)
            {
                WriteRow("INSERT OR REPLACE", table, row);
            }

            // The keys are column names; each value is stored through its serializer.
            private static void WriteRow(string verb, string table, IDictionary<string, PersistanceInfo> row)
            {
                List<string> columns = row.Keys.ToList();
                string sql = verb + " INTO [" + table + "] (" + Join(columns) + ") VALUES ("
                    + string.Join(", ", columns.Select((c, i) => PARAMETERIZED_PREFIX + "v" + i)) + ")";
                ExecuteNonQuery(sql, columns.Select((c, i) => new SQLiteParameter(PARAMETERIZED_PREFIX + "v" + i, row[c].Serializer.Serialize(row[c].Value))).ToList());
            }

            #endregion

            #region Statements

            // condition: null for every row; "" for the table's key column (Select: every row); a
            // column name for "that column equals the parameter of its name"; otherwise an SQL
            // condition, from which a leading WHERE, AND or OR is dropped. columns: the columns
            // to read, insert (default all) or set (default none, so the UPDATE only matches).
            public static string GetQuery(CommandQueryType type, string table, string condition, IEnumerable<string> columns = null)
            {
                List<string> names = columns == null ? new List<string>() : columns.ToList();
                string target = "[" + table + "]";
                switch (type)
                {
                    case CommandQueryType.Select:
                        return "SELECT " + (names.Count == 0 ? "*" : Join(names)) + " FROM " + target
                            + (string.IsNullOrEmpty(condition) ? string.Empty : Where(table, condition));
                    case CommandQueryType.Insert:
                        if (names.Count == 0)
                        {
                            names = Schema(table).Columns.Select(c => c.Key).ToList();
                        }
                        return "INSERT INTO " + target + " (" + Join(names) + ") VALUES ("
                            + string.Join(", ", names.Select(n => PARAMETERIZED_PREFIX + n)) + ")";
                    case CommandQueryType.Update:
                        string values = names.Count == 0 ? "rowid = rowid" : string.Join(", ", names.Select(n => "[" + n + "] = ?"));
                        return "UPDATE " + target + " SET " + values + Where(table, condition);
                    case CommandQueryType.Delete:
                        return "DELETE FROM " + target + Where(table, condition);
                    default:
                        throw new NotSupportedException(type.ToString());
                }
            }

            public static string MakeCommandText(CommandQueryType type, string table, string condition, IEnumerable<string> columns = null)
            {
                return GetQuery(type, table, condition, columns);
            }

            // An insert on the unique key replaces the row that holds the key already.
            public static string Unique(CommandQueryType type, string table, string condition, IEnumerable<string> columns = null)
            {
                string query = GetQuery(type, table, condition, columns);
                return type == CommandQueryType.Insert ? "INSERT OR REPLACE" + query.Substring("INSERT".Length) : query;
            }

            public static string Unique(CommandQueryType type, string table, ConditionInfo condition)
            {
                return GetQuery(type, table, condition.ToString());
            }

            public static string CreateQuery(CommandQueryType type, string table, string condition, IEnumerable<string> columns = null)
            {
                return GetQuery(type, table, condition, columns);
            }

            public static string CreateSQL(CommandQueryType type, string table, string condition, IEnumerable<string> columns = null)
            {
                return GetQuery(type, table, condition, columns);
            }

            public static string CommonSql(CommandQueryType type, string table, string condition, IEnumerable<string> columns = null)
            {
                return GetQuery(type, table, condition, columns);
            }

            public static string GetCommandQueryString(CommandQueryType type, string table, string condition = null, IEnumerable<string> columns = null)
            {
                return GetQuery(type, table, condition, columns);
            }

            private static string Where(string table, string condition)
            {
                if (condition == null)
                {
                    return string.Empty;
                }
                string text = condition.Trim();
                if (text.Length == 0)
                {
                    text = Schema(table).Key;
                    if (text == null)
                    {
                        throw new InvalidOperationException("Table " + table + " has no key column.");
                    }
                }
                if (Regex.IsMatch(text, @"^\w+$"))
                {
                    return " WHERE [" + text + "] = " + PARAMETERIZED_PREFIX + text;
                }
                return " WHERE " + Regex.Replace(text, @"^(WHERE|AND|OR)\s+", string.Empty, RegexOptions.IgnoreCase);
            }

            private static TableMapper.Table Schema(string table)
            {
                TableMapper.Table schema = TableMapper.Find(table);
                if (schema == null)
                {
                    throw new InvalidOperationException("Unknown table " + table + ".");
                }
                return schema;
            }

            private static string CreateTableSql(TableMapper.Table table)
            {
                return "CREATE TABLE IF NOT EXISTS [" + table.Name + "] ("
                    + string.Join(", ", table.Columns.Select(c => "[" + c.Key + "]" + (c.Value.Length > 0 ? " " + c.Value : string.Empty) + (c.Key == table.Key ? " PRIMARY KEY" : string.Empty)))
                    + ")";
            }

            private static string Join(IEnumerable<string> columns)
            {
                return string.Join(", ", columns.Select(c => "[" + c + "]"));
            }

            #endregion
        }
    }
}
