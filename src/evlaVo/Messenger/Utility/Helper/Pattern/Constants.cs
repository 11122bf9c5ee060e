// Column and parameter names of the received-message table, and the file server's error codes.
namespace evlaVo.Messenger.Utility.Helper.Pattern
{
    public static class Constants
    {
        public const string MESSAGE_ID = "MessageId";
        public const string CHATROOM_ID = "ChatroomId";
        public const string MESSAGE_TYPE = "MessageType";
        public const string IS_ENCRYPTED = "IsEncrypted";
        public const string MESSAGE = "Content";
        public const string MEDIA_TYPE = "MediaType";
        public const string PREVIEW_URL = "URL";
        public const string FILE_NAME = "FileName";
        public const string FILE_SIZE = "Size";
        public const string SUCCESS = "Success";
        // The reload passes this column to the entry constructor as its sent time.
        public const string INREPLYTO = "SentTime";
        public const string ACKED = "Acked";
        public const string SENDER = "Sender";
        public const string RECALLED = "Recalled";
        public const string DELETED = "Deleted";
        public const string IS_DOWNLOADED = "IsDownloaded";
        public const string DOWNLOADED_FULL_PATH = "DownloadFullPath";
        public const string IS_OPENGRAPH = "IsOpenGraph";
        public const string OPENGRAPH_TITLE = "OpenGraphTitle";
        public const string OPENGRAPH_CONTENT = "OpenGraphContent";
        public const string CAPTION = "Caption";
        public const string MENTIONED_USER_IDS_LIST = "MentionedUserIdsList";
        public const string CPAAS_MSG_TYPE = "CPaasMessageType";
        // The table's key column.
        public const string MSG_KEY = "MessageId";
        public const string REACTION_LIST = "ReactionJson";

        // Conditions (a column name means "column = @column") and parameter names of the
        // queries on that table.
        public const string WHERE_MSG_KEY = "MessageId";
        public const string RPLY_MSG_KEY = "@MessageId";
        public const string UNKNOWN_PARAM = "@specified_{0}";
        public const string PARAM_CHATROOM_ID = "@ChatroomId";
        public const string QUERY_CHATROOM_MEDIA_MSGCOUNT = "ChatroomId";

        // Error codes the file server returns in its error body; the requests compare them with
        // the body in lower case.
        public static class FSErrorCode
        {
            public const string A_DEVICE_IS_NULL_OR_EMPTY = "a_device_is_null_or_empty";
            public const string A_DESTID_IS_NULL_OR_EMPTY = "a_destid_is_null_or_empty";
            public const string A_LOCAL_SIZE_IS_NULL_OR_EMPTY = "a_local_size_is_null_or_empty";
            public const string A_TRANSFER_BY_IS_NULL_OR_EMPTY = "a_transfer_by_is_null_or_empty";
            public const string A_TRANSFER_CLOSED = "a_transfer_closed";
            public const string A_UPLOAD_FAIL = "A_UPLOAD_FAIL";
        }
    }
}
