// Chat room check reply: the rooms the user may still use, with each member's session and read-ack state.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class AllowChatInfoEntry : BaseJsonEntry
    {
        [DataMember(Name = "chatroomList")]
        public IEnumerable<ChatRoomDetailEntry> chatroomList = new List<ChatRoomDetailEntry>();
    }

    [DataContract]
    public class ChatRoomDetailEntry : BaseJsonEntry
    {
        [DataMember(Name = "chatroomid")]
        public long chatroomid;

        [DataMember(Name = "owneruserid")]
        public long owneruserid;

        [DataMember(Name = "title")]
        public string title = string.Empty;

        [DataMember(Name = "profilecolor")]
        public string profilecolor = string.Empty;

        [DataMember(Name = "profileicon")]
        public string profileicon = string.Empty;

        [DataMember(Name = "profiletext")]
        public string profiletext = string.Empty;

        [DataMember(Name = "profiletimestamp")]
        public long profiletimestamp;

        [DataMember(Name = "sharedprofile")]
        public bool sharedprofile;

        [DataMember(Name = "lastreadacktimestamp")]
        public long lastreadacktimestamp;

        /// <summary>
        /// Settable: members who left are filtered out before the room is merged into its session.
        /// </summary>
        [DataMember(Name = "chatmemberdetails")]
        public IEnumerable<ChatMemberDetailEntry> chatmemberdetails = new List<ChatMemberDetailEntry>();
    }

    [DataContract]
    public class ChatMemberDetailEntry : BaseJsonEntry
    {
        [DataMember(Name = "userid")]
        public long userid;

        /// <summary>
        /// Replaced by the local contact name before the merge.
        /// </summary>
        [DataMember(Name = "name")]
        public string name = string.Empty;

        [DataMember(Name = "insession")]
        public bool insession = true;

        [DataMember(Name = "readackmsgid")]
        public long readackmsgid;

        [DataMember(Name = "readacktimestamp")]
        public long readacktimestamp;
    }
}
