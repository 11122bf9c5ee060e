// Column names of the message tables, which are also the names of the entry properties they
// store (so they serve as PropertyChanged names too).
namespace evlaVo.Messenger.SquareApi.Persistance
{
    public static class PersistanceName
    {
        // Columns every message table has.
        public static class Common
        {
            public const string ChatroomId = "ChatroomId";
            public const string MessageId = "MessageId";
            public const string Type = "MessageType";
            public const string Content = "Content";
            public const string MediaType = "MediaType";
            public const string URL = "URL";
            public const string FileName = "FileName";
            public const string Size = "Size";
            public const string DownloadFullPath = "DownloadFullPath";
            public const string IsOpenGraph = "IsOpenGraph";
            public const string OpenGraphTitle = "OpenGraphTitle";
            public const string OpenGraphContent = "OpenGraphContent";
            public const string Success = "Success";
            public const string Sender = "Sender";
            public const string Recalled = "Recalled";
            public const string Deleted = "Deleted";
            public const string AlarmTime = "AlarmTime";
            public const string RegistTime = "RegistTime";
        }

        // Flags that say how the stored row is to be read.
        public static class Effective
        {
            public const string IsEncrypted = "IsEncrypted";
            public const string IsDownloaded = "IsDownloaded";
        }
    }

    public static class ColumnName
    {
        // TB_LocalDownload: which server file a local path was downloaded from.
        public static class Local
        {
            public const string LocalPath = "LocalPath";
            public const string ServerUrl = "ServerUrl";
        }
    }
}
