// Portal directory search replies: group list search and group detail search.
namespace evlaVo.Messenger.SquareApi
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    [DataContract]
    public class PortalContactGroupListSearchResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "totalResultCount")]
        public int TotalResultCount;

        [DataMember(Name = "portalSearchResultList")]
        public IEnumerable<PortalGroupListSearchResult> PortalSearchResultList;
    }

    [DataContract]
    public class PortalContactGroupDetailSearchResponseEntity : BaseJsonEntry
    {
        [DataMember(Name = "totalResultCount")]
        public int TotalResultCount;

        [DataMember(Name = "portalSearchResultList")]
        public IEnumerable<PortalGroupDetailSearchResult> PortalSearchResultList;
    }
}
