/*
 * Runs an instant search for a keyword in a category and copies the total count, result list and
 * recommended keywords into searchResult for the caller.
 */
using System.Linq;
using evlaVo.Messenger.SquareApi;

namespace Presence2
{
    #region "-RESPONSE InstantSearchHandler"

    internal class InstantSearchHandler : ApiRequestBase<InstantSearchRequest, InstantSearchResponseEntry>
    {

        #region FIELD

        //  holder  for sub entity response of search
        internal SquareInstantSearchResult searchResult;

        #endregion //FIELD

        #region CONSTRUCTOR, DESTRUCTOR

        internal InstantSearchHandler(string keyword, int page, int pageCount, int category)
        {
            Mode = RequestKind.InstantSearch;

            // The request gets the trimmed keyword and the page number unchanged, while the result
            // holder keeps the keyword as given.
            Request = new InstantSearchRequest(keyword.Trim(), page, pageCount, category);

            searchResult = new SquareInstantSearchResult(keyword, page, pageCount);
        }

        #endregion //CONSTRUCTOR, DESTRUCTOR

        #region PROTECTED METHOD

        protected override bool OnResult(InstantSearchResponseEntry responseEntry)
        {
            // An empty result leaves searchResult as constructed, and the recommended keywords are
            // not read.
            if (responseEntry == null || responseEntry.InstantSearchResultList == null || responseEntry.InstantSearchResultList.Count() == 0)
                return true;

            searchResult.TotalResultCount = responseEntry.TotalResultCount;
            searchResult.SearchResultList = responseEntry.InstantSearchResultList.ToList();

            // Recommended keywords arrive as one comma-separated string: "a,b" becomes ["a", "b"].
            searchResult.RcmdKeywords = responseEntry.RcmdKeywords.Split(',');
            return true;
        }

        #endregion //PROTECTED METHOD
    }
    #endregion
}
