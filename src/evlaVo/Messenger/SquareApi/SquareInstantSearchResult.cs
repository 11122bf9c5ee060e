/*
 * Holds one page of instant search results: keyword, page number, size and total count, plus five
 * recommended-keyword slots that start as null. Only code in this assembly can construct it.
 */
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi
{
    public class SquareInstantSearchResult
    {
        public string Keyword = string.Empty;
        public int PageNumber;
        public int Size;
        public int TotalResultCount;
        public string[] RcmdKeywords = new string[5];

        public List<InstantSearchResult> SearchResultList = new List<InstantSearchResult>();


        internal SquareInstantSearchResult(string keyword, int pageNumber, int count)
        {
            Keyword = keyword;
            PageNumber = pageNumber;
            Size = count;
        }

    }
}
