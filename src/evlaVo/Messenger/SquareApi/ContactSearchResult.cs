/*
 * Holds one page of contact search results: the keyword, page number and size come from the
 * internal constructor, while the more-pages flag, total count, recommended keywords and found
 * contacts are filled in afterwards.
 */
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi
{
    public class ContactSearchResult
    {
        public string Keyword = string.Empty;
        public int PageNumber;
        public int Size;
        public bool HasMore;
        public int TotalResultCount;
        /// <summary>
        /// Starts as five null slots, and entries are assigned by index.
        /// </summary>
        public string[] RcmdKeywords = new string[5];
        public List<Model.IContact> Contacts = new List<Model.IContact>();

        internal ContactSearchResult(string keyword, int pageNumber, int count)
        {
            this.Keyword = keyword;
            this.PageNumber = pageNumber;
            this.Size = count;
        }
    }

   
}
