// Search results the client keeps, refreshed after contacts were removed.
namespace evlaVo.Messenger.SquareApi.InfoStore
{
    using evlaVo.Messenger.Utility.Log;

    internal static class SearchStore
    {
        // Nothing in the library caches search results (each search returns a fresh result), so
        // there is nothing to drop; the refresh is only logged.
        internal static void RefreshAllSearchResult()
        {
            AppLog.Debug("SearchStore.RefreshAllSearchResult");
        }
    }
}
