// Columns of TB_Session (and TB_Session_TEMP). Those a Session property stores carry that
// property's [PersistanceProperty] name.
namespace Presence2
{
    internal static class DBColumns
    {
        public const string participants = "Participants";
        public const string chatroomID = "ChatroomID";
        public const string chatroomType = "ChatroomType";
        public const string createTime = "CreateTime";
        public const string lastMsgBody = "LastMsgBody";
        public const string lastMsgTime = "LastMsgTime";
        public const string lastMsgId = "LastMsgId";
        public const string lastMsgType = "LastMsgType";
        public const string lastMsgMediaType = "LastMsgMediaType";
        public const string lastMsgUrl = "LastMsgUrl";
        public const string lastMsgFileName = "LastMsgFileName";
        public const string lastCpaasMsgType = "LastCpaasMsgType";
        public const string isNeedIncomingSessionNoti = "IsNeedIncomingSessionNoti";
        public const string owner = "Owner";
        public const string type = "Type";
        public const string isLimitShow = "IsLimitShow";
        public const string originTitle = "OriginTitle";
        public const string nickName = "NickName";
        public const string creatorUserID = "CreatorUserID";
        public const string isEscalation = "IsEscalation";
        public const string localConferenceId = "LocalConferenceId";
        public const string originalChatroomId = "OriginalChatroomId";
        public const string isUseAlarm = "IsUseAlarm";
        public const string isMyFavorite = "IsMyFavorite";
        public const string participantMsgTimeStamp = "ParticipantMsgTimeStamp";
        public const string cacheMsg = "CacheMsg";
    }
}
