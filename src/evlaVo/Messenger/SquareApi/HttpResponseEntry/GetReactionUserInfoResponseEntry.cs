// Reaction detail reply: per emoji, the users who reacted.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetReactionUserInfoResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "reactioninfo")]
        public IEnumerable<ReactionInfoEntry> Reactioninfo = new List<ReactionInfoEntry>();
    }

    /// <summary>
    /// Emoji is the numeric reaction id as text.
    /// </summary>
    [DataContract]
    public class ReactionInfoEntry : BaseJsonEntry
    {
        [DataMember(Name = "emoji")]
        public string Emoji = string.Empty;

        [DataMember(Name = "userids")]
        public IEnumerable<long> Userids = new List<long>();
    }
}
