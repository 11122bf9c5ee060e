// Instant search reply; RcmdKeywords is a comma-separated list.
namespace Presence2
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    [DataContract]
    internal class InstantSearchResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "totalResultCount")]
        public int TotalResultCount;

        [DataMember(Name = "instantSearchResultList")]
        public IEnumerable<InstantSearchResult> InstantSearchResultList;

        [DataMember(Name = "rcmdKeywords")]
        public string RcmdKeywords = string.Empty;
    }
}
