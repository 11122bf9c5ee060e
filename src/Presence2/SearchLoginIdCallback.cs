/*
 * Runs one page of a login-id search and saves the returned page to SearchLoginIDStore together
 * with the text that was searched for.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;

    internal class SearchLoginIdCallback : StoreBackedRequest<SearchPageRequest, SearchLoginIDResponseEntry, SearchLoginIDStore>
    {
        private string _searchText = string.Empty;

        internal SearchLoginIdCallback(string searchText, int page)
        {
            this.Mode = RequestKind.SearchLoginId;
            this._searchText = searchText;
            // The page number goes only into the request; OnResult hands the store the response
            // and the search text, not the page.
            this.Request = new SearchPageRequest(searchText, page);
        }

        protected override bool OnResult(SearchLoginIDResponseEntry response)
        {
            SearchLoginIDStore.Save(response, this._searchText);
            return true;
        }
    }
}
