/*
 * Holds one reaction read from JSON: the includeMe flag, a reaction id, a count and a user id
 * list, whose initializers default to false, 0 and an empty list.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class ReactionEntry : BaseJsonEntry
    {
        [DataMember(Name = "includeMe")]
        public bool IncludeMe = false;
        [DataMember(Name = "reactionId")]
        public int ReactionId = 0;
        [DataMember(Name = "count")]
        public int Count = 0;
        [DataMember(Name = "userIds")]
        public List<long> UserIds = new List<long>();
    }
}
