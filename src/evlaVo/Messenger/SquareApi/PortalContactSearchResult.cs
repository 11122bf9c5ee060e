/*
 * Two result holders for portal contact-group searches. One holds a page of group-list results
 * keyed by the search keyword. The other holds a page of one group's detail results keyed by group
 * id. Each gets its key, page number and size from an internal constructor; the total count and
 * the list are filled in afterwards.
 */
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi
{
    public class PortalContactGroupListSearchResult
    {
        public string Keyword = string.Empty;
        public int PageNumber;
        public int Size;
        public int TotalResultCount;

        public List<PortalGroupListSearchResult> SearchResultList = new List<PortalGroupListSearchResult>();


        /// <summary>
        /// Size comes from count and is not updated as the list grows.
        /// </summary>
        internal PortalContactGroupListSearchResult(string keyword, int pageNumber, int count)
        {
            Keyword = keyword;
            PageNumber = pageNumber;
            Size = count;
        }
    }

    public class PortalContactGroupDetailSearchResult
    {
        public string GroupId = string.Empty;
        public int PageNumber;
        public int Size;
        public int TotalResultCount;

        public List<PortalGroupDetailSearchResult> SearchResultList = new List<PortalGroupDetailSearchResult>();


        internal PortalContactGroupDetailSearchResult(string groupId, int pageNumber, int count)
        {
            GroupId = groupId;
            PageNumber = pageNumber;
            Size = count;
        }
    }
}
