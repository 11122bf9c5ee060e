/*
 * Turns a search-by-category response into contacts by handing it to
 * GroupAndContactStore.CreateContact. Null responses, null result lists and zero result counts are
 * skipped.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class SearchByCategoryStore : BaseHttpInfoStore<SearchByCategoryResponseEntry>
    {
        internal override void Save(SearchByCategoryResponseEntry resultEntry)
        {
            if (resultEntry == null || resultEntry.SearchResultList == null || resultEntry.searchResultCount == 0)
                return;

            GroupAndContactStore.CreateContact(resultEntry);

            
        }
    }
}
