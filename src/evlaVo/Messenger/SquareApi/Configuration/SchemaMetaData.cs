// Names of the local database's tables, grouped by the part of the messenger that owns them.
namespace evlaVo.Messenger.SquareApi.Configuration
{
    internal sealed class SchemaMetaData
    {
        private static readonly SchemaMetaData current = new SchemaMetaData();

        private SchemaMetaData()
        {
            DBConfigInfo = new DBConfigInfo();
        }

        public static SchemaMetaData Current
        {
            get { return current; }
        }

        public DBConfigInfo DBConfigInfo { get; private set; }
    }

    internal sealed class DBConfigInfo
    {
        internal DBConfigInfo()
        {
            Messenger = new MessengerTables();
        }

        public MessengerTables Messenger { get; private set; }

        internal sealed class MessengerTables
        {
            // Last synchronised message of each chat room (MessageSyncEntry).
            public string SyncStore
            {
                get { return "MessageSyncStore"; }
            }
        }
    }
}
