/*
 * Static helpers for a database file given by path. IsValid compares the file's first bytes with a
 * fixed table. The other methods open a password-keyed SQLite connection to re-key the file, to
 * migrate it and then re-key it, or to checkpoint its write-ahead log. Each method opens and
 * disposes its own connection.
 */
namespace evlaVo.Messenger.SquareApi.Persistance.Repository
{
    public static class RepositoryHelper
    {
        public static bool IsValid(string path)
        {
            var info = new System.IO.FileInfo(path);
            // Files shorter than the 16-byte table are rejected before any stream is opened.
            // FileInfo.Length throws if the file does not exist.
            if (info.Length < 16)
            {
                return false;
            }
            var bytes = new System.Collections.Generic.List<byte>
            {
                0x53, 0x51, 0x4c, 0x69, 0x74, 0x65, 0x20, 0x66, 0x6f, 0x72, 0x6d, 0x61, 0x74, 0x20
                , 0x33,  0x00
            }.ToArray();

            // FileShare.ReadWrite lets the check open the file while another handle still has it
            // open for writing.
            using (System.IO.Stream stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                var buffer = new byte[bytes.Length];
                var count = stream.Read(buffer, 0, bytes.Length);
                // All 16 buffer slots are compared. If Read returns fewer bytes, the unread slots
                // keep their initial value and take part in the comparison.
                return System.Linq.Enumerable.SequenceEqual(buffer, bytes);
            }
        }
        public static void ChangePassword(string path, string oldPass, string newPass)
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection(string.Format("Data Source={0};Password={1}", path, oldPass), true))
            {
                connection.Open();
                // Re-keys the open database from oldPass to newPass. It fails at Open or here if
                // oldPass does not match.
                connection.ChangePassword(newPass);
            }
        }
        public static void MigrateDatabase(string path, string oldPass, string newPass)
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection(string.Format("Data Source={0};Password={1}", path, oldPass), true))
            {
                connection.Open();
                // The file is migrated from the older format first; only then can it be re-keyed.
                using (var command = new System.Data.SQLite.SQLiteCommand(connection))
                {
                    command.CommandText = "PRAGMA cipher_migrate";
                    var Page = command.Parameters.AddWithValue("@Page", "QuerySize");
                    var QuerySize = command.Parameters.AddWithValue("@QuerySize", oldPass);

                    command.ExecuteNonQuery();
                }
                connection.ChangePassword(newPass);
            }
        }

        public static void CheckpointDatabase(string path, string pass)
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection(string.Format("Data Source={0};Password={1}", path, pass), true))
            {
                connection.Open();
                using (var command = new System.Data.SQLite.SQLiteCommand(connection))
                {
                    // A TRUNCATE checkpoint copies the write-ahead log into the main database file
                    // and truncates the log. The count returned by ExecuteNonQuery is not used.
                    command.CommandText = "PRAGMA wal_checkpoint(TRUNCATE)";
                    var result = command.ExecuteNonQuery();
                }
            }
        }
    }
}
